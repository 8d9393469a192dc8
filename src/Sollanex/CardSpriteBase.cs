/*
 * Base for NGUI card and item images loaded through ResourceList components in a step machine. The
 * Set, SetCardWork and SetItemData methods store the id, category and break count, look up card or
 * item parameters, and pick the next step. Update then loads the frame and sprite prefabs (root),
 * then the atlas and break-count prefab (card), and then waits in STAY. The depth, scale, filter
 * and animation setters only store values and raise dirty flags. LateUpdate applies those values
 * once the root and sprite exist, so the setters can be called before loading ends. Subclasses
 * supply the frame file, the atlas path and the size.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------
/// <summary>
/// カードスプライト基底
/// NGUI + ResourceManager
/// </summary>
//----------------------------------------------
namespace Sollanex
{
	public abstract class CardSpriteBase : SolviVik.MonoBehaviourPjBase
	{
		//リソース
		protected static readonly string CARD_SPRITE_FILE = "Prefab/card/CardSprite.prefab";
		protected static readonly string BREAK_CNT_FILE_BASE = "Prefab/card/PH_cardframe_plus";
		protected static readonly string CARD_ATLAS_PATH = "Atlas/Card/";
		protected static readonly string ITEM_ATLAS_PATH = "Atlas/Item/";
		//アニメーションファイル名
		public static readonly string ANIM_NAME_STATE_CARD_NORMAL = "PH_battle_player_card_normal";
		public static readonly string ANIM_NAME_STATE_CARD_SHINE = "card_effect_shine_01";

		/// <summary>
		/// STEP
		/// </summary>
		protected enum STEP
		{
			/// <summary>
			/// NOP is step 0. step_ starts there, and nothing loads until Start or a setter changes
			/// the step.
			/// </summary>
			NOP,
			LOAD_ROOT,
			LOAD_CARD,
			STAY,
		};

		/// <summary>
		/// フレームサイズ
		/// </summary>
		public enum SIZE_TYPE
		{
			NOP = 0,
			SMALL,
			MEDIUM,
			LARGE,
		};

		//
		protected GameObject goRoot_ = null;
		protected GameObject goImage_ = null;
		/// <summary>
		/// Break-count frame instance, created only when breakCnt_ is above 0.
		/// </summary>
		protected GameObject goBreakeCnt_ = null;
		protected UIWidget uiWidget_ = null;
		protected UISpritePj uiSpImage_ = null;
		protected ItemCategoryType.ID cate_ = ItemCategoryType.ID.CATE_CARD;
		protected string id_ = null;
		protected int breakCnt_ = 0;
		/// <summary>
		/// At most one of cp_ and ip_ is non-null after Set, chosen by category.
		/// </summary>
		protected CardParamData cp_ = null;
		protected ItemParamData ip_ = null;
		protected SolviVik.Step step_ = new SolviVik.Step( 0 );
		protected Vector2 scale_ = new Vector2( 1.0f, 1.0f );
		protected float alpha_ = 1.0f;
		protected float filterRate_ = 1.0f;
		protected Color32 filterCol_ = new Color32();
		protected int depth_ = 0;
		protected bool isDepthDirty_ = false;
		protected bool isParamDirty_ = false;
		protected SolviVik.FilterManager.TYPE filterType_ = SolviVik.FilterManager.TYPE.NONE;
		protected bool isFilterTypeDirty_ = false;
		protected bool isFilterParamDirty_ = false;
		protected string animName_ = null;
		protected bool isAnimDirty_ = false;
		
		/// <summary>
		/// These ResourceList components are added once and reused for every later reload.
		/// </summary>
		protected SolviVik.ResourceList resListRoot_ = null;
		protected SolviVik.ResourceList resListCard_ = null;
		
		//フレームファイル
		protected abstract string FRAME_FILE { get; }
		
		//ATLASファイル
		protected abstract string ATLAS_FILE { get; }
		
		//フレームサイズ
		public abstract int WIDTH { get; }
		public abstract int HEIGHT { get; }

		/// <summary>
		/// ID変数の変更
		/// </summary>
		public void Set( string _id ) { Set( _id, ItemCategoryType.ID.CATE_CARD, 0 ); }
		public void Set( string _id, int _breakCnt ) { Set( _id, ItemCategoryType.ID.CATE_CARD, _breakCnt ); }
		public void Set( string _id, ItemCategoryType.ID _cate ) { Set( _id, _cate, 0 ); }
		/// <summary>
		/// A null or empty id clears cp_ and ip_ and skips the lookup.
		/// </summary>
		public void Set( string _id, ItemCategoryType.ID _cate, int _breakCnt )
		{
			// The previous sprite is cleared before the new id is stored.
			DestroyCard();

			cate_ = _cate;
			id_ = _id;
			breakCnt_ = _breakCnt;

			// A non-card category is looked up as an item.
			if( !string.IsNullOrEmpty( id_ ) )
			{
				if( cate_.Equals( ItemCategoryType.ID.CATE_CARD ) == true )
				{
					cp_ = CardDataManager.GetCardParam( id_ );
					ip_ = null;
				}
				else
				{
					cp_ = null;
					ip_ = ItemDataManager.GetItemParam( id_ );
				}
			}
			else
			{
				cp_ = null;
				ip_ = null;
			}

			// If the step is already past LOAD_ROOT (LOAD_CARD or STAY), the frame exists and only
			// the card assets reload. Otherwise, including NOP before Start, loading begins at the
			// root.
			step_.step = ( (int)STEP.LOAD_ROOT < step_.step ) ? (int)STEP.LOAD_CARD : (int)STEP.LOAD_ROOT;
		}

		public void SetCardWork( CardWork_Base _cwb )
		{
			if( _cwb == null )
			{
				// A null work clears the image through the empty-id path.
				Set( null );
			}
			else if( _cwb.cate.Equals( ItemCategoryType.ID.CATE_CARD ) == true )
			{
				// Only the card category is cast to CardWork for its break count. Other categories
				// get a break count of 0.
				CardWork cwk = _cwb as CardWork;
				Set( cwk.id, cwk.GetBreakCnt() );
			}
			else
			{
				Set( _cwb.id, _cwb.cate );
			}
		}
		public void SetItemData( ItemData _item ) { SetItemData( _item, 0 ); }
		public void SetItemData( ItemData _item, int _breakCnt )
		{
			if( _item == null )
			{
				Set( null );
			}
			else
			{
				Set( _item.idName, _item.cate, _breakCnt );
			}
		}

		/// <summary>
		/// 深度変数の変更
		/// </summary>
		public void SetDepth( int _depth )
		{
			// An unchanged depth does not raise the flag, which avoids a redundant NGUI depth
			// pass.
			if( depth_ == _depth ) { return; }
			depth_ = _depth;
			isDepthDirty_ = true;
		}

		/// <summary>
		/// スケール変数の変更
		/// </summary>
		public void SetScale( float _x, float _y )
		{
			scale_.x = _x;
			scale_.y = _y;
			// Scale always raises the flag, even when the values are unchanged.
			isParamDirty_ = true;
		}

		/// <summary>
		/// フィルター変数の変更
		/// </summary>
		public void SetFilter( SolviVik.FilterManager.TYPE _type ) { SetFilter_( _type ); }
		public void SetFilter( SolviVik.FilterManager.TYPE _type, float _rate )
		{
			SetFilter_( _type );
			SetFilterRate_( _rate );
		}
		public void SetFilter( SolviVik.FilterManager.TYPE _type, Color _col ) { SetFilter( _type, (Color32)_col ); }
		public void SetFilter( SolviVik.FilterManager.TYPE _type, Color32 _col )
		{
			SetFilter_( _type );
			SetFilterColor_( _col );
		}
		public void SetFilter( SolviVik.FilterManager.TYPE _type, float _rate, Color _col ) { SetFilter( _type, _rate, (Color32)_col ); }
		public void SetFilter( SolviVik.FilterManager.TYPE _type, float _rate, Color32 _col )
		{
			SetFilter_( _type );
			SetFilterRate_( _rate );
			SetFilterColor_( _col );
		}
		public void SetFilterRate( float _rate ) { SetFilterRate_( _rate ); }
		public void SetFilterColor( Color _col ) { SetFilterColor( (Color32)_col ); }
		public void SetFilterColor( Color32 _col ) { SetFilterColor_( _col ); }
		protected void SetFilter_( SolviVik.FilterManager.TYPE _type )
		{
			if( filterType_.Equals( _type ) == true ) { return; }
			filterType_     = _type;
			isFilterTypeDirty_ = true;
		}
		protected void SetFilterRate_( float _rate )
		{
			// An epsilon comparison keeps tiny float differences from raising the flag.
			if( PjFloatExtension.IsSameEpsilon( filterRate_, _rate ) ) { return; }
			filterRate_     = _rate;
			isFilterParamDirty_ = true;
		}
		protected void SetFilterColor_( Color32 _col )
		{
			// Color32 is compared one channel at a time. Only a real change raises the flag.
			if( filterCol_.r == _col.r && filterCol_.g == _col.g && filterCol_.b == _col.b && filterCol_.a == _col.a ) { return; }
			filterCol_      = _col;
			isFilterParamDirty_ = true;
		}

		/// <summary>
		/// アニメーション変数の変更
		/// </summary>
		public void SetAnim( string _animName ) { SetAnim_( _animName ); }
		protected void SetAnim_( string _animName )
		{
			animName_   = _animName;
			// The flag is raised even for the same name, so LateUpdate applies the animation
			// again.
			isAnimDirty_= true;
		}

		/// <summary>
		/// エフェクトの設定
		/// </summary>
		public void EffectDarken( bool _isEnable )
		{
			if( _isEnable == true )
			{
				// With type NONE, UpdateFilter multiplies the children by filterCol_, so gray
				// darkens the card.
				SetFilter( SolviVik.FilterManager.TYPE.NONE, 1.0f, Color.gray );
				SetAnim( null );
			}
			else
			{
				EffectReset();
			}
		}
		public void EffectGrayscale( bool _isEnable ) //グレースケール
		{
			if( _isEnable == true )
			{
				// With GRAYSCALE, UpdateFilter applies no colour. Only the shader swap takes
				// effect.
				SetFilter( SolviVik.FilterManager.TYPE.GRAYSCALE , 1.0f, Color.white );
				SetAnim( null );
			}
			else
			{
				EffectReset();
			}
		}
		public void EffectSelected( bool _isEnable ) //選択状態
		{
			if( _isEnable == true )
			{
				// With ADD_COLOR_NO_ALPHA, UpdateFilter adds the white colour. The shine animation
				// plays along with it.
				SetFilter( SolviVik.FilterManager.TYPE.ADD_COLOR_NO_ALPHA, 1.0f, Color.white );
				SetAnim( ANIM_NAME_STATE_CARD_SHINE );
			}
			else
			{
				EffectReset();
			}
		}
		public void EffectReset()
		{
			SetFilter( SolviVik.FilterManager.TYPE.NONE, 1.0f, Color.white );
			SetAnim( null );
		}

		private void Start()
		{
			// Start forces LOAD_ROOT. A Set made right after Create, before Start, still ends in a
			// full load.
			step_.step = (int)STEP.LOAD_ROOT;
		}

		/// <summary>
		/// Update
		/// </summary>
		protected override void Update()
		{
			// The checks are not else-if, so a step set by an earlier branch is tested again in
			// the same call.
			if( step_.IsStep( (int)STEP.LOAD_ROOT ) == true )
			{ 
				UpdateLoadRoot();
			}
			if( step_.IsStep( (int)STEP.LOAD_CARD ) == true )
			{ 
				UpdateLoadCard();
			}
			if( step_.IsStep( (int)STEP.STAY ) == true )
			{
				UpdateStay();
			}
		}
		private void UpdateLoadRoot()
		{
			// Sub-step 0 starts the load once. Sub-step 1 polls isComplete on later frames.
			if( step_.IsSubStep( 0 ) == true ) //1回だけ
			{
				if (null == resListRoot_)
				{
					resListRoot_ = gameObject.AddComponent<SolviVik.ResourceList>();
				}
				resListRoot_.CreateList( GetResListRoot() );
				resListRoot_.Load();
				step_.subStep ++;
			}
			if( step_.IsSubStep( 1 ) == true && resListRoot_.isComplete == true )
			{
				// The root is built only after its resources finish loading, and then the card
				// load begins.
				CreateRoot();
				step_.step = (int)STEP.LOAD_CARD;
			}
		}
		private void UpdateLoadCard()
		{
			if( step_.IsSubStep( 0 ) == true ) //1回だけ
			{ 
				if (null == resListCard_)
				{
					resListCard_ = gameObject.AddComponent<SolviVik.ResourceList>();
				}
				resListCard_.CreateList( GetResListCard() );
				resListCard_.Load();
				step_.subStep ++;
			}
			if( step_.IsSubStep( 1 ) == true && resListCard_.isComplete == true)
			{
				CreateCard();
				// Dirty values set before loading stayed pending while goRoot_ or uiSpImage_ was
				// null. Calling LateUpdate here applies them in the same frame the card appears.
				LateUpdate(); //1周飛ばさない為に強制
				step_.step = (int)STEP.STAY;
			}
		}

		/// <summary>
		/// 待機中の更新
		/// </summary>
		protected virtual void UpdateStay(){}
		private void LateUpdate()
		{
			//Depthが変わったとき
			if( isDepthDirty == true )
			{
				UpdateDepth();
			}

			//ParamDataが変わったとき
			if( isParamDirty == true )
			{
				UpdateParam();
			}

			//フィルタが変わったとき
			if( isFilterDirty == true )
			{
				UpdateFilter();
			}

			//アニメーションが変わったとき
			if( isAnimDirty == true )
			{
				UpdateAnim();
			}
		}
		protected void UpdateDepth()
		{
			// The flag stays set until the root and sprite exist, so the depth is applied later
			// rather than lost.
			if( null == goRoot_ ) { return; }
			if( null == uiSpImage_ ) { return; }
			SolviVik.GameObjectUtil.AdjustNGUIDepth( goRoot_, depth_ );
			isDepthDirty_ = false;
		}
		protected bool isDepthDirty { get { return isDepthDirty_; } }
		protected void UpdateParam()
		{
			if( null == goRoot_ ) { return; }
			// A missing L_image child leaves uiWidget_ null, and scale and alpha then stay
			// pending.
			if( null == uiWidget_ ) { return; }
			uiWidget_.transform.SetLocalScaleX( scale_.x );
			uiWidget_.transform.SetLocalScaleY( scale_.y );
			uiWidget_.alpha = alpha_;
			isParamDirty_ = false;
		}
		protected bool isParamDirty { get { return isParamDirty_; } }
		protected virtual void UpdateFilter()
		{
			if( null == goRoot_ ) { return; }
			if( null == uiSpImage_ ) { return; }
			if( isFilterTypeDirty_ == true )
			{
				// The shader is swapped only when the type changed. A colour-only change skips
				// straight to the colour pass below.
				SolviVik.FilterManager.SetShaderChildren( goRoot_, filterType_, filterRate_ );
			}
			// NONE and TRANSPARENT_COLORED multiply by the colour, and ADD_COLOR_NO_ALPHA adds it.
			// Other types such as GRAYSCALE get no colour call.
			switch( filterType_ )
			{
			case SolviVik.FilterManager.TYPE.NONE:
			case SolviVik.FilterManager.TYPE.TRANSPARENT_COLORED:
				SolviVik.FilterManager.SetMultColorChildren( goRoot_, filterCol_ );
				break;
			case SolviVik.FilterManager.TYPE.ADD_COLOR_NO_ALPHA:
				SolviVik.FilterManager.SetAddColorChildren( goRoot_, filterCol_ );
				break;
			default:
				break;
			}
			isFilterTypeDirty_ = false;
			isFilterParamDirty_ = false;
		}
		protected bool isFilterDirty { get { return ( isFilterTypeDirty_ || isFilterParamDirty_ ); } }
		protected virtual void UpdateAnim()
		{
			if( null == goRoot_ ) { return; }
			if( null == uiSpImage_ ) { return; }
			// A null or empty name stops the child animators instead of playing one.
			if( string.IsNullOrEmpty( animName_ ) == false )
			{
				SolviVik.AnimUtil.PlayAnimatorChildren( goRoot_, animName_ );
			}
			else
			{
				SolviVik.AnimUtil.StopAnimatorChildren( goRoot_ );
			}
			isAnimDirty_ = false;
		}
		protected bool isAnimDirty { get { return isAnimDirty_; } }


		public bool isCreated
		{
			get
			{
				// An inactive object never runs Update, so it reports true rather than leaving
				// callers waiting.
				if( gameObject.activeSelf == false ) { return true;}

				if( step_.IsStep( (int)STEP.STAY ) == true )
				{
					return true;
				} 
				return false;
			}
		}
		public bool isNull
		{
			get
			{
				// Card parameters are checked first, then item parameters. With neither set, the
				// result is true.
				if( cp_ != null )
				{
					return cp_.IsNull();
				}
				else if( ip_ != null )
				{
					return ip_.IsNull();
				}
				return true;
			}
		}
		protected void CreateRoot()
		{
			if( goRoot_ != null )
			{
				DestroyRoot();
			}

			// Each later lookup depends on the one before. One missing link leaves every later
			// value null, and those nulls are stored as they are.
			GameObject goRoot = SolviVik.GameObjectUtil.SafeInstantiate( resListRoot_.GetRes<Object>(FRAME_FILE) );
			GameObject goImageRoot = ( null != goRoot ) ? goRoot.transform.SafeFindChildren( "L_image" ).SafeGetGameObject() : null;
			GameObject goImage = ( null != goImageRoot ) ? SolviVik.GameObjectUtil.SafeInstantiate( resListRoot_.GetRes<Object>(CARD_SPRITE_FILE) ) : null;
			UISpritePj uiSpImage = ( null != goImage ) ? goImage.transform.SafeGetComponentInChildren<UISpritePj>() : null;
			UIWidget uiWidget = null;
			if( null != goRoot )
			{
				gameObject.transform.SafeAddChild( goRoot );
				if( null != goImageRoot )
				{
					goImageRoot.transform.SafeAddChild( goImage );
					// The widget is added only when the L_image child exists. It is sized to the
					// subclass WIDTH and HEIGHT.
					uiWidget = goRoot.AddComponent<UIWidget>();
					uiWidget.SetDimensions( WIDTH, HEIGHT );
					if( null != uiSpImage )
					{
						uiSpImage.SetDimensions( WIDTH, HEIGHT );
					}
				}
			}
			goRoot_ = goRoot;
			goImage_ = goImage;
			uiWidget_ = uiWidget;
			uiSpImage_ = uiSpImage;
		}
		protected void DestroyRoot()
		{
			if( null == goRoot_ ) { return; }
			DestroyCard();
			uiWidget_ = null;
			uiSpImage_ = null;
			SolviVik.GameObjectUtil.SafeDestroy( goImage_ );
			SolviVik.GameObjectUtil.SafeDestroy( goRoot_ );
		}
		protected virtual void CreateCard()
		{
			if( goImage_ != null )
			{
				DestroyCard();
			}
			// The break-count slot is the frame child named L_PH_cardframe_plus.
			GameObject goBreakeCntRoot = goRoot_.transform.SafeFindChildren( "L_PH_cardframe_plus" ).SafeGetGameObject();
			if( string.IsNullOrEmpty( id_ ) == false ) //CATE_NONEは無効
			{
				GameObject go = resListCard_.GetRes<GameObject>(ATLAS_FILE);
				UIAtlas uiAtlas = go.GetComponent<UIAtlas>();
				uiSpImage_.atlas = uiAtlas;
				// The sprite takes its original size from the atlas. The widget then copies that
				// size, so the root matches the image rather than WIDTH and HEIGHT.
				SolviVik.UISpriteUtil.ChangeAtlasSprite( uiSpImage_, SPRITE_NAME, SolviVik.UISpriteUtil.CHG_ATLAS_SPRITE_MODE.CHG_ORIGINAL_SIZE );
				uiWidget_.height = uiSpImage_.height;
				uiWidget_.width = uiSpImage_.width;
			}
			if( 0 < breakCnt_ )
			{
				goBreakeCnt_ = SolviVik.GameObjectUtil.SafeInstantiate( resListCard_.GetRes<Object>(BREAK_CNT_FILE) );
				goBreakeCntRoot.transform.SafeAddChild( goBreakeCnt_ );
			}
		}
		protected virtual void DestroyCard()
		{
			if( null == uiSpImage_ ) { return; }
			// It returns early when the sprite has no name yet, which leaves goBreakeCnt_
			// untouched.
			if( string.IsNullOrEmpty( uiSpImage_.spriteName ) == true ) { return; }
			uiSpImage_.spriteName = null;
			uiSpImage_.atlas = null;
			SolviVik.GameObjectUtil.SafeDestroy( goBreakeCnt_ );
		}
		protected string[] GetResListRoot()
		{
			List<string> list = new List<string>();
			list.Add( FRAME_FILE );
			list.Add( CARD_SPRITE_FILE );
			return list.ToArray();
		}
		/// <summary>
		/// An empty id leaves out the atlas, and a zero break count leaves out the plus frame. The
		/// list can be empty.
		/// </summary>
		protected virtual string[] GetResListCard()
		{
			List<string> list = new List<string>();
			if( string.IsNullOrEmpty( id_ ) == false ) //CATE_NONEは無効
			{
			list.Add( ATLAS_FILE );
			}
			if( 0 < breakCnt_ )
			{
				list.Add( BREAK_CNT_FILE );
			}
			return list.ToArray();
		}
		/// <summary>
		/// Example: breakCnt_ 3 gives "Prefab/card/PH_cardframe_plus03.prefab". A count of 0 or
		/// below formats as 01.
		/// </summary>
		protected string BREAK_CNT_FILE { get { return BREAK_CNT_FILE_BASE + string.Format("{0:D2}", (( 0<breakCnt_ )? breakCnt_ :1 )) + ".prefab"; } }

		/// <summary>
		/// スプライトネーム
		/// </summary>
		protected string SPRITE_NAME
		{
			get
			{
				string sprite = string.Empty;
				if( (cp_ != null) ) { sprite = cp_.cardImgName; }
				else if( (ip_ != null) ) { sprite = ip_.itemImgName; }
				return sprite; 
			}
		}

		/// <summary>
		/// ゲームオブジェクトルート
		/// </summary>
		public GameObject goRoot
		{
			get { return goRoot_; }
		}
		/// <summary>
		/// uiWidget
		/// </summary>
		public UIWidget uiWidget
		{
			get { return uiWidget_; }
		}
		/// <summary>
		/// uiSpImage
		/// </summary>
		public UISpritePj uiSpImage
		{
			get { return uiSpImage_; }
		}
		
		
		/// <summary>
		/// カードの描画。長方形版。
		/// </summary>
		public static CardSpriteBase PutCard(CardWork_Base _work, SIZE_TYPE _size, Transform _parentTransform)
		{
			CardSpriteBase res = null;
			
			// Only SMALL gives the small CardSprite. NOP, MEDIUM and LARGE all give CardSpriteM.
			if (_size.Equals(SIZE_TYPE.SMALL))
			{
				res = NGUITools.AddChild<CardSprite>( _parentTransform.gameObject );
			}
			else
			{
				res = NGUITools.AddChild<CardSpriteM>( _parentTransform.gameObject );
			}
			
			res.CreateBundle(_work, _size);
			return res;
		}
		
		/// <summary>
		/// アイテムの描画。長方形版。
		/// </summary>
		public static CardSpriteBase PutCard(ItemData _item, SIZE_TYPE _size, Transform _parentTransform)
		{
			CardSpriteBase res = null;
			
			if (_size.Equals(SIZE_TYPE.SMALL))
			{
				res = NGUITools.AddChild<CardSprite>( _parentTransform.gameObject );
			}
			else
			{
				res = NGUITools.AddChild<CardSpriteM>( _parentTransform.gameObject );
			}
			
			res.CreateBundle(_item, _size);
			return res;
		}
		
		/// <summary>
		/// 作成
		/// </summary>
		public void CreateBundle(ItemData _itemData)
		{
			SetItemData(_itemData);
		}
		
		/// <summary>
		/// _size is ignored here. The subclass picked in PutCard already fixed the size.
		/// </summary>
		public void CreateBundle(ItemData _itemData, SIZE_TYPE _size)
		{
			SetItemData(_itemData);
		}
		
		public void CreateBundle(CardWork_Base _cwBase)
		{
			SetCardWork(_cwBase);
		}
		
		public void CreateBundle(CardWork_Base _cwBase, SIZE_TYPE _size)
		{
			SetCardWork(_cwBase);
		}
		
		/// <summary>
		/// 暗くする
		/// </summary>
		public void EffectDarken()
		{
			// This overload uses TRANSPARENT_COLORED with a gray multiply colour, unlike
			// EffectDarken(true), which uses type NONE.
			EffectNormalize();
			SetFilterColor(Color.gray);
		}
		
		/// <summary>
		/// グレイ表示にする
		/// </summary>
		public void EffectGrayscal()
		{
			// The normal animation is set along with the grayscale filter.
			SetAnim (CardSpriteBase.ANIM_NAME_STATE_CARD_NORMAL);
			SetFilter (SolviVik.FilterManager.TYPE.GRAYSCALE);
		}
		
		public void EffectAddColor()
		{
			SetFilter (SolviVik.FilterManager.TYPE.ADD_COLOR_NO_ALPHA);
		}
		
		
		/// <summary>
		/// フィルターを元に戻す
		/// </summary>
		public void EffectNormalize()
		{
			// The white multiply colour and the cleared animation restore the plain image.
			SetFilter (SolviVik.FilterManager.TYPE.TRANSPARENT_COLORED);
			SetFilterColor (Color.white);
			SetAnim (null);
		}
		
		public static string CARD_GRAPHIC_PATH { get { return CARD_ATLAS_PATH; } }
		
		public static string ANIM_STATE_CARD_NORMAL { get { return ANIM_NAME_STATE_CARD_NORMAL; } }

		public GameObject cardImage { get { return goImage_; } }
		
		public UISpritePj image2dSprite { get { return uiSpImage_; } }
		
		public bool IsNull()	{ return isNull; }
	}
}
