// Stand-in for NGUI's widgets (UIRect, UIWidget, UITexture): they keep colour, alpha and texture and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField]
	Color mColor = Color.white;
	[SerializeField]
	Texture mTexture;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	internal override string Describe()
	{
		string what = mainTexture == null ? "" : "texture " + mainTexture.name + (mainTexture is MovieTexture && ((MovieTexture)mainTexture).isPlaying ? " (playing)" : "");
		return alpha < 1f ? (what + " alpha " + alpha.ToString("0.00")).Trim() : what == "" ? null : what;
	}
}

public class UIBasicSprite : UIWidget { }

public class UITexture : UIBasicSprite { }
