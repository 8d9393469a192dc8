using UnityEngine;

/// <summary>
/// A sprite that draws with a material of its own (mNewMatrial), so that a filter of
/// SolviVik.FilterManager (shader, add colour, animation rate) changes this sprite only.
/// </summary>
public class UISpritePj : UISprite {
	/// <summary>The sprite's material; a copy of the atlas's material is made on first use.</summary>
	public Material mNewMatrial = null;

	/// <summary>The animation rate (0..1) of the filter shader the sprite draws with.</summary>
	public float matrialRate = 0f;

	public override Material material {
		get {
			if( null == mNewMatrial ) {
				mNewMatrial= ( null != atlas && null != atlas.spriteMaterial ) ? new Material( atlas.spriteMaterial ) : new Material( );
			}
			return mNewMatrial;
		}
		set { mNewMatrial= value; }
	}

	public override Shader shader {
		get { return material.shader; }
		set { material.shader= value; }
	}
}
