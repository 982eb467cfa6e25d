// Stand-in for the sign-in and achievements service behind Unity's Social API, not the service
// itself: sign-in always succeeds, and each reported achievement id is kept in Social.txt beside
// the build with its progress in percent, so a next start loads it back; at 100 it is completed.
using System;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface IAchievement {
		string id { get; }
		bool completed { get; }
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

		/// <summary>One line an achievement: its id, a space and its progress.</summary>
		static Achievement[] Reported { get { return (File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
			.Select(line => new Achievement(line.Split(' ')[0], double.Parse(line.Split(' ')[1]))).ToArray(); } }

		public static void ReportProgress(string achievementId, double progress, Action<bool> callback){
			File.WriteAllLines(FilePath, Reported.Where(a => a.id != achievementId).Append(new Achievement(achievementId, progress)).Select(a => a.id + " " + a.progress));
			callback(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback){
			callback(Reported);
		}

		public static void ShowAchievementsUI(){
			Console.WriteLine("Achievements: " + string.Join(", ", Reported.Where(a => a.completed).Select(a => a.id)));
		}

		class LocalUser : ILocalUser {
			public void Authenticate(Action<bool> callback){
				callback(true);
			}
		}

		class Achievement : IAchievement {
			public string id { get; }
			public double progress { get; }
			public bool completed { get { return progress >= 100; } }

			public Achievement(string id, double progress){
				this.id = id;
				this.progress = progress;
			}
		}
	}
}
