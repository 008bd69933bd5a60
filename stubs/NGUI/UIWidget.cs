// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIPanel, UIAtlas):
// they keep what they would draw (colour, alpha, size, sprite, texture, text, depth) and draw nothing.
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
	[SerializeField]
	int mWidth = 100;
	[SerializeField]
	int mHeight = 100;
	// the drawing order inside the widget's panel: higher is drawn later, on top
	[SerializeField]
	internal int mDepth;
	// the sliced edges of the widget's art (left, bottom, right, top), zero for art that has none
	[SerializeField]
	Vector4 mBorder;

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

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	public Vector4 border { get { return mBorder; } }

	// what the widget shows, for the host's "show"
	internal virtual string Shows()
	{
		if (mainTexture == null) return "";
		MovieTexture movie = mainTexture as MovieTexture;
		return "texture " + mainTexture.name + (movie != null && movie.isPlaying ? " (playing)" : "");
	}

	internal override string Describe()
	{
		string what = Shows();
		if (alpha < 1f) what = (what + " alpha " + alpha.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Trim();
		return what == "" ? null : what;
	}
}

public class UIBasicSprite : UIWidget
{
	[SerializeField]
	float mFillAmount = 1f;

	// the part of the sprite drawn, 0 to 1
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	internal override string Shows()
	{
		string what = string.IsNullOrEmpty(mSpriteName) ? "" : "sprite " + mSpriteName;
		if (fillAmount < 1f) what = (what + " fill " + fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Trim();
		return what;
	}
}

public class UITexture : UIBasicSprite { }

public class UILabel : UIWidget
{
	[SerializeField]
	string mText = "";
	[SerializeField]
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// the size of the text as printed: a fixed-width face, each glyph half as wide as the font is high
	public Vector2 printedSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = System.Math.Max(longest, line.Length);
			return new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
		}
	}

	internal override string Shows() { return "text \"" + mText.Replace("\n", "\\n") + "\""; }
}

// the panel that draws a set of widgets; a higher depth draws the whole panel over those below it
public class UIPanel : UIRect
{
	[SerializeField]
	float mAlpha = 1f;
	[SerializeField]
	int mDepth;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

// the sprite sheet that UISprites name their sprites from
public class UIAtlas : MonoBehaviour { }
