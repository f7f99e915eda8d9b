// Stand-in for NGUI 2.x controls: UISlider, UICheckbox, UIDraggablePanel, UIAnchor, UIRoot,
// UISpriteAnimation.
using System.Reflection;
using UnityEngine;

public class UISlider : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps;
	// NGUI starts at 1; the prefab's value is unknown here and the one slider that only a person moves
	// (the private-table stake) starts at its lowest value, so this starts at 0.
	[SerializeField] float rawValue;

	// The value with numberOfSteps applied. Setting it from code only stores it (no event).
	public float sliderValue {
		get {
			float val = rawValue;
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return val;
		}
		set { rawValue = Clamp(value); }
	}

	// Sets the value as a drag of the thumb would: when the stepped value changes, sends functionName
	// (with the value) to eventReceiver, or when none is set, to the nearest object from this one
	// upwards whose scripts have that method (the receiver the prefab would have named).
	public void Drag(float value) {
		float before = sliderValue;
		rawValue = Clamp(value);
		float after = sliderValue;
		if (before == after || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = ReferenceEquals(eventReceiver, null) ? FindReceiver(gameObject, functionName) : eventReceiver;
		if (!ReferenceEquals(receiver, null)) receiver.SendMessage(functionName, after, SendMessageOptions.DontRequireReceiver);
	}

	static float Clamp(float value) {
		float val = Mathf.Clamp01(value);
		return val < 0.001f ? 0f : val;
	}

	internal static GameObject FindReceiver(GameObject go, string method) {
		for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.parent)
			foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
				for (System.Type type = mb.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
					if (type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
						return t.gameObject;
		return null;
	}
}

public class UICheckbox : MonoBehaviour {
	// NGUI starts a checkbox as its prefab says (startsChecked); that setting is unknown here and the
	// game starts its only checkbox (the fast-table option) unchecked, so it starts unchecked.
	[SerializeField] bool mChecked;

	public bool isChecked { get { return mChecked; } set { mChecked = value; } }

	void OnClick() { if (enabled) isChecked = !isChecked; }
}

public class UIDraggablePanel : MonoBehaviour {
	// Scrolls by a mouse-wheel amount; nothing is drawn, so there is nothing to move.
	public void Scroll(float delta) { }
}

public class UIAnchor : MonoBehaviour {
	public Camera uiCamera;
}

public class UIRoot : MonoBehaviour {
	public int manualHeight = 720;
}

public class UISpriteAnimation : MonoBehaviour {
	int mIndex;

	// Back to the first frame (frames run only while enabled; nothing is drawn).
	public void Reset() { mIndex = 0; }
}
