// Stand-in for NGUI 2.x: NGUITools (AddChild, AddWidget).
using UnityEngine;

public static class NGUITools {
	// A copy of the prefab (the engine copies the tree and names it "<name>(Clone)"), parented under
	// parent with local position zero, rotation identity and scale one, on the parent's layer, active.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null) {
			Attach(go, parent);
			go.SetActive(true);
		}
		return go;
	}

	// An empty child object.
	public static GameObject AddChild(GameObject parent) {
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	static void Attach(GameObject go, GameObject parent) {
		if (ReferenceEquals(parent, null)) return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget {
		int depth = CalculateNextDepth(go);
		GameObject child = AddChild(go);
		string name = typeof(T).Name;
		child.name = name.StartsWith("UI") ? name.Substring(2) : name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		child.transform.localScale = new Vector3(100f, 100f, 1f);
		return widget;
	}

	public static int CalculateNextDepth(GameObject go) {
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) if (w.depth > depth) depth = w.depth;
		return depth + 1;
	}

	// A component on go if it has one; unlike GetComponent it never adds one. (Stand-in code tests
	// references with ReferenceEquals: an object that a lookup made compares equal to null.)
	internal static T Find<T>(GameObject go) where T : class {
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}
}
