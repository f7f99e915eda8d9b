using UnityEngine;

public class SunnyDanceCtrl : MonoBehaviour {

	private Color A;  // 原始颜色
	private Color B;  // 目标颜色

	private SpriteRenderer spriteRenderer;
	public bool AddAlphaEffect;
	
	private float speed = 1.0f;

	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		A = spriteRenderer.color;
		// Same RGB as A with zero alpha, so fading only changes transparency.
		B = new Color(A.r, A.g, A.b, 0);
	}
}
