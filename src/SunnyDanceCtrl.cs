using UnityEngine;

public class SunnyDanceCtrl : MonoBehaviour {

	private Color originalColor;  // 原始颜色
	private Color targetColor;  // 目标颜色

	private SpriteRenderer spriteRenderer;
	public bool AddAlphaEffect;
	
	private float speed = 1.0f;

	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		originalColor = spriteRenderer.color;
		// Same RGB as originalColor with zero alpha, so fading only changes transparency.
		targetColor = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
	}
}
