/*
 * Shows a skill detail window for one battle card. Awake hides the hierarchy with a near-zero
 * alpha and requests the skill and button prefabs. UpdateInit waits each frame until all three are
 * loaded, then CreateUI fills in the card's attribute, name, attack affinities, buff lines and
 * race and type icons, and restores full alpha. The static Open overloads pack the card and field
 * work objects, optional left and right button callbacks and an x/y position into a UIParam and
 * hand it to UIManager.CreateUI. The base window then runs the open, stay and close steps, and
 * UpdateStay enables whichever button fields are set on its first frame.
 */
using UnityEngine;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex
{
	/// <summary>
	/// スキル使用ウィンドウ.
	/// </summary>
	public class UIBattleUseSkillWindow : UIWindowBase
	{		
		/// <summary>
		/// UI_FILE is the window prefab handed to UIManager in Open; the other three prefabs are
		/// loaded separately in Awake and checked in UpdateInit.
		/// </summary>
		private static string UI_FILE						= "Prefab/ui/window/PH_window_skill";		//!< UIファイル
		private static string UI_SKILL_WINDOW				= "Prefab/ui/common/skill/PH_skill";
		private static string UI_BTN_COMMON_YES_FILE		= "Prefab/ui/btn/PH_btn_commonM";
		private static string UI_BTN_COMMON_NO_FILE			= "Prefab/ui/btn/PH_btn_commonM_1";
		private static string UI_BTN_L_CB_PARAM_KEY			= "cbBtnL";
		private static string UI_BTN_R_CB_PARAM_KEY			= "cbBtnR";
		/// <summary>
		/// Keys under which Open stores the card and field work objects in param_, and under which
		/// CreateUI casts them back.
		/// </summary>
		public static string DIC_KEY_CARD					= "PARAM_BATTLE_WORK";
		public static string DIC_KEY_CARD_FIELD				= "PARAM_BATTLE_WORK_FIELD";



		private UIBtnBase	btnL_ = null;
		private UIBtnBase	btnR_ = null;
		/// <summary>
		/// Number of buff label slots, "label_0" to "label_5", that CreateUI clears and fills; buff
		/// names beyond this count are not shown.
		/// </summary>
		public const int	BUFF_DISP_MAX = 6;

		public static string	UI_BTN_L_EVENT_NAME		= "CANCEL";
		public static string	UI_BTN_R_EVENT_NAME		= "DECIDE";


		//
		//	MONO FUNC
		//
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake ()
		{
			// Children are kept nearly invisible while the prefabs load; CreateUI sets the alpha
			// back to 1.0 once everything is built.
			SolviVik.FilterManager.SetAlphaChildren(this.gameObject, 0.001f );
			SolviVik.ResourceManager.Load( UI_SKILL_WINDOW );
			SolviVik.ResourceManager.Load( UI_BTN_COMMON_YES_FILE );
			SolviVik.ResourceManager.Load( UI_BTN_COMMON_NO_FILE );
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void Start ()
		{
			base.Start();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		protected override void UpdateInit ()
		{
			// Returning without calling base leaves the step at INIT, so these checks run again
			// every frame until all three resources exist; only then is the UI built, once, and
			// base.UpdateInit moves the step on.
			if( !SolviVik.ResourceManager.IsExist( UI_BTN_COMMON_YES_FILE ) )
			{
				return;
			}
			if( !SolviVik.ResourceManager.IsExist( UI_BTN_COMMON_NO_FILE ) )
			{
				return;
			}
			if( !SolviVik.ResourceManager.IsExist( UI_SKILL_WINDOW ) )
			{
				return;
			}		
			this.CreateUI();
			base.UpdateInit();
		}
	
		/// <summary>
		/// Opens this instance.
		/// </summary>
		protected override void UpdateOpen()
		{		
			base.UpdateOpen();
		}

		/// <summary>
		/// Updates the stay.
		/// </summary>
		protected override void UpdateStay()
		{
			/// ボタンフック
			if ( this.step_.IsSubStep(0))
			{
				// This block runs only on sub-step 0 and then bumps subStep, so later STAY frames
				// skip it; a null button field is passed over.
				if( null != this.btnR_ )
				{
					this.btnR_.isEnableBtn = true;
				}
				if( null != this.btnL_ )
				{
					this.btnL_.isEnableBtn = true;
				}
				
				this.step_.subStep++;
			}
		}
		
		/// <summary>
		/// Updates the close.
		/// </summary>
		protected override void UpdateClose()
		{
			base.UpdateClose();
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		/// <param name="_e">E.</param>
		private void OnClickEvent( SolviVik.EventBase _e )
		{
			// Clicks outside STAY are ignored, so a click during opening or closing cannot set the
			// CLOSE step again.
			if( !this.step_.IsStep( (int)STEP.STAY ) )
			{
				return;
			}

			this.step_.step = (int)UIBase.STEP.CLOSE;			
		}

		/// <summary>
		/// Creates the U.
		/// </summary>
		private void CreateUI()
		{
			UnityEngine.GameObject go = null;
			UnityEngine.Transform tr = null;
			UISprite sp = null;
			UILabel label = null;
			
			// Both work objects come from the dictionary that Open built under DIC_KEY_CARD and
			// DIC_KEY_CARD_FIELD.
			BattleWorkCardBase bwcb = (BattleWorkCardBase)this.param_.param_[ DIC_KEY_CARD ];
			BattleWorkFieldBase bwfb = (BattleWorkFieldBase)this.param_.param_[ DIC_KEY_CARD_FIELD ];
			GameObject cardSkillWindow = GameObject.Instantiate( SolviVik.ResourceManager.GetResData( UI_SKILL_WINDOW ).res ) as GameObject;
			if( null != cardSkillWindow )
			{
				// The instantiated skill prefab is parented under the "L_PH_skill" anchor and
				// given the card through UICommonCardSkill.SetCard.
				this.transform.SafeFindChildren( "L_PH_skill" ).transform.SafeAddChild( cardSkillWindow );
				{//カード詳細
					UICommonCardSkill comp = cardSkillWindow.transform.GetComponent< UICommonCardSkill >();
					comp.SetCard( bwcb, bwfb, false );
				}
				{//属性アイコン
					tr = transform.SafeFindChildren( "icon" );
					sp = tr.GetComponent< UISprite >();
					sp.spriteName = AttrType.ID_TO_ICONPH( (AttrType.ID)bwcb.attr );
				}
				{//属性背景アイコン
					tr = transform.SafeFindChildren( "bg" );
					sp = tr.GetComponent< UISprite >();
					sp.color = CardDataManager.GetAttrColor( (AttrType.ID)bwcb.attr );
				}
				{//名前
					tr = transform.SafeFindChildren( "label_name" );
					label = tr.GetComponent< UILabel >();
					label.text = bwcb.cardWork.GetItemName(); 
				}
				{//属性相性
					// atk_aff is indexed by attribute ID; the loop starts at index 1 and shows at
					// most two entries that differ from 1.0. sgn is 1 when the value is above 1.0
					// and 0 when below, and picks both the icon slot and the arrow. Example: if
					// attribute 2 is 1.5 and attribute 4 is 0.5, attribute 2's icon goes to
					// element_atk_aff_1 with yajirushi_up and attribute 4's to element_atk_aff_0
					// with yajirushi_down.
					float[] atk_aff = CardDataManager.GetAttrAffinityAtk( (AttrType.ID)bwcb.attr );
					// All four affinity widgets are hidden first, so only the slots the loop below
					// fills are shown.
					tr = transform.SafeFindChildren( "element_atk_aff_0" );
					tr.gameObject.SetActive( false );
					tr = transform.SafeFindChildren( "element_atk_aff_1" );
					tr.gameObject.SetActive( false );
					tr = transform.SafeFindChildren( "element_atk_aff_updown_0" );
					tr.gameObject.SetActive( false );
					tr = transform.SafeFindChildren( "element_atk_aff_updown_1" );
					tr.gameObject.SetActive( false );
					int disp = 0;
					for( int i = 1, sgn = 0; disp < 2 && i < (int)AttrType.ID.ATTR_MAX; i++ )
					{
						if( 1.0f != atk_aff[i] )
						{//等倍では無いとき
							sgn = ( atk_aff[i] > 1.0f ) ? 1 : 0;

							tr = transform.SafeFindChildren( "element_atk_aff_" + sgn );
							tr.gameObject.SetActive( true );
							sp = tr.GetComponent< UISprite >();
							sp.spriteName = AttrType.ID_TO_ICONPH( (AttrType.ID)i );
							tr = transform.SafeFindChildren( "element_atk_aff_updown_" + sgn );
							tr.gameObject.SetActive( true );
							sp = tr.GetComponent< UISprite >();
							sp.spriteName = ( atk_aff[i] > 1.0f ) ? "yajirushi_up" : "yajirushi_down";
						}
					}
				}
				{
					// Every slot is emptied first, so labels with no buff show nothing.
					List< UILabel > listLabel = new List< UILabel >();
					for( int i = 0; i < BUFF_DISP_MAX; i++ )
					{
						tr = transform.SafeFindChildren( "label_" + i );
						label = tr.GetComponent< UILabel >();
						label.text = string.Empty;
						listLabel.Add( label );
					}

					{
						int pnt = 0;
						string key = string.Empty;
						// pnt counts filled labels apart from i because empty buff names are
						// skipped; the loop ends when names or slots run out. Example: names "",
						// "A", "B" put A's text in label_0 and B's in label_1.
						for( int i = 0; i < bwcb.buffMng.listBuffName.Count && pnt < listLabel.Count; i++ )
						{
							if( bwcb.buffMng.listBuffName[i] == string.Empty )
							{//攻撃の場合は補足を書かない
								continue;
							}
							// The buff name is turned into a message key, then looked up in the
							// card-skill message table.
							key = CardSkillBuff.NAME_TO_TEXT( bwcb.buffMng.listBuffName[i] );
							listLabel[pnt].text	= SolviVik.MsgManager.GetText( key , MsgType.ID.MSG_TYPE_CARD_SKILL );
							pnt++;
						}
					}
				}

				GameObject iconParent = null;
				// The race and type icons are built only when their anchor exists; each is a new
				// GameObject on the UI layer whose component is initialised from the card's
				// parameters.
				iconParent = transform.SafeFindChildren( "L_PH_icon_race" ).SafeGetGameObject();
				if( null != iconParent )
				{
					GameObject icon = new GameObject();
					icon.layer = LayerName.UI;
					iconParent.transform.SafeAddChild( icon );
					icon.SafeAddComponent<UICommonCardRace>().Init( bwcb.cardWork.GetCardParam().race1 );
				}

				iconParent = transform.SafeFindChildren( "L_PH_icon_type" ).SafeGetGameObject();
				if( null != iconParent )
				{
					GameObject icon = new GameObject();
					icon.layer = LayerName.UI;
					iconParent.transform.SafeAddChild( icon );
					icon.SafeAddComponent<UICommonCardStatusType>().Init( bwcb.cardWork.GetCardParam().statusType );
				}
			}

			// The position comes from the "x" and "y" entries that Open stores, and it is applied
			// even when the skill prefab did not instantiate.
			this.transform.SetLocalPositionX( SolviVik.ImpOperator.Cast( this.param["x"] ) );
			this.transform.SetLocalPositionY( SolviVik.ImpOperator.Cast( this.param["y"] ) );
		
			SolviVik.FilterManager.SetAlphaChildren(this.gameObject, 1.0f );
		}
		
		/// <summary>
		/// Open this instance.
		/// </summary>
		/// <returns>The open.</returns>
		public static int Open()
		{
			// The shorter overloads forward to the six-argument Open, with position 0,0 and null
			// for any callback or work object not given.
			return Open( 0.0f , 0.0f , null, null, null, null );
		}		
		public static int Open( SolviVik.EventBase.EventCB _cbBtnL , SolviVik.EventBase.EventCB _cbBtnR , BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb )
		{
			return Open( 0.0f , 0.0f , _cbBtnL, _cbBtnR, _bwcb, _bwfb );
		}
		public static int Open( float _x, float _y )
		{
			return Open( _x , _y , null, null, null, null );
		}
		public static int Open( float _x , float _y,  SolviVik.EventBase.EventCB _cbBtnL , SolviVik.EventBase.EventCB _cbBtnR , BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb )
		{
			UIParam p = new UIParam();
			
			Dictionary< string, object > param = new Dictionary<string,object>()
			{
				{ DIC_KEY_CARD, _bwcb },
				{ DIC_KEY_CARD_FIELD, _bwfb },
			};
			
			// Button callbacks are registered only when non-null, under "cbBtnL" with event
			// "CANCEL" and "cbBtnR" with event "DECIDE".
			p.Init( UIName.ID.BATTLE_USE_SKILL_WINDOW , UI_FILE , typeof( UIBattleUseSkillWindow ) , "panel20_UI" , param );
			if( null != _cbBtnL )
			{
				p.AddEventCB( UI_BTN_L_CB_PARAM_KEY , UI_BTN_L_EVENT_NAME , _cbBtnL );
			}
			if( null != _cbBtnR )
			{
				p.AddEventCB( UI_BTN_R_CB_PARAM_KEY , UI_BTN_R_EVENT_NAME , _cbBtnR );
			}
			p.param_[ "x" ] = _x;
			p.param_[ "y" ] = _y;
			p.isMulti_		= false;
			
			// The return value is whatever UIManager.CreateUI returns for this parameter set.
			return UIManager.CreateUI(p);
		}
	}
}
