// Stand-in for the sign-in and achievements service behind Unity's Social API, not the service
// itself: sign-in always succeeds, and the reported achievement ids are kept in Social.txt beside
// the build, so a next start loads them back.
using System;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface IAchievement {
		string id { get; }
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {

	/// <summary>Both calls do nothing here: the platform is not iPhone.</summary>
	public static class GameCenterPlatform {
		public static void ShowDefaultAchievementCompletionBanner(bool value){
		}

		public static void ResetAllAchievements(Action<bool> callback){
		}
	}
}

namespace UnityEngine {

	public static class Social {
		public static ILocalUser localUser { get; } = new LocalUser();

		static string FilePath { get { return Path.Combine(Application.dataPath, "Social.txt"); } }

		static string[] Earned { get { return File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0]; } }

		public static void ReportProgress(string achievementId, double progress, Action<bool> callback){
			if(!Earned.Contains(achievementId)) File.AppendAllLines(FilePath, new[] { achievementId });
			callback(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback){
			callback(Earned.Select(i => (IAchievement)new Achievement(i)).ToArray());
		}

		public static void ShowAchievementsUI(){
			Console.WriteLine("Achievements: " + string.Join(", ", Earned));
		}

		class LocalUser : ILocalUser {
			public void Authenticate(Action<bool> callback){
				callback(true);
			}
		}

		class Achievement : IAchievement {
			public string id { get; }

			public Achievement(string id){
				this.id = id;
			}
		}
	}
}
