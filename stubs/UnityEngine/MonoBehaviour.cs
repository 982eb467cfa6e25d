// Stand-in for the Unity engine, not Unity itself: scripts, coroutines and the frame loop that the
// host (example/ or a test) runs, one fixed step a frame, so a run repeats exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal void Send(string message){
			string key = GetType().FullName + "." + message;
			if(!messages.TryGetValue(key, out MethodInfo m)){
				for(Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType){
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = m;
			}
			if(m != null) ((Action)Delegate.CreateDelegate(typeof(Action), this, m))();
		}

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine){
			Coroutine c = new Coroutine { host = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopAllCoroutines(){
			foreach(Coroutine c in Engine.coroutines){
				if(c.host == this) c.done = true;
			}
		}

		public static void print(object message){
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	/// <summary>Resumes after Update: null the next frame, WaitForSeconds after that much game time,
	/// a Coroutine when that routine ends.</summary>
	public class Coroutine {
		internal MonoBehaviour host;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal bool done;

		internal bool Due(){
			if(!host) done = true;
			return !done && (wait is Coroutine c ? c.done : Engine.time >= until);
		}

		internal void Advance(){
			do {
				if(!routine.MoveNext()){
					done = true;
					foreach(Coroutine parent in Engine.coroutines.ToArray()){
						if(parent.wait == this && !parent.done) parent.Advance();
					}
					return;
				}
				wait = routine.Current;
				until = Engine.time + (wait is WaitForSeconds w ? w.seconds : Engine.frameTime / 2);
			} while(wait is Coroutine c && c.done);
		}
	}

	/// <summary>
	/// The frame loop: Start once before a script's first Update, in the order the scripts were
	/// created; Update while active and enabled; then the coroutines; Start for the scripts made
	/// during the frame; then what was destroyed.
	/// </summary>
	public static class Engine {
		internal const float frameTime = 1f / 32f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static long frames;

		internal static double time { get { return frames * (double)frameTime; } }

		public static void Step(){
			frames++;
			StartNew();
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(b.started && Live(b)) b.Send("Update");
			}
			foreach(Coroutine c in coroutines.ToArray()){
				if(c.Due()) c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
			StartNew();
			foreach(KeyValuePair<Object, double> d in doomed.Where(d => d.Value <= time).ToArray()){
				doomed.Remove(d);
				Remove(d.Key);
			}
			PlayerPrefs.Flush();
		}

		/// <summary>Runs the frames of that many seconds of game time.</summary>
		public static void Run(float seconds){
			for(int i = 0; i < Mathf.RoundToInt(seconds / frameTime); i++){
				Step();
			}
		}

		/// <summary>Empties the scene and restarts the clock; saved data is read again from its files.</summary>
		public static void Unload(){
			foreach(GameObject g in objects.ToArray()){
				Remove(g);
			}
			coroutines.Clear();
			doomed.Clear();
			frames = 0;
			PlayerPrefs.Reload();
		}

		static void StartNew(){
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(b.awoken && !b.started && Live(b)){
					b.started = true;
					b.Send("Start");
				}
			}
		}

		static bool Live(MonoBehaviour b){
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Added(Component c){
			if(c is MonoBehaviour b){
				behaviours.Add(b);
				Wake(c.gameObject);
			}
		}

		/// <summary>Awake for every script of an object now active in the hierarchy, once.</summary>
		internal static void Wake(GameObject g){
			if(!g.activeInHierarchy) return;
			foreach(MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()){
				if(!b.awoken){
					b.awoken = true;
					b.Send("Awake");
				}
			}
			foreach(Transform child in g.transform.children.ToArray()){
				Wake(child.gameObject);
			}
		}

		internal static void Destroy(Object obj, float t){
			doomed.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		static void Remove(Object obj){
			if(!obj) return;
			obj.destroyed = true;
			if(obj is GameObject g){
				foreach(Transform child in g.transform.children.ToArray()){
					Remove(child.gameObject);
				}
				foreach(Component c in g.components){
					c.destroyed = true;
				}
				behaviours.RemoveAll(b => ReferenceEquals(b.owner, g));
				objects.Remove(g);
				if(g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
			} else if(obj is Component c){
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
			}
		}

		/// <summary>
		/// Copies the tree and its components; every reference that pointed into the original
		/// (component fields, event listeners) points at the copy.
		/// </summary>
		internal static GameObject Clone(GameObject original){
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map){
				if(pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map){
			GameObject copy = new GameObject(g.name) { tag = g.tag, active = g.active };
			RectTransform from = (RectTransform)g.transform;
			RectTransform to = (RectTransform)copy.transform;
			map[g] = copy;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.sizeDelta = from.sizeDelta;
			if(parent != null){
				to.parentTransform = parent;
				parent.children.Add(to);
			}
			foreach(Component c in g.components.Skip(1)){
				Component n = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
				map[c] = n;
				if(n is MonoBehaviour b) behaviours.Add(b);
			}
			foreach(Transform child in g.transform.children){
				CopyTree(child.gameObject, to, map);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map){
			for(Type t = from.GetType(); t != typeof(Component); t = t.BaseType){
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(f.IsDefined(typeof(NonSerializedAttribute))) continue;
					object value = f.GetValue(from);
					if(value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					if(value is UnityEventBase e) value = e.Copy(map);
					f.SetValue(to, value);
				}
			}
		}
	}
}
