/*
 * Displays the player rank-up window. Open stores the rank, position and an optional callback in a
 * UIParam and fixes its depth range. On the INIT step CreateUI reads these back, finds the two
 * labels, positions the window, builds a rank line plus a list of raised limits, and writes both
 * to the labels. On its first STAY frame the window plays the rank-up sound and hooks the fade
 * click, which sets CLOSE and then calls the stored callback. The strRank and strText setters mark
 * the window dirty, so the open, stay and close steps rewrite the labels on their next frame.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// ランクアップウィンドウ.
	/// </summary>
	public class UIRankUpWindow : UIWindowBase
	{
		/// <summary>
		/// CreateUI reads this from the "mode" key, which Open_ never writes, so btnMode_ stays
		/// NONE unless a caller adds that key.
		/// </summary>
		public enum BTN_MODE
		{
			NONE
		}

		private static readonly string UI_RANK_UP_WINDOW_FILE	= "Prefab/ui/window/PH_rankup_root.prefab";	//!< UIファイル
		public static readonly string  UI_X_PARAM_KEY			= "x";					//!< X座標開始時演出パラメータのキー
		public static readonly string  UI_Y_PARAM_KEY			= "y";					//!< Y座標開始時演出パラメータのキー
		public static readonly string  UI_BTN_MODE_PARAM_KEY	= "mode";				//!< ボタンモードパラメータのキー
		public static readonly string  UI_RANK_PARAM_KEY		= "rank";				//!< ランクパラメータのキー
		public static readonly string  UI_BTN_CB_PARAM_KEY		= "cbBtn";				//!< ボタンコールバックのキー

		private BTN_MODE				btnMode_ = BTN_MODE.NONE;	//!< ボタンモード
		private UILabel					labelRank_;					//!< ランクラベル
		private UILabel					labelText_;					//!< テキストラベル					
		private SolviVik.EventBase.EventCB funcCB_;					//!< ボタンコールバック
		/// <summary>
		/// These hold the text that UpdateWindow copies into labelRank_ and labelText_.
		/// </summary>
		private string					strRank_ = string.Empty;	//!< 前回表示ランク文字列
		private string					strText_ = string.Empty;	//!< 前回表示テキスト文字列
		private int						rank_ = 1;					//!< ランク
		private Vector2					pos_ = new Vector2( 0,0 );	//!< 座標
		private bool			 		isDirty_;					//!< ウィンドウ再編集が必要？

		/// <summary>
		/// 再構築が必要か.
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public bool isDirty
		{
			get { return this.isDirty_; }
		}

		/// <summary>
		/// Sets the name of the rank.
		/// </summary>
		/// <value>The name of the rank.</value>
		public string strRank
		{
			// Write-only; assigning the text also sets the dirty flag so the next open, stay or
			// close frame pushes it to the label.
			set { this.strRank_ = value; this.isDirty_ = true; }
		}

		/// <summary>
		/// Sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string strText
		{
			set { this.strText_ = value; this.isDirty_ = true; }
		}

		/// <summary>
		/// Open the specified _rank, _x, _y and _eventCB.
		/// </summary>
		/// <returns>The open.</returns>
		/// <param name="_rank">_rank.</param>
		/// <param name="_x">_x.</param>
		/// <param name="_y">_y.</param>
		/// <param name="_eventCB">Event CB.</param>
		public static int Open( int _rank, float _x, float _y, SolviVik.EventBase.EventCB _eventCB )
		{
			UIParam p = new UIParam();
			p.Init( UIName.ID.RANK_UP_WINDOW , UI_RANK_UP_WINDOW_FILE , typeof( UIRankUpWindow ) , "panel20_UI" );
			p = Open_( p, _rank, _x, _y, false, 0, true, _eventCB );			
			return UIManager.CreateUI( p );
		}

		/// <summary>
		/// The callback key is written only for a non-null callback, so CreateUI's ContainsKey
		/// check then leaves funcCB_ null. The depth range is fixed at -20 to 80 and is not taken
		/// from the arguments.
		/// </summary>
		protected static UIParam Open_( UIParam _uiP, int _rank, float _x , float _y , bool _isMulti , int _depthFirst , bool _isUseFade , SolviVik.EventBase.EventCB _eventCB )
		{
			_uiP.param_[ UI_RANK_PARAM_KEY		] = _rank;
			_uiP.param_[ UI_X_PARAM_KEY			] = _x;
			_uiP.param_[ UI_Y_PARAM_KEY			] = _y;

			if( null != _eventCB )
			{
				_uiP.param_[ UI_BTN_CB_PARAM_KEY	] = _eventCB;
			}
			
			_uiP.isUseGoUI_					= true;
			_uiP.isMulti_					= _isMulti;
			_uiP.isUseFade_					= _isUseFade;
			_uiP.depthMin_					= -20;
			_uiP.depthMax_					= _uiP.depthMin_ + 100;
			_uiP.depthFirst_				= _depthFirst;
			return _uiP;		
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		protected override void UpdateInit ()
		{
			this.CreateUI();
			base.UpdateInit();
		}
		
		/// <summary>
		/// Raises the open event.
		/// </summary>
		protected override void UpdateOpen()
		{
			base.UpdateOpen();

			// Labels are refreshed after the base step logic, and only when a setter has marked
			// them dirty.
			if( isDirty )
			{
				UpdateWindow();
			}
		}
		
		/// <summary>
		/// Updates the stay.
		/// </summary>
		protected override void UpdateStay()
		{
			// Runs once when STAY begins; OnClickCB is hooked here and also checks the step
			// itself.
			if ( this.step_.IsSubStep(0) )
			{
				GameSound.PlaySE( SoundID.ID.SE_RANK_UP_FX );
				param_.onClickFadeCB_ = this.OnClickCB;
				this.step_.subStep++;
			}
			if( isDirty )
			{
				UpdateWindow();
			}
		}
		
		/// <summary>
		/// Updates the close.
		/// </summary>
		protected override void UpdateClose()
		{
			base.UpdateClose();
			if( isDirty )
			{
				UpdateWindow();
			}
		}
		
		/// <summary>
		/// Updates the window.
		/// </summary>
		private void UpdateWindow()
		{
			SetUILabel( labelRank_, strRank_ );
			SetUILabel( labelText_, strText_ );
			// Clearing the flag stops the labels being rewritten every frame.
			isDirty_ = false;
		}
		
		/// <summary>
		/// Sets the U ILabel.
		/// </summary>
		/// <param name="_label">Label.</param>
		/// <param name="_str">_str.</param>
		private void SetUILabel( UILabel _label , string _str )
		{
			// A label that was not found stays null and is skipped.
			if( null == _label )
			{
				return;
			}
			_label.text = _str;
		}

		private void CreateText()
		{
			string text;
			
			{
				text = MsgManager.GetText(  "MSG_ID_SYS_PLAYER_RANK_UP_TEXT", MsgType.ID.MSG_TYPE_SYSTEM );
				// rank_ is passed to ReplaceNum as the only number for the rank-up message.
				text = MsgManager.ReplaceNum( text, new int[] { rank_ } );
			}
			
			// The recovered-stamina line is always present; further lines are added only when
			// rank_ is above 1, by comparing each limit at rank_ - 1 with rank_. Example: a
			// stamina limit of 50 at rank 4 and 52 at rank 5 appends the stamina line with 52.
			string otherText = MsgManager.GetText(  "MSG_ID_SYS_PLAYER_RANK_UP_RECOVER_STAMINA", MsgType.ID.MSG_TYPE_SYSTEM );

			if( 1 < rank_ )
			{
				// 前のランクステータスと今のステータスで変わってるものを抽出して文章を決定する
				int staminaOld		= GameDataManager.GetRankStaminaLimit( rank_ - 1 );
				int friendOld		= GameDataManager.GetRankFriendLimit( rank_ - 1 );
				int costOld			= GameDataManager.GetRankDeckCostLimit( rank_ - 1 );
				int staminaNow		= GameDataManager.GetRankStaminaLimit( rank_ );
				int friendNow		= GameDataManager.GetRankFriendLimit( rank_ );
				int costNow			= GameDataManager.GetRankDeckCostLimit( rank_ );

				if( staminaOld != staminaNow )
				{
					string tmp = MsgManager.GetText(  "MSG_ID_SYS_PLAYER_RANK_UP_STAMINA_UP", MsgType.ID.MSG_TYPE_SYSTEM );
					tmp = MsgManager.ReplaceNum( tmp, new int[] { staminaNow } );
					otherText += "\n";
					otherText += tmp;
				}
				
				if( friendOld != friendNow )
				{
					string tmp = MsgManager.GetText(  "MSG_ID_SYS_PLAYER_RANK_UP_FRIENDS_UP", MsgType.ID.MSG_TYPE_SYSTEM );
					tmp = MsgManager.ReplaceNum( tmp, new int[] { friendNow } );
					otherText += "\n";
					otherText += tmp;
				}
				
				if( costOld != costNow )
				{
					string tmp = MsgManager.GetText(  "MSG_ID_SYS_PLAYER_RANK_UP_COST_UP", MsgType.ID.MSG_TYPE_SYSTEM );
					tmp = MsgManager.ReplaceNum( tmp, new int[] { costNow } );
					otherText += "\n";
					otherText += tmp;
				}

				// At either of the two deck-card-limit ranks, a temporary DeckWork with this rank
				// supplies numPlayerLimit, and the line is added after a blank line.
				if( DeckWork.CARD_LIMIT_RANK1 == rank_ || DeckWork.CARD_LIMIT_RANK2 == rank_ )
				{
					DeckWork deckWork = new DeckWork();
					deckWork.rank = rank_;
					
					string tmp = MsgManager.GetText(  "MSG_ID_SYS_PLAYER_RANK_UP_DECK_OPEN", MsgType.ID.MSG_TYPE_SYSTEM );
					tmp = MsgManager.ReplaceNum( tmp, new int[] { deckWork.numPlayerLimit } );
					
					otherText += "\n";
					otherText += "\n";
					otherText += tmp;
				}
			}
			
			// CreateText writes the fields directly, so the dirty flag is not set; CreateUI calls
			// UpdateWindow right after to show the text.
			strRank_ = text;
			strText_ = otherText;
		}

		/// <summary>
		/// on click ok event.
		/// </summary>
		/// <param name="_e">_e.</param>
		private void OnClickCB( SolviVik.EventBase _e )
		{
			// Events outside STAY are dropped. "BTN_UI_FADE" starts closing, and every event that
			// gets this far is then passed to the stored callback.
			if( !this.step_.IsStep( (int)STEP.STAY ) )
			{
				return;
			}
			
			switch( _e.name )
			{
			case "BTN_UI_FADE":
				{
					this.step_.step = (int)UIBase.STEP.CLOSE;
					break;
				}
			}

			if( funcCB_ != null )
			{
				funcCB_( _e );
			}
		}

		/// <summary>
		/// Creates the U.
		/// </summary>
		private void CreateUI()
		{
			// Each key is optional; a missing key keeps the field's default (rank 1, position
			// 0,0). The unboxing casts match the float and int types that Open_ stores.
			if( param.ContainsKey(UI_X_PARAM_KEY) )
			{
				pos_.x	= (float)param[ UI_X_PARAM_KEY ];
			}
			if( param.ContainsKey(UI_Y_PARAM_KEY) )			
			{
				pos_.y	= (float)param[ UI_Y_PARAM_KEY ];
			}
			if( param.ContainsKey(UI_BTN_MODE_PARAM_KEY) )			
			{
				btnMode_= (BTN_MODE)param[ UI_BTN_MODE_PARAM_KEY ];
			}
			if( param.ContainsKey(UI_RANK_PARAM_KEY) )			
			{
				rank_	= (int)param[ UI_RANK_PARAM_KEY ];
			}
			if( param.ContainsKey(UI_BTN_CB_PARAM_KEY) )			
			{
				funcCB_	= (SolviVik.EventBase.EventCB)( param[UI_BTN_CB_PARAM_KEY] );
			}
			
			labelRank_			= this.transform.SafeGetComponentInChildren< UILabel >( "label_0_1" );
			labelText_			= this.transform.SafeGetComponentInChildren< UILabel >( "label_1_1" );

			transform.SetLocalPositionX( pos_.x );
			transform.SetLocalPositionY( pos_.y );
			
			AdjustUIWidgetDepth();

			// Text is built after the rank has been read from the parameters, and UpdateWindow
			// then shows it at once.
			CreateText();

			UpdateWindow();
		}
	}
}
