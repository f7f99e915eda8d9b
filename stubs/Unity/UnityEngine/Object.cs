// Stand-in for Unity's engine: UnityEngine.Object, with Unity's null comparison.
//
// Null rules ("fake null"): an Object compares equal to null (==, != and the bool conversion) when
//  - it has been destroyed (Destroy takes effect at the end of the frame, DestroyImmediate at once), or
//  - it is a GameObject made by a lookup (Transform.FindChild / GameObject.Find found nothing and made
//    the object, as the scene or prefab would have held it), or a component on such an object
//    (including one that GetComponent added there).
// Such objects stay fully usable (fields, SetActive, GetComponent, lifecycle all work); only the
// comparison says "not there". Objects created by code (new GameObject, AddComponent on a created
// object, Instantiate, which makes every copied object real) compare as real.
// GetComponent<T>() never gives a C# null for a concrete T on a live object: it adds a T when missing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }

		internal virtual bool IsFake { get { return destroyed; } }

		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsFake; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) {
			if (other is null) return IsFake;
			return ReferenceEquals(this, other);
		}
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object o = Engine.Clone(original, null);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t is not null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) {
			foreach (Object o in FindObjectsOfType(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			return found.ToArray();
		}
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

	public class UnityException : Exception {
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
}
