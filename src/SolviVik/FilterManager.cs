/*
 * Maps filter types to shader names and applies shaders, material rates, colors and alpha to
 * matching UI components under a GameObject. GetShaderName turns a TYPE into a name.
 * SetShaderChildren_ resolves that name with Shader.Find and sets the shader on every UISpritePj
 * returned by GetComponentsInChildren. Methods that change a sprite's shader or material call
 * RemoveFromPanel on it first; the color and alpha setters do not.
 */
using UnityEngine;
using SolviVik;

namespace SolviVik {
	public static class FilterManager {
		/// <summary>
		/// Never assigned, so it is null; NONE therefore makes SetShaderChildren_ set a null shader
		/// on each sprite.
		/// </summary>
		public  static readonly string SHADER_NAME_NONE;

		public  static readonly string SHADER_NAME_TRANSPARENT_COLORED
			="Unlit/Transparent Colored";
		/// <summary>
		/// The TYPE_ properties return the same strings as the constants, by way of GetShaderName.
		/// </summary>
		public  static string TYPE_TRANSPARENT_COLORED {
			get {
				return FilterManager.GetShaderName( FilterManager.TYPE.TRANSPARENT_COLORED );
			}
		}

		public  static readonly string SHADER_NAME_ADD_COLOR_NO_ALPHA= "Ss/AddColorNonAlpha";
		public  static string TYPE_ADD_COLOR_NO_ALPHA {
			get {
				return FilterManager.GetShaderName( FilterManager.TYPE.ADD_COLOR_NO_ALPHA );
			}
		}

		public  static readonly string SHADER_NAME_GRAYSCALE= "Custom/Sprite-Grayscale";
		public  static string TYPE_GRAYSCALE {
			get {
				return FilterManager.GetShaderName( FilterManager.TYPE.GRAYSCALE );
			}
		}

		public enum TYPE {
			NONE= 0,
			TRANSPARENT_COLORED= 1,
			ADD_COLOR_NO_ALPHA= 2,
			GRAYSCALE= 3,
		}

		public static string GetShaderName( FilterManager.TYPE _type ) {
			switch( _type ) {
			case FilterManager.TYPE.NONE:				return FilterManager.SHADER_NAME_NONE;
			case FilterManager.TYPE.TRANSPARENT_COLORED:return FilterManager.SHADER_NAME_TRANSPARENT_COLORED;
			case FilterManager.TYPE.ADD_COLOR_NO_ALPHA:	return FilterManager.SHADER_NAME_ADD_COLOR_NO_ALPHA;
			case FilterManager.TYPE.GRAYSCALE:			return FilterManager.SHADER_NAME_GRAYSCALE;
			}

			// A value outside the enum, such as (TYPE)7, falls back to NONE's null name.
			return FilterManager.SHADER_NAME_NONE;
		}

		static public void SetShaderChildren( GameObject _parent, string _shaderName ) {
			// Passing false with NaN leaves each sprite's matrialRate untouched.
			FilterManager.SetShaderChildren_( _parent, _shaderName, false, float.NaN );
		}

		static public void SetShaderChildren( GameObject _parent, string _shaderName, float _matRate ) {
			FilterManager.SetShaderChildren_( _parent, _shaderName, true, _matRate );
		}

		static public void SetShaderChildren( GameObject _parent, FilterManager.TYPE _type ) {
			FilterManager.SetShaderChildren_( _parent, FilterManager.GetShaderName( _type ), false, float.NaN );
		}

		static public void SetShaderChildren( GameObject _parent, FilterManager.TYPE _type, float _matRate ) {
			FilterManager.SetShaderChildren_( _parent, FilterManager.GetShaderName( _type ), true, _matRate );
		}

		static private void SetShaderChildren_( GameObject _parent, string _shaderName, bool _isSetMatRate, float _matRate ) {
			if( null == _parent ) {
				return;
			}

			Shader shader= null;
			if( !( string.IsNullOrEmpty( _shaderName ) ) )  {
				shader= Shader.Find( _shaderName );
				// A named shader that cannot be found stops the call before any sprite changes; an
				// empty name goes on with a null shader.
				if( null == shader ) {
					return;
				}
			}

			// GetComponentsInChildren also returns components on _parent itself and, in this
			// overload, skips inactive objects.
			UISpritePj[ ] objs= _parent.GetComponentsInChildren< UISpritePj >( );
			foreach( UISpritePj obj in objs ) {
				obj.RemoveFromPanel( );
				obj.shader= shader;

				if( _isSetMatRate ) {
					obj.matrialRate= _matRate;
				}
			}
		}

		static public void SetMaterialAnimRateChildren( GameObject _parent, float _matRate ) {
			if( null == _parent ) {
				return;
			}

			UISpritePj[ ] objs= _parent.GetComponentsInChildren< UISpritePj >( );
			foreach( UISpritePj obj in objs ) {
				obj.RemoveFromPanel( );
				obj.matrialRate= _matRate;
			}
		}

		static public void SetMultColorChildren( GameObject _parent, Color _color ) {
			if( null == _parent ) {
				return;
			}

			UISpritePj[ ] objs= _parent.GetComponentsInChildren< UISpritePj >( );
			foreach( UISpritePj obj in objs ) {
				obj.color= _color;
			}
		}

		static public void SetAddColorChildren( GameObject _parent, Color _color ) {
			if( null == _parent ) {
				return;
			}

			UISpritePj[ ] objs= _parent.GetComponentsInChildren< UISpritePj >( );
			foreach( UISpritePj obj in objs ) {
				obj.RemoveFromPanel( );
				// Writes _AddColor on each sprite's material, which has a visible effect only
				// under a shader that reads that property.
				obj.material.SetColor( "_AddColor", _color );
			}
		}

		static public void SetAlphaChildren( GameObject _parent, float _rate ) {
			if( null == _parent ) {
				return;
			}

			// Collects UIWidget components, not UISpritePj.
			UIWidget[ ] objs= _parent.GetComponentsInChildren< UIWidget >( );
			foreach( UIWidget obj in objs ) {
				obj.alpha= _rate;
			}
		}

		static public void SetColorChildren( GameObject _parent, Color _color ) {
			if( null == _parent ) {
				return;
			}

			// Differs from SetMultColorChildren only in collecting UISprite instead of UISpritePj.
			UISprite[ ] objs= _parent.GetComponentsInChildren< UISprite >( );
			foreach( UISprite obj in objs ) {
				obj.color= _color;
			}
		}
	}
}
