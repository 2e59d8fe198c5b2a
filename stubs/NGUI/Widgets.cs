// Stand-in for NGUI's widgets (outside UI library, not rebuilt): UIWidget, UISprite, UILabel, UITexture, UIPanel and UIAtlas hold their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// What TweenAlpha fades: a widget or a panel.
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;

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

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}
}

public class UISprite : UIWidget
{
	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	UIAtlas mAtlas;
	string mSpriteName = "";
	FillDirection mFillDirection = FillDirection.Radial360;
	float mFillAmount = 1f;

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

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}

	/// The filled part, 0 to 1 (a progress bar sets it from its value).
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UILabel : UIWidget
{
	const int FontSize = 16;

	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// Sizes the label to its text: the longest line at half a font size per character, one font size per line.
	public void AssumeNaturalSize()
	{
		string[] lines = mText.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
		}
		width = (longest * FontSize + 1) / 2;
		height = lines.Length * FontSize;
	}
}

public class UITexture : UIWidget
{
	Rect mRect = new Rect(0f, 0f, 1f, 1f);
	Material mMaterial;

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

/// One sprite's rectangle in its atlas texture, in pixels from the top left.
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
	Material mMaterial;
	List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public Texture texture
	{
		get { return mMaterial != null ? mMaterial.mainTexture : null; }
	}

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
		set { mSprites = value ?? new List<UISpriteData>(); }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return mSprites.Find(sp => sp != null && sp.name == name);
	}
}
