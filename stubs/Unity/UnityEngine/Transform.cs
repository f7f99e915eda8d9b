// Stand-in for Unity's engine: Transform (hierarchy, paths that make what a prefab held, local/world values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		// ---- hierarchy
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentT)) return;
			for (Transform t = p; t is not null; t = t.parentT) if (ReferenceEquals(t, this)) throw new UnityException("Cannot parent an object to its own child");
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			if (parentT is not null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
			parentT = p;
			if (p is not null) p.children.Add(this); else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
			}
			if (before != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !before);
		}
		public Transform root { get { Transform t = this; while (t.parentT is not null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// A root object reports index 0 here, and SetSiblingIndex below leaves roots alone; Unity
		/// gives and changes a root's order among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return parentT is null ? 0 : parentT.children.IndexOf(this); }
		public void SetSiblingIndex(int index) {
			if (parentT is null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(System.Math.Max(0, System.Math.Min(index, parentT.children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public bool IsChildOf(Transform p) {
			for (Transform t = this; t is not null; t = t.parentT) if (ReferenceEquals(t, p)) return true;
			return false;
		}
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// FindChild / Find: the child at the '/' path; missing objects along it are made (fake null, see Object.cs).
		// A real child wins over a made one of the same name.
		public Transform FindChild(string name) { return Find(name); }
		/// <summary>
		/// A path part that is not found makes a child here, so Find never returns null; Unity's
		/// Find returns null when the path is not there.
		/// </summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) continue;
				Transform found = Engine.ChildNamed(t, part);
				if (found is null) {
					found = new GameObject(part, true).transform;
					found.gameObject.layer = t.gameObject.layer;
					found.SetParent(t, false);
				}
				t = found;
			}
			return t;
		}

		// ---- world values (translation, rotation and scale down the chain)
		public Vector3 position {
			get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		/// <summary>
		/// Adds d to localPosition, so the move ignores this object's own rotation; Unity's
		/// Translate(Vector3) moves along the object's own axes.
		/// </summary>
		public void Translate(Vector3 d) { localPosition += d; }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}
}
