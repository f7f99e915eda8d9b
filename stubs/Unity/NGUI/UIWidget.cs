// Stand-in for NGUI 2.x widgets: UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel. Nothing is
// drawn; each widget keeps its state for the scripts and for the player's "show".
using UnityEngine;

public abstract class UIWidget : MonoBehaviour {
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] Texture mTexture;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget {
	[SerializeField] string mText = "";
	[SerializeField] bool mMultiline = true;

	// As NGUI 2.x: a null text is ignored and the label keeps what it had.
	public string text { get { return mText; } set { if (value != null) mText = value; } }
	public bool multiLine { get { return mMultiline; } set { mMultiline = value; } }
}

public class UISprite : UIWidget {
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget { }

// An atlas is only passed from one sprite to another.
public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour {
	[SerializeField] float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
