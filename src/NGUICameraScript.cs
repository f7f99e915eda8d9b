using UnityEngine;

public class NGUICameraScript : MonoBehaviour {
	
	public static float BASE_WIDTH=1280;
	public static float BASE_HEIGHT=800;
	public Camera nguiCamera;

	// Use this for initialization
	void Start () {
		UpdateCameraSize();
	}
	
	/// <summary>
	/// With the 1280x800 base, the target aspect is 1.6. A 1920x1080 screen (1.78) keeps its own
	/// height, giving an orthographic size of 800/1080≈0.74. A 1024x768 screen (1.33) gets
	/// 1.6/1.33≈1.2.
	/// </summary>
	void UpdateCameraSize()
	{
		// we calculate the device's aspect ratio
		float baseAspectRatio = NGUICameraScript.BASE_WIDTH / NGUICameraScript.BASE_HEIGHT;
		float deviceAspectRatio = (float)Screen.width / Screen.height;
		
		if(deviceAspectRatio >= baseAspectRatio )
		{
			// if the device aspect ratio is bigger or equal than our wanted aspect ratio
			// the ui root height follows the screen height
			nguiCamera.transform.parent.GetComponent<UIRoot>().manualHeight = Screen.height;
			nguiCamera.orthographicSize = NGUICameraScript.BASE_HEIGHT / Screen.height;
		}else
		{
			// if the device aspect ratio is smaller than our wanted aspect ratio
			// the ui root height stays at 800 and the camera is scaled instead
			nguiCamera.transform.parent.GetComponent<UIRoot>().manualHeight = 800;
			float scale = baseAspectRatio / deviceAspectRatio;
			nguiCamera.orthographicSize = scale;
		}
	}
	
}
