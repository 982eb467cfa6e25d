// Stand-in for the Unity engine, not Unity itself: values, maths, time, files and the plain
// components (no drawing, no sound, no particles).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.Json;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b){
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b){
			return new Vector2(a.x - b.x, a.y - b.y);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }

		public static Color Lerp(Color from, Color to, float t){
			t = Math.Clamp(t, 0f, 1f);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public static implicit operator Color32(Color c){
			return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
		}

		static byte Byte(float f){
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}
	}

	public struct Color32 {
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c){
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf {
		public static float Abs(float f){ return Math.Abs(f); }
		public static float Min(float a, float b){ return Math.Min(a, b); }
		public static float Max(float a, float b){ return Math.Max(a, b); }
		public static float Pow(float f, float p){ return (float)Math.Pow(f, p); }
		public static float Floor(float f){ return (float)Math.Floor(f); }
		public static int FloorToInt(float f){ return (int)Math.Floor(f); }
		public static int RoundToInt(float f){ return (int)Math.Round(f); }

		public static float Lerp(float a, float b, float t){
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>The maximum is left out.</summary>
		public static int Range(int min, int max){
			return min < max ? generator.Next(min, max) : min;
		}

		/// <summary>The maximum is included.</summary>
		public static float Range(float min, float max){
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	/// <summary>Game time: it advances a fixed step with each frame, not with the wall clock.</summary>
	public static class Time {
		public static float deltaTime { get { return Engine.frameTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub, whatever the display; Unity reports the actual
		/// screen or window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		/// <summary>
		/// Always LinuxPlayer in this stub, where Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>The folder the build runs from.</summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		/// <summary>
		/// Only prints the link in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url){
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public static class WWW {
		public static string EscapeURL(string s){
			return WebUtility.UrlEncode(s);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header){
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Sprite : Object {
	}

	public static class Resources {
		/// <summary>Reads Resources/name.json beside the build; null when there is none.</summary>
		public static T Load<T>(string name) where T : Object {
			// Reads name.json from a Resources folder beside the build and always makes a
			// TextAsset, whatever T is; Unity loads, by name, an asset of the type asked for from
			// the project's Resources folders.
			string path = Path.Combine(Application.dataPath, "Resources", name + ".json");
			return File.Exists(path) ? (T)(Object)new TextAsset { name = name, text = File.ReadAllText(path) } : null;
		}
	}

	/// <summary>Kept in PlayerPrefs.json beside the build, written at the end of a frame that changed it.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> store;
		static bool changed;

		static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Store {
			get {
				if(store == null){
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return store;
			}
		}

		internal static void Reload(){
			store = null;
			changed = false;
		}

		internal static void Flush(){
			if(!changed) return;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
			changed = false;
		}

		static void Set(string key, string value){
			Store[key] = value ?? string.Empty;
			changed = true;
		}

		public static bool HasKey(string key){ return Store.ContainsKey(key); }
		public static void SetInt(string key, int value){ Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value){ Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value){ Set(key, value); }

		public static int GetInt(string key){
			return Store.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
		}

		public static float GetFloat(string key){
			return Store.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
		}

		public static string GetString(string key){
			return Store.TryGetValue(key, out string s) ? s : string.Empty;
		}
	}

	public class Canvas : Behaviour {
	}

	/// <summary>Keeps the parameters and speed set on it; no animation is played.</summary>
	public class Animator : Behaviour {
		[NonSerialized] readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
		public float speed = 1f;

		public void SetBool(string name, bool value){ parameters[name] = value ? 1 : 0; }
		public bool GetBool(string name){ return GetInteger(name) != 0; }
		public void SetInteger(string name, int value){ parameters[name] = value; }
		public int GetInteger(string name){ return parameters.TryGetValue(name, out int v) ? v : 0; }
	}

	/// <summary>No sound.</summary>
	public class AudioSource : Behaviour {
		public bool mute;

		public void Play(){
		}

		public void Stop(){
		}
	}

	/// <summary>No particles.</summary>
	public class ParticleSystem : Component {
		public void Emit(int count){
		}
	}
}
