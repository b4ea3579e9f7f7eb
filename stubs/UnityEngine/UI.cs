// Stand-in for UnityEngine.UI and UnityEngine.Events: the widgets' values and events, no drawing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		/// <summary>Listeners a scene set on the event; the host adds them.</summary>
		protected readonly List<System.Delegate> persistent = new List<System.Delegate>();
		protected readonly List<System.Delegate> listeners = new List<System.Delegate>();
		public int GetPersistentEventCount() { return persistent.Count; }
		protected IEnumerable<System.Delegate> all() { return persistent.Concat(listeners).ToList(); }
		/// <summary>The copy Instantiate makes: the scene's listeners come along, code's do not.</summary>
		internal UnityEventBase copy() {
			UnityEventBase e = (UnityEventBase) System.Activator.CreateInstance(GetType());
			e.persistent.AddRange(persistent);
			return e;
		}
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
		public void Invoke() { foreach (UnityAction a in all()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in all()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI {
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour {
		public Color color = Color.white;
	}
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; }

	public class Selectable : UIBehaviour {
		public Graphic targetGraphic;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable {
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public ToggleGroup group;
		/// <summary>Raises onValueChanged only when the value changes; switching on switches the group's others off.</summary>
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				// No allowSwitchOff here: switching a grouped toggle off always goes through,
				// whereas Unity, with allowSwitchOff false (its default), keeps the last toggle of
				// a group on. The other toggles are found across the whole scene, not from the
				// group's registered toggles as in Unity.
				if (value && group != null) {
					foreach (Toggle other in FindObjectsOfType<Toggle>()) if (other != this && other.group == group) other.isOn = false;
				}
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : UIBehaviour { }

	public class Scrollbar : Selectable {
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		[SerializeField] float m_Value;
		public float size = 0.2f;
		/// <summary>Held to 0..1; raises onValueChanged when it changes.</summary>
		public float value {
			get { return m_Value; }
			set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
	}

	public class LayoutGroup : UIBehaviour { }
	public class VerticalLayoutGroup : LayoutGroup { }
	public class HorizontalLayoutGroup : LayoutGroup { }

	public class LayoutElement : UIBehaviour {
		public float minWidth = -1, minHeight = -1;
	}

	public class CanvasScaler : UIBehaviour { public float scaleFactor = 1f; }
	public class ScrollRect : UIBehaviour { public float scrollSensitivity = 1f; }
}
