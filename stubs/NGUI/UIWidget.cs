// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UITexture, UIAtlas): they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>Told by NGUITools.MarkParentAsChanged that the object was moved under another parent.</summary>
	public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Shader mShader;

	/// <summary>Keeps the BoxCollider of the object at the widget's size.</summary>
	public bool autoResizeBoxCollider = false;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public int width
	{
		get { return mWidth; }
		set { SetDimensions( value, mHeight ); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions( mWidth, value ); }
	}

	public Vector2 localSize { get { return new Vector2( mWidth, mHeight ); } }

	public virtual Texture mainTexture { get { return null; } set { } }
	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Shader shader { get { return mShader; } set { mShader = value; } }

	/// <summary>Leaves the panel's draw call so that a changed material is taken up; nothing is drawn here, so there is none to leave.</summary>
	public void RemoveFromPanel() { }

	public void SetDimensions( int _w, int _h )
	{
		mWidth = _w;
		mHeight = _h;
		if( autoResizeBoxCollider ) ResizeCollider();
	}

	/// <summary>The pivot as a fraction of the size: (0,0) bottom left, (1,1) top right.</summary>
	internal Vector2 pivotOffset { get { return PivotOffset( mPivot ); } }

	internal static Vector2 PivotOffset( Pivot _pivot )
	{
		int _i = (int)_pivot;
		return new Vector2( ( _i % 3 ) * 0.5f, 1f - ( _i / 3 ) * 0.5f );
	}

	/// <summary>The four corners in the widget's own space: bottom left, top left, top right, bottom right.</summary>
	internal Vector3[] localCorners
	{
		get
		{
			Vector2 _po = pivotOffset;
			float _x0 = -_po.x * mWidth, _y0 = -_po.y * mHeight;
			float _x1 = _x0 + mWidth, _y1 = _y0 + mHeight;
			return new Vector3[] { new Vector3( _x0, _y0, 0f ), new Vector3( _x0, _y1, 0f ), new Vector3( _x1, _y1, 0f ), new Vector3( _x1, _y0, 0f ) };
		}
	}

	/// <summary>Sets the BoxCollider of the object to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		BoxCollider _box = GetComponent<BoxCollider>();
		if( _box == null ) return;
		Vector2 _po = pivotOffset;
		_box.center = new Vector3( ( 0.5f - _po.x ) * mWidth, ( 0.5f - _po.y ) * mHeight, _box.center.z );
		_box.size = new Vector3( mWidth, mHeight, _box.size.z );
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public FontStyle fontStyle = FontStyle.Normal;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color( 0.7f, 0.7f, 0.7f );
	public int maxLineCount = 0;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			FitToText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = value;
			FitToText();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			FitToText();
		}
	}

	/// <summary>The size the text takes at the font size: a full-width character is one font size wide, a half-width one half.</summary>
	public Vector2 printedSize { get { return NGUIText.CalculatePrintedSize( mText, mFontSize, maxLineCount ); } }

	// ResizeFreely takes the size of the text; ResizeHeight its height.
	void FitToText()
	{
		if( mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight ) return;
		Vector2 _size = printedSize;
		int _w = mOverflow == Overflow.ResizeFreely ? Mathf.CeilToInt( _size.x ) : mWidth;
		SetDimensions( _w, Mathf.CeilToInt( _size.y ) );
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] Material mMaterial;

	public Material spriteMaterial { get { return mMaterial; } set { mMaterial = value; } }

	internal UISpriteData GetSprite( string _name )
	{
		if( string.IsNullOrEmpty( _name ) ) return null;
		return mSprites.Find( s => s.name == _name );
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	/// <summary>The atlas entry of the sprite's name; null without an atlas or such a sprite.</summary>
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite( mSpriteName ) : null; }
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
	public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : null; } set { } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect( 0f, 0f, 1f, 1f );

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}
