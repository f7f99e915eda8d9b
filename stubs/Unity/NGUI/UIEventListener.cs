// Stand-in for NGUI 2.x UIEventListener: passes the OnClick / OnSubmit messages that reach its
// object on to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);

	public object parameter;
	public VoidDelegate onClick;
	public VoidDelegate onSubmit;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }

	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = NGUITools.Find<UIEventListener>(go);
		return !ReferenceEquals(listener, null) ? listener : go.AddComponent<UIEventListener>();
	}
}
