// Stand-in for NGUI's UIPanel and UIRoot (a marker): the panel keeps its depth, alpha and clip region (nothing is clipped or drawn).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] int mDepth = 0;
	[SerializeField] float mAlpha = 1f;
	// Centre (x, y) and size (z, w) of the clip region in the panel's space, before clipOffset.
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01( value ); } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>Moves the clip region; a scroll view moves it against its own position.</summary>
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>The size of the clip region, or of the screen when the region has none.</summary>
	public float width { get { return mClipRange.z > 0f ? mClipRange.z : Screen.width; } }
	public float height { get { return mClipRange.w > 0f ? mClipRange.w : Screen.height; } }

	/// <summary>The clip region with the offset applied: centre and size.</summary>
	internal Vector4 finalClipRegion
	{
		get { return new Vector4( mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, width, height ); }
	}

	/// <summary>Sets the clip region from its centre and size.</summary>
	public void SetRect( float _x, float _y, float _width, float _height )
	{
		mClipRange = new Vector4( _x, _y, _width, _height );
	}
}

public class UIRoot : MonoBehaviour { }
