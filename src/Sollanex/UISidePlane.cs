/*
 * Draws black bars in the empty side margins when the display is wider than the configured maximum
 * width. On Awake, CreatePlane runs once for each side; it returns early when the width fits.
 * Otherwise it builds a plane that shares the lazily built texture and shader with the other side,
 * and stores it in that side's fields.
 */
namespace Sollanex
{
	/// <summary>
	/// 左右の黒帯を表示する.
	/// </summary>
	[System.Serializable]
	public class UISidePlane : SolviVik.MonoBehaviourPjBase
	{
		[UnityEngine.SerializeField] UnityEngine.GameObject goTexL_;											/** 左テクスチャ */
		[UnityEngine.SerializeField] UnityEngine.GameObject goTexR_;											/** 右テクスチャ */
		[UnityEngine.SerializeField] UITexture				uiTexL_;											/** 左テクスチャ */
		[UnityEngine.SerializeField] UITexture				uiTexR_;											/** 右テクスチャ */
		[UnityEngine.SerializeField] UnityEngine.Shader		shader_;											/** シェーダー */
		[UnityEngine.SerializeField] UnityEngine.Texture2D	tex_;												/** テクスチャ */

		/// <summary>
		/// 初期化.
		/// </summary>
		void Awake()
		{
			CreatePlane(gameObject, true);
			CreatePlane(gameObject, false);
		}

		/// <summary>
		/// シェーダー.
		/// </summary>
		UnityEngine.Shader shader
		{
			get
			{
				// The shader is looked up by name only when none was assigned in the inspector.
				if ( null == shader_ )
				{
					shader_ = UnityEngine.Shader.Find( "Unlit/Transparent Colored" );
				}

				return	shader_;
			}
		}
		/// <summary>
		/// テクスチャ.
		/// </summary>
		UnityEngine.Texture2D tex
		{
			get
			{
				// The texture is built once and reused by both planes: a 2x2 white image with
				// point filtering, so the widget's black tint gives a solid colour.
				if ( null == tex_ )
				{
					UnityEngine.Texture2D t = null;
						
					UnityEngine.TextureFormat	format		= UnityEngine.TextureFormat.ARGB32;
					UnityEngine.Color32			colorWhite	= UnityEngine.Color.white;
					UnityEngine.Color32[]		color =
					{
						colorWhite, colorWhite,
						colorWhite, colorWhite,
					};
					// テクスチャの用意.
					t = new UnityEngine.Texture2D(2,2, format, false );
					t.filterMode = UnityEngine.FilterMode.Point;		// ポイントフィルター.
					t.SetPixels32(color);								// 色の設定.
					t.Apply();											// 設定確定.

					tex_ = t;
				}

				return	tex_;
			}
		}

		/// <summary>
		/// プレーンの生成.
		/// </summary>
		void CreatePlane( UnityEngine.GameObject _goParent, bool _isL )
		{
			float	screenWidth		= GameConfig.SCREEN_WIDTH_MAX;
			float	screenHeight	= GameConfig.SCREEN_HEIGHT;

			screenWidth  = UnityEngine.Screen.currentResolution.width;
			screenHeight = UnityEngine.Screen.currentResolution.height;

			// The display width is converted into the configured height's units, e.g. 2400x1080
			// with a height of 720 gives scale 1.5 and width 1600.
			float screenScale	= screenHeight / GameConfig.SCREEN_HEIGHT;
			float screenWidthMax = screenWidth / screenScale;

			// When the content width fills the converted width, no plane is created and the side
			// fields keep their serialized values.
			if ( GameConfig.SCREEN_WIDTH_MAX >= screenWidthMax )
			{
				return;
			}

			// プレーンの生成.
			UnityEngine.GameObject go = new UnityEngine.GameObject( _isL ? "UISidePlane(L)" : "UISidePlane(R)" );
			go.layer = LayerName.UI;
			_goParent.transform.SafeAddChild(go);
			UITexture uiTex = go.SafeAddComponent<UITexture>();		// テクスチャを配置できるコンポーネントを割り当て.

			// 画像の割り当て.
			uiTex.mainTexture	= tex;
			uiTex.shader		= shader;
			// A high depth keeps the bar drawn above lower-depth widgets.
			uiTex.depth			= 1000;
			uiTex.color			= UnityEngine.Color.black;

			// Each bar covers half the excess width, e.g. max 1280 and width 1600 give w 160, w_
			// 1440, position ±720, spanning 640 to 800.
			float w =	(screenWidthMax - GameConfig.SCREEN_WIDTH_MAX) / 2.0f;
			float w_ = GameConfig.SCREEN_WIDTH_MAX +  w;

			float h = GameConfig.SCREEN_HEIGHT;

			// プレーンの大きさ決定.
			go.transform.SetLocalPositionX( _isL ? -(w_/2.0f) : w_/2.0f );
			go.transform.SetLocalScaleX( w );
			go.transform.SetLocalScaleY(h);

			// 割り当て.
			if ( _isL )
			{
				goTexL_		= go;
				uiTexL_		= uiTex;
			}
			else
			{
				goTexR_		= go;
				uiTexR_		= uiTex;
			}
		}
	}
}
