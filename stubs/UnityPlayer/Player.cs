// Stand-in for Unity's player (its frame loop and a person's touches): runs frames and carries out
// typed commands: click, type, slide, show, wait, quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace UnityPlayer {
	public class Player {
		/// <summary>Seconds a frame lasts (UNITY_PLAYER_FPS, default 30 frames a second).</summary>
		public float FrameTime = 1f / 30f;
		/// <summary>Frames keep pace with the clock (the program) or run at once (tests).</summary>
		public bool RealTime;
		/// <summary>Set by the quit command.</summary>
		public bool Quit { get; private set; }

		Stopwatch clock;
		double nextFrameAt;

		public Player() {
			string fps = Environment.GetEnvironmentVariable("UNITY_PLAYER_FPS");
			float value;
			if (fps != null && float.TryParse(fps, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0f)
				FrameTime = 1f / value;
		}

		/// <summary>One frame of the player's clock.</summary>
		public void Frame() {
			if (RealTime) {
				if (clock == null) { clock = Stopwatch.StartNew(); nextFrameAt = 0; }
				double now = clock.Elapsed.TotalSeconds;
				if (nextFrameAt > now) Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
				else if (now - nextFrameAt > 0.25) nextFrameAt = now;		// fell behind: do not hurry to catch up
				nextFrameAt += FrameTime;
			}
			Engine.Step(FrameTime);
		}

		/// <summary>Runs frames for that many seconds of the player's clock.</summary>
		public void Wait(double seconds) {
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Carries out one command line; returns the text it prints.</summary>
		public string Run(string command) {
			string line = command == null ? "" : command.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return "";
			string verb = Word(ref line);
			try {
				switch (verb) {
				case "click": return Click(line);
				case "type": return Type(line);
				case "slide": return Slide(line);
				case "show": return Show(line);
				case "wait": return WaitCommand(line);
				case "quit": Quit = true; return "";
				default: return "unknown command: " + verb + " (click PATH [Component], type PATH TEXT, slide PATH VALUE, show [PATH], wait SECONDS, quit)";
				}
			} catch (Exception e) {
				return verb + ": " + e.GetType().Name + ": " + e.Message;
			}
		}

		// click PATH [Component]: adds the component if the object lacks it (as the prefab held it),
		// then sends OnClick.
		string Click(string args) {
			string error;
			GameObject go = Resolve(Word(ref args), out error);
			if (ReferenceEquals(go, null)) return error;
			if (!go.activeInHierarchy) return "click: " + PathOf(go) + " is not shown";
			string component = Word(ref args);
			if (component.Length > 0) {
				Type type = Engine.FindType(component);
				if (type == null) return "click: no component named " + component;
				go.GetComponent(type);
			}
			if (!Handles(go, "OnClick")) return "click: nothing on " + PathOf(go) + " takes OnClick (name the component: click PATH Component)";
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return "";
		}

		// type PATH TEXT: the input's Label shows the text with the caret, as NGUI's input does while
		// focused, then the input sends OnSubmit.
		string Type(string args) {
			string error;
			GameObject go = Resolve(Word(ref args), out error);
			if (ReferenceEquals(go, null)) return error;
			if (!go.activeInHierarchy) return "type: " + PathOf(go) + " is not shown";
			go.transform.FindChild("Label").GetComponent<UILabel>().text = args + "|";
			go.SendMessage("OnSubmit", args, SendMessageOptions.DontRequireReceiver);
			return "";
		}

		// slide PATH VALUE: sets the slider's value as a drag does (which tells its listeners).
		string Slide(string args) {
			string error;
			GameObject go = Resolve(Word(ref args), out error);
			if (ReferenceEquals(go, null)) return error;
			float value;
			if (!float.TryParse(Word(ref args), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return "slide: VALUE must be a number from 0 to 1";
			if (!go.activeInHierarchy) return "slide: " + PathOf(go) + " is not shown";
			go.GetComponent<UISlider>().Drag(value);
			return "";
		}

		// show [PATH]: the active objects below PATH (all roots when omitted), indented, with what
		// their widgets show. It makes nothing: a PATH that is not there is reported.
		string Show(string args) {
			StringBuilder sb = new StringBuilder();
			string path = Word(ref args);
			if (path.Length == 0) {
				foreach (GameObject root in Engine.Roots)
					if (root.activeSelf && !Engine.IsMade(root)) Describe(root, 0, sb);
				return sb.ToString().TrimEnd('\n');
			}
			int slash = path.IndexOf('/');
			GameObject go = FindShown(slash < 0 ? path : path.Substring(0, slash));
			if (ReferenceEquals(go, null)) return "no object named " + (slash < 0 ? path : path.Substring(0, slash)) + " is shown";
			if (slash >= 0)
				foreach (string part in path.Substring(slash + 1).Split('/')) {
					if (part.Length == 0) continue;
					Transform child = Engine.ChildNamed(go.transform, part);
					if (ReferenceEquals(child, null)) return path + " is not there";
					go = child.gameObject;
				}
			if (!go.activeInHierarchy) return PathOf(go) + " (not shown)";
			Describe(go, 0, sb);
			return sb.ToString().TrimEnd('\n');
		}

		static void Describe(GameObject go, int depth, StringBuilder sb) {
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (UILabel label in go.GetComponents<UILabel>())
				sb.Append("  label \"").Append(label.text).Append('"');
			foreach (UISprite sprite in go.GetComponents<UISprite>())
				sb.Append("  sprite ").Append(sprite.spriteName);
			foreach (UITexture texture in go.GetComponents<UITexture>())
				sb.Append("  texture ").Append(texture.mainTexture == null ? "none" : texture.mainTexture.name);
			foreach (UISlider slider in go.GetComponents<UISlider>())
				sb.Append("  slider ").Append(slider.sliderValue.ToString("0.###", CultureInfo.InvariantCulture));
			sb.Append('\n');
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, sb);
		}

		string WaitCommand(string args) {
			double seconds;
			if (!double.TryParse(Word(ref args), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
				return "wait: SECONDS must be a number";
			Wait(seconds);
			return "";
		}

		/// <summary>
		/// PATH: an object's name, found among the shown objects of the scene, then '/' and the child
		/// path below it; missing children are made as FindChild makes them.
		/// </summary>
		public static GameObject Resolve(string path, out string error) {
			error = null;
			if (path.Length == 0) { error = "PATH missing"; return null; }
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			GameObject go = FindShown(first);
			if (ReferenceEquals(go, null)) { error = "no object named " + first + " is shown"; return null; }
			if (slash >= 0 && slash + 1 < path.Length) go = go.transform.FindChild(path.Substring(slash + 1)).gameObject;
			return go;
		}

		// As GameObject.Find, without making an object when none is there: a real object before one
		// made by a lookup. A root made by GameObject.Find is not in the scene.
		static GameObject FindShown(string name) {
			GameObject made = null;
			Stack<GameObject> todo = new Stack<GameObject>();
			List<GameObject> roots = new List<GameObject>(Engine.Roots);
			for (int i = roots.Count - 1; i >= 0; i--) if (!Engine.IsMade(roots[i])) todo.Push(roots[i]);
			while (todo.Count > 0) {
				GameObject go = todo.Pop();
				if (!go.activeSelf) continue;
				if (go.name == name) {
					if (!Engine.IsMade(go)) return go;
					if (ReferenceEquals(made, null)) made = go;
				}
				for (int i = go.transform.childCount - 1; i >= 0; i--) todo.Push(go.transform.GetChild(i).gameObject);
			}
			return made;
		}

		static bool Handles(GameObject go, string message) {
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				for (System.Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == message && m.GetParameters().Length <= 1) return true;
			return false;
		}

		static string PathOf(GameObject go) {
			string path = go.name;
			for (Transform t = go.transform.parent; !ReferenceEquals(t, null); t = t.parent) path = t.gameObject.name + "/" + path;
			return path;
		}

		// The next word of a command; a word holding spaces is written in double quotes.
		static string Word(ref string rest) {
			rest = rest.TrimStart();
			string word;
			if (rest.StartsWith("\"")) {
				int end = rest.IndexOf('"', 1);
				if (end < 0) end = rest.Length;
				word = rest.Substring(1, Math.Max(0, end - 1));
				rest = end < rest.Length ? rest.Substring(end + 1) : "";
			} else {
				int end = 0;
				while (end < rest.Length && !char.IsWhiteSpace(rest[end])) end++;
				word = rest.Substring(0, end);
				rest = rest.Substring(end);
			}
			rest = rest.TrimStart();
			return word;
		}
	}
}
