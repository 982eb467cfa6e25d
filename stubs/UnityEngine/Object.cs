// Stand-in for the Unity engine, not Unity itself: objects, game objects, components and
// transforms, with Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		[NonSerialized] internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o){
			return !(o is null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b){
			return a ? (b && ReferenceEquals(a, b)) : !b;
		}

		public static bool operator !=(Object a, Object b){
			return !(a == b);
		}

		/// <summary>Takes effect at the end of the frame, or after t seconds of game time.</summary>
		public static void Destroy(Object obj, float t = 0f){
			Engine.Destroy(obj, t);
		}

		/// <summary>Copies a GameObject with its children and components.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			// The stub casts the original to GameObject, so passing a component throws here,
			// whereas Unity copies that component's game object and returns the copied component.
			return (T)(Object)Engine.Clone((GameObject)(Object)original);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";

		public GameObject(string name){
			this.name = name;
			Engine.objects.Add(this);
			// Every game object here starts with a RectTransform as component 0, where Unity gives
			// a plain Transform to objects outside a UI canvas.
			Attach(new RectTransform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value){
			active = value;
			Engine.Wake(this);
		}

		internal Component Attach(Component c){
			c.owner = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type){
			Component c = Attach((Component)Activator.CreateInstance(type));
			Engine.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Searches this object, then its children depth first, active or not.</summary>
		public T GetComponentInChildren<T>(){
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(){
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found){
			found.AddRange(components.OfType<T>());
			foreach(Transform child in transform.children){
				child.gameObject.Collect(found);
			}
		}

		/// <summary>Finds active objects only, so inactive templates are never found.</summary>
		public static GameObject Find(string name){
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag){
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>(){
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(){
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(){
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>Positions are 2D: the parents' local positions are added to give the world position.</summary>
	public class Transform : Component {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector2 localPosition;
		public Vector2 localScale = new Vector2(1, 1);

		public Transform parent { get { return parentTransform; } }

		public Vector2 position {
			// localScale has no part in this sum, unlike Unity, where the parents' scale and
			// rotation also shape the world position.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void SetParent(Transform newParent, bool worldPositionStays){
			Vector2 world = position;
			if(parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if(newParent != null) newParent.children.Add(this);
			if(worldPositionStays) position = world;
			Engine.Wake(gameObject);
		}

		public Transform Find(string childName){
			// Matches direct children by exact name only, while Unity's Transform.Find also
			// follows paths such as a/b.
			return children.FirstOrDefault(c => c.name == childName);
		}

		public int GetSiblingIndex(){
			return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
		}

		public void SetAsLastSibling(){
			if(parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
	}
}
