// Stand-in for the Unity engine's Transform and RectTransform: a parent chain with local and world
// position, rotation and scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		internal void setParentRaw(Transform p) {
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		internal void takeOver(Transform old) {
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			Transform p = old._parent;
			int index = p != null ? p.children.IndexOf(old) : -1;
			old.setParentRaw(null);
			if (p != null) { _parent = p; p.children.Insert(index, this); }
			foreach (Transform child in old.children.ToList()) child.setParentRaw(this);
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			setParentRaw(p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
			}
			if (!wasActive && gameObject.activeInHierarchy) {
				foreach (Transform t in selfAndDescendants().ToList()) {
					foreach (Component c in t.gameObject.components.ToArray()) Scene.wake(c);
				}
			}
		}

		internal IEnumerable<Transform> selfAndDescendants() {
			yield return this;
			foreach (Transform child in children.ToArray()) {
				foreach (Transform t in child.selfAndDescendants()) yield return t;
			}
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>Turns by the euler angles about the transform's own axes.</summary>
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public Transform Find(string path) {
			Transform current = this;
			foreach (string part in path.Split('/')) {
				current = current.children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public Transform FindChild(string path) { return Find(path); }

		public void SetAsFirstSibling() {
			// A root transform stays where it is, unlike Unity, which reorders the scene's root
			// objects.
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(0, this);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return selfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}
	}

	public class RectTransform : Transform {
		/// <summary>
		/// Only sizeDelta is kept: there are no anchors, pivot or layout, so unlike Unity's
		/// RectTransform its size never feeds into position.
		/// </summary>
		public Vector2 sizeDelta;
	}
}
