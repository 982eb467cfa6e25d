// Stand-in for the Unity engine's UI, not Unity itself: the widgets keep their state and run their
// listeners; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

	public class UnityEventBase {
		internal readonly List<Delegate> calls = new List<Delegate>();

		public void RemoveAllListeners(){
			calls.Clear();
		}

		/// <summary>A copy whose listeners on copied objects call the copies.</summary>
		internal UnityEventBase Copy(Dictionary<Object, Object> map){
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach(Delegate d in calls){
				copy.calls.Add(d.Target is Object o && map.TryGetValue(o, out Object n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(Action call){
			calls.Add(call);
		}

		/// <summary>
		/// Only listeners added in code run here; Unity would also call the ones set in the editor.
		/// </summary>
		public void Invoke(){
			foreach(Action call in calls.ToArray()){
				call();
			}
		}
	}

	public class UnityEvent<T> : UnityEventBase {
		public void AddListener(Action<T> call){
			calls.Add(call);
		}

		public void Invoke(T value){
			foreach(Action<T> call in calls.ToArray()){
				call(value);
			}
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic {
		public string text = string.Empty;
	}

	public class Image : Graphic {
		public Sprite sprite;
		float fill = 1f;

		/// <summary>Kept within 0 to 1.</summary>
		public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable {
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool on;

		/// <summary>A change calls the onValueChanged listeners.</summary>
		public bool isOn {
			get { return on; }
			set {
				if(on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>Its text is shown by its textComponent.</summary>
	public class InputField : Selectable {
		public Text textComponent;
		string value = string.Empty;

		/// <summary>
		/// Unlike Unity, setting text here applies no character limit or validation and fires no
		/// change event; it only copies the value to textComponent.
		/// </summary>
		public string text {
			get { return value; }
			set {
				this.value = value;
				if(textComponent) textComponent.text = value;
			}
		}
	}

	public struct ColorBlock {
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
	}
}
