// Stand-in for Unity's engine: the player loop (lifecycle by reflection, Invoke, coroutines, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();		// awoken, in order of waking
		static readonly List<Behaviour> pendingStart = new List<Behaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const double Eps = 1e-6;

		internal static double time, fixedTime, realTime;
		internal static float deltaTime, timeScale = 1f, fixedDeltaTime = 1f / 60f, unscaledDeltaTime;
		internal static int frameCount;
		internal static bool inFixedStep;
		static long invokeSeq;

		class Invocation { public MonoBehaviour owner; public string name; public double time; public float rate; public long seq; public bool dead; }

		// Exceptions thrown by scripts that the engine called (they are logged, as Unity does, and the frame goes on).
		public static readonly List<Exception> Errors = new List<Exception>();

		public static IEnumerable<GameObject> Roots { get { return roots.Where(g => !g.destroyed).ToArray(); } }

		// True for an object made by a lookup (FindChild / GameObject.Find) and for the components on it.
		public static bool IsMade(Object o) {
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			return go is not null && go.made;
		}

		// The child of that name that a lookup finds: a real one before one made by a lookup; null when none.
		public static Transform ChildNamed(Transform t, string name) {
			Transform found = null;
			foreach (Transform c in t.children) {
				if (c.gameObject.name != name) continue;
				if (!c.gameObject.made) return c;
				if (found is null) found = c;
			}
			return found;
		}

		public static Type FindType(string name) {
			Type found;
			if (typeCache.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t is not null).ToArray(); }
				foreach (Type t in types)
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found is not null) break;
			}
			if (found is not null) typeCache[name] = found;
			return found;
		}

		public static void Reset() {
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear(); behaviours.Clear(); pendingStart.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
			time = fixedTime = realTime = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1f; fixedDeltaTime = 1f / 60f; frameCount = 0;
			Resources.Clear();
			PlayerPrefs.Load();
			Errors.Clear();
		}

		// One frame: Starts, fixed steps (FixedUpdate), Update, due Invokes, coroutines, LateUpdate, due Destroys.
		public static void Step(float dt) {
			frameCount++;
			// Unscaled and real time advance only by the dt passed in, not by the wall clock as in
			// Unity.
			realTime += dt;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			RunStarts();
			// Nothing caps this as Unity's Time.maximumDeltaTime does: every fixed step the frame
			// covers runs, so Step(1f) at the default 1/60 gives 60 FixedUpdate passes.
			while (fixedTime + fixedDeltaTime <= time + fixedDeltaTime * 1e-3) {
				fixedTime += fixedDeltaTime;
				inFixedStep = true;
				try { RunStarts(); RunPhase("FixedUpdate"); } finally { inFixedStep = false; }
			}
			RunStarts();
			RunPhase("Update");
			RunInvokes();
			RunCoroutines();
			RunPhase("LateUpdate");
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
				if (d.Value <= time + Eps) { destroys.Remove(d); DestroyNow(d.Key); }
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static List<GameObject> AllObjects() {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Walk(r, list);
			return list;
		}
		static void Walk(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform c in go.transform.children.ToArray()) Walk(c.gameObject, list);
		}

		// ---- reflection: methods by name, private and inherited included, most derived first
		static MethodInfo[] Methods(Type type, string name) {
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t is not null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(All))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
							&& !list.Any(x => x.GetParameters().Select(p => p.ParameterType).SequenceEqual(m.GetParameters().Select(p => p.ParameterType))))
							list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}
		// The method to call for a message: with the argument if it takes one, else without.
		static MethodInfo Pick(Type type, string name, object value) {
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Methods(type, name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none is null) none = m; }
				else if (one is null && (value is null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return value is not null ? one ?? none : none ?? one;
		}
		static object Run(MethodInfo m, object target, object value) {
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (Exception e) { LogException(e); }
			return null;
		}
		internal static void LogException(Exception e) {
			Errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
		// Sends a message to one component; false when it has no such method.
		internal static bool Send(Component c, string name, object value) {
			MethodInfo m = Pick(c.GetType(), name, value);
			if (m is null) return false;
			Run(m, c, value);
			return true;
		}
		internal static object Call(Component c, string name, object value, bool required) {
			MethodInfo m = Pick(c.GetType(), name, value);
			if (m is null) { if (required) Debug.LogError("Method " + name + " not found on " + c.GetType().Name); return null; }
			return Run(m, c, value);
		}
		static void Message(Component c, string name) {
			foreach (MethodInfo m in Methods(c.GetType(), name))
				if (m.GetParameters().Length == 0) {
					object r = Run(m, c, null);
					if (name == "Start" && r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, null);
					return;
				}
		}

		// ---- lifecycle
		internal static void Added(Component c) {
			if (c.gameObject.activeInHierarchy) Awaken(c);
		}
		static void Awaken(Component c) {
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Behaviour b = c as Behaviour;
			if (b is not null) { behaviours.Add(b); pendingStart.Add(b); }
			Message(c, "Awake");
			if (b is not null && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(c, "OnEnable");
		}
		internal static void EnableChanged(Behaviour b, bool enabled) {
			Message(b, enabled ? "OnEnable" : "OnDisable");
		}
		internal static void ActiveChanged(GameObject go, bool nowActive) {
			if (go.destroyed || go.activeInHierarchy != nowActive) return;
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (nowActive) {
					if (!c.awoken) Awaken(c);
					else if (b is not null && b.enabled) Message(b, "OnEnable");
				} else if (c.awoken && b is not null) {
					if (b.enabled) Message(b, "OnDisable");
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.active) ActiveChanged(t.gameObject, nowActive);
		}
		static void RunStarts() {
			for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++) {
				bool any = false;
				foreach (Behaviour b in pendingStart.ToArray()) {
					if (b.destroyed) { pendingStart.Remove(b); continue; }
					if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
					pendingStart.Remove(b);
					b.started = any = true;
					Message(b, "Start");
				}
				if (!any) break;
			}
		}
		static void RunPhase(string name) {
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Message(b, name);
		}

		// ---- Invoke
		internal static void AddInvoke(MonoBehaviour owner, string name, float t, float rate) {
			if (owner.destroyed) return;
			invokes.Add(new Invocation { owner = owner, name = name, time = time + t, rate = rate, seq = invokeSeq++ });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name) {
			foreach (Invocation i in invokes) if (i.owner == (object)owner && (name is null || i.name == name)) i.dead = true;
			invokes.RemoveAll(i => i.dead);
		}
		internal static bool IsInvoking(MonoBehaviour owner, string name) {
			return invokes.Any(i => !i.dead && i.owner == (object)owner && (name is null || i.name == name));
		}
		static void RunInvokes() {
			foreach (Invocation i in invokes.Where(x => x.time <= time + Eps).OrderBy(x => x.time).ThenBy(x => x.seq).ToArray()) {
				if (i.dead || i.owner.destroyed) { i.dead = true; continue; }
				if (i.rate >= 0f) i.time += Math.Max(i.rate, 1e-4); else i.dead = true;
				MethodInfo m = Pick(i.owner.GetType(), i.name, null);
				if (m is null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Run(m, i.owner, null);
			}
			invokes.RemoveAll(i => i.dead || i.owner.destroyed);
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine is null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void Advance(Coroutine co) {
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || co.done) { Finish(co); return; }
			object y = co.routine.Current;
			co.resumeFrame = frameCount + 1;
			if (y is WaitForSeconds) co.resumeTime = time + ((WaitForSeconds)y).seconds;
			if (y is IEnumerator) {
				Coroutine child = StartCoroutine(co.owner, (IEnumerator)y, null);
				y = child;
			}
			co.waitFor = y;
		}
		static void Finish(Coroutine co) {
			co.done = true;
			coroutines.Remove(co);
		}
		static bool Ready(Coroutine co) {
			if (frameCount < co.resumeFrame) return false;
			object y = co.waitFor;
			if (y is WaitForSeconds) return time + Eps >= co.resumeTime;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is WWW) return ((WWW)y).isDone;
			return true;
		}
		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) { Finish(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) Finish(co);
		}

		// ---- Destroy
		internal static void ScheduleDestroy(Object obj, float t) {
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			destroys.Add(new KeyValuePair<Object, double>(obj, time + t));
		}
		internal static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go is not null) {
				NotifyDestroy(go, go.activeInHierarchy);
				MarkDestroyed(go);
				Transform p = go.transform.parent;
				if (p is not null) p.children.Remove(go.transform); else roots.Remove(go);
			} else if (obj is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
			} else if (obj is Component) {
				Component c = (Component)obj;
				Notify(c, c.gameObject.activeInHierarchy);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else obj.destroyed = true;
		}
		static void NotifyDestroy(GameObject go, bool active) {
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray()) Notify(c, active);
			foreach (Transform t in go.transform.children.ToArray()) NotifyDestroy(t.gameObject, active && t.gameObject.active);
		}
		static void Notify(Component c, bool active) {
			if (!c.awoken || c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b is not null && b.enabled && active) Message(c, "OnDisable");
			Message(c, "OnDestroy");
		}
		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
		}

		// ---- Instantiate: deep copy of the tree; references inside it point at the copies
		internal static Object Clone(Object original, Transform parent) {
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo is null) {
				Object asset = (Object)CloneAsset(original);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(srcGo, map);
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			copy.name = srcGo.name + "(Clone)";
			if (parent is not null) copy.transform.SetParent(parent, false);
			copy.active = srcGo.active;
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return (Object)map[original];
		}
		static object CloneAsset(Object o) {
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name);
			go.active = false;			// woken only once the whole copy is built
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform st = src.transform, dt = go.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(go);
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children) {
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.SetParent(dt, false);
				cc.active = child.gameObject.active;
			}
			return go;
		}
		// Field values are copied as Unity's serializer would carry them, private fields too: numbers, strings,
		// enums, structs, engine objects (remapped into the copy), arrays and List<T> (new containers) and
		// [Serializable] classes of the project (new instances). Anything else (dictionaries, delegates, other
		// classes) keeps the value the new component's own initializer gave it, so copies never share it.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map) {
			if (src is Behaviour) ((Behaviour)dst).isEnabled = ((Behaviour)src).isEnabled;
			CopyInto(src, dst, map, 0);
		}
		static void CopyInto(object src, object dst, Dictionary<object, object> map, int depth) {
			for (Type t = src.GetType(); t is not null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All)) {
					object v;
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral && TryCopy(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
				}
		}
		static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object r) {
			r = v;
			if (v is null || v is string) return true;
			object mapped;
			if (v is Object) { if (map.TryGetValue(v, out mapped)) r = mapped; return true; }
			Type t = v.GetType();
			if (t.IsValueType) return true;
			if (depth >= 7) return false;
			Array arr = v as Array;
			if (arr is not null) {
				if (arr.Rank != 1) return false;
				Array n = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < n.Length; i++) if (TryCopy(arr.GetValue(i), map, depth + 1, out mapped)) n.SetValue(mapped, i);
				r = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(TryCopy(e, map, depth + 1, out mapped) ? mapped : null);
				r = n;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System")) {
				object n;
				try { n = Activator.CreateInstance(t, true); } catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
				CopyInto(v, n, map, depth + 1);
				r = n;
				return true;
			}
			return false;
		}
	}
}
