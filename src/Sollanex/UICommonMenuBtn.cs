/*
 * Drives one footer menu button whose serialized type selects its label message, highlight tween
 * group, target scene and that scene's top sub-scene. A click passes through the shared interrupt
 * gate in UICommonMenu. It then either requests the button's scene or, when already there, returns
 * to that scene's top sub-scene. Each Update works out whether the button can be pressed from an
 * inner flag and the enable value set by the parent menu. It also shows or hides the selection
 * highlight to match isSelect.
 */
namespace Sollanex
{
	[System.Serializable]
	public class UICommonMenuBtn : UIBase
	{
		private enum TYPE
		{
			NOP   = 0,
			HOME  = 1,	// メインメニューのホームの場合
			CARD  = 2,	// グループ編成が主な絡む
			SUMMON= 3,	// ガチャ
			SHOP  = 4,	// ショップ
			MENU  = 5,	// その他
			QUEST = 6,	// 出撃
		};
		
		[UnityEngine.SerializeField]
		private TYPE type_;              // これの値でUIBtnBaseのロード、Tween、遷移先を切り替える

		[UnityEngine.SerializeField]
		private bool isSelect_;

		private int idx_ = -1;
		private UIBtnBase    uiBtnC_;
		private UnityEngine.GameObject    goSelect_;
		private UIPlayTweenCtrlBase uiTweenCtrl_;
		/// <summary>
		/// isEnableInner_ is false only while both the current scene and its sub-scene are already
		/// this button's destination; the pressable state is isEnableInner_ AND isEnable_.
		/// </summary>
		private bool isEnableInner_;
		private bool isEnable_;

		#region
		protected override void Awake()
		{
			this.CreateUI();
		}

		public void Set( int _idx )
		{
			idx_ = _idx;
		}

		public int idx
		{
			get { return this.idx_; }
		}
		
		public bool isSelect
		{
			get{ return this.isSelect_; }
			set{ this.isSelect_ = value; }
		}

		public SceneType.ID sceneID
		{
			get{ return this.GetSceneID( this.type_ ); }
		}

		public bool isEnable
		{
			get{ return isEnable_; }
			set
			{
				if( null != this.uiBtnC_ )
				{
					// Reassigning isEnable its own value, as UpdateBtn does, recomputes this AND
					// after isEnableInner_ changes; with no button component, only the flag is
					// stored.
					this.uiBtnC_.isEnableBtn = ( this.isEnableInner_ && value );
				}
				this.isEnable_ = value;
			}
		}

		protected override void Update()
		{
			// 現在シーンが遷移シーンでないならば更新をしない
			if( !GameRootManager.isRun )
			{
				return;
			}

			// 最初だけテキスト設定をしたりしてみる
			if( this.step_.IsSubStep( 0 ) )
			{
				// テキスト設定
				if( null != this.uiBtnC_ )
				{
					// The text is set again here because CreateUI gets an empty string when
					// MsgManager has not finished loading.
					this.uiBtnC_.SetText( this.GetText( this.type_ ) );
				}

				this.step_.subStep++;
			}

			this.UpdateBtn();		// ここで不活性化など

			base.Update();
		}
		#endregion

		private void UpdateBtn()
		{
			// 現在シーンならボタン不活性、押されたあとは活性
			if( SceneManager.IsNowSceneType( this.GetSceneID( this.type_ ) ))
			{
				// For HOME and SUMMON, the top and current sub-scene IDs are both -1, so in their
				// own scene they always count as top and the button is disabled. For CARD, the
				// button is disabled only on the TOP sub-scene.
				bool isTop = this.IsTopSubSceneID( this.type_ );
				if( isTop )
				{
					this.isEnableInner_ = false;
					this.isEnable = this.isEnable_;	// 親の値を継承
				}
				else
				{
					this.isEnableInner_ = true;
					this.isEnable = this.isEnable_;	// 親の値を継承
				}
			}else{
				if( !this.isEnableInner_ )
				{
					this.isEnableInner_ = true;
					this.isEnable = this.isEnable_;	// 親の値を継承
				}
			}

			if( null != this.goSelect_ )
			{
				// The highlight and tween change only when the active state differs from isSelect,
				// so Play and Stop are not issued again every frame.
				if( this.goSelect_.activeSelf != this.isSelect )
				{
					this.goSelect_.SetActive( this.isSelect );
					if( null != this.uiTweenCtrl_ )
					{
						if( this.isSelect )
						{
							this.uiTweenCtrl_.Play();
						}else{
							this.uiTweenCtrl_.Stop();
						}
					}
				}
			}
		}

		/// <summary>
		/// Each type has its own tween group, and an unlisted type falls back to the same group as
		/// HOME.
		/// </summary>
		private int GetTweenGroup( TYPE _type )
		{
			switch( _type )
			{
			case TYPE.HOME   : return 155;
			case TYPE.CARD   : return 156;
			case TYPE.SUMMON : return 158;
			case TYPE.SHOP   : return 160;
			case TYPE.MENU   : return 159;
			case TYPE.QUEST  : return 157;
			default: break;
			}
			
			return 155;
		}

		private string GetText( TYPE _type )
		{
			return (SolviVik.MsgManager.IsComplete())?SolviVik.MsgManager.GetText( this.GetMsgID( _type ),Sollanex.MsgType.ID.MSG_TYPE_SYSTEM ):string.Empty;
		}

		private string GetMsgID( TYPE _type )
		{
			switch( _type )
			{
			case TYPE.HOME   : return "MSG_ID_SYS_BOTTOM_MENU_HOME";
			case TYPE.CARD   : return "MSG_ID_SYS_BOTTOM_MENU_CARD";
			case TYPE.SUMMON : return "MSG_ID_SYS_BOTTOM_MENU_SUMMON";
			case TYPE.SHOP   : return "MSG_ID_SYS_BOTTOM_MENU_SHOP";
			case TYPE.MENU   : return "MSG_ID_SYS_BOTTOM_MENU_MENU";
			case TYPE.QUEST  : return "MSG_ID_SYS_BOTTOM_MENU_QUEST";
			default: break;
			}
			
			return string.Empty;
		}

		private SceneType.ID GetSceneID( TYPE _type )
		{
			switch( _type )
			{
			case TYPE.HOME   : return SceneType.ID.HOME;
			case TYPE.CARD   : return SceneType.ID.CARD_EDIT;
			case TYPE.SUMMON : return SceneType.ID.SUMMON;
			case TYPE.SHOP   : return SceneType.ID.SHOP;
			case TYPE.MENU   : return SceneType.ID.MENU;
			case TYPE.QUEST  : return SceneType.ID.QUEST;
			default: break;
			}
			
			return SceneType.ID.NULL;
		}

		// 各シーンでのトップに飛ぶためのサブシーン
		private int GetTopSubSceneID( TYPE _type )
		{
			switch( _type )
			{
			case TYPE.HOME   : return -1;
			case TYPE.CARD   : return (int)Sollanex.CardEditSubSceneManager.SUB_SCENE.TOP;
			case TYPE.SUMMON : return -1;
			case TYPE.SHOP   : return (int)Sollanex.ShopSubSceneManager.SUB_SCENE.TOP;
			case TYPE.MENU   : return (int)Sollanex.MenuSubSceneManager.SCENE.TOP;
			case TYPE.QUEST  : return (int)Sollanex.QuestSequence.SEQUENCE.QUEST_SELECT;
			default: break;
			}
			
			return -1;
		}
		/// <summary>
		/// -1 marks a scene without tracked sub-scenes; SHOP also yields -1 when no
		/// ShopSubSceneManager instance exists.
		/// </summary>
		private int GetNowSubSceneID( TYPE _type )
		{
			switch( _type )
			{
			case TYPE.HOME   : return -1;
			case TYPE.CARD   : return (int)Sollanex.CardEditSubSceneManager.nowSub;
			case TYPE.SUMMON : return -1;
			case TYPE.SHOP   : return (Sollanex.ShopSubSceneManager.instance!=null)?Sollanex.ShopSubSceneManager.instance.nowSub:-1;
			case TYPE.MENU   : return (int)Sollanex.MenuSubSceneManager.nowSub;
			case TYPE.QUEST  : return (int)Sollanex.QuestSequence.nowSub;
			default: break;
			}
			
			return -1;
		}
		private bool IsTopSubSceneID( TYPE _type )
		{
			return (GetTopSubSceneID( _type ) == GetNowSubSceneID( _type ));
		}
		/// <summary>
		/// MENU and QUEST ignore _subID and jump straight to their fixed top values, which equal
		/// what GetTopSubSceneID returns; HOME and SUMMON do nothing.
		/// </summary>
		private void ReqNextSubScene( TYPE _type, int _subID  )
		{
			switch( _type )
			{
			case TYPE.HOME   : break;
			case TYPE.CARD   : Sollanex.CardEditSubSceneManager.ReqNextSubScene( (Sollanex.CardEditSubSceneManager.SUB_SCENE)_subID ); break;
			case TYPE.SUMMON : break;
			case TYPE.SHOP   : if( Sollanex.ShopSubSceneManager.instance!=null ){ Sollanex.ShopSubSceneManager.instance.ReqNextSubScene( _subID ); } break;
			case TYPE.MENU   : Sollanex.MenuSubSceneManager.ChangeSubScene( Sollanex.MenuSubSceneManager.SCENE.TOP ); break;
			case TYPE.QUEST  : Sollanex.QuestSequence.SetSequence( Sollanex.QuestSequence.SEQUENCE.QUEST_SELECT ); break;
			default: break;
			}
		}

		private void Exec()
		{
			// A click does nothing when both the scene and its top sub-scene are current, which
			// matches the disabled state set in UpdateBtn.
			if( !SceneManager.IsNowSceneType( this.GetSceneID( this.type_ ) ) )
			{
				SceneManager.ReqNextScene( this.GetSceneID( this.type_ ) );
			}
			else if( !this.IsTopSubSceneID( this.type_ ) )
			{
				this.ReqNextSubScene( this.type_, this.GetTopSubSceneID( this.type_ ) );
			}
		}
		
		private void CreateUI()
		{
			// ボタン生成
			var uiC = this.transform.SafeGetComponentInChildren< UnityEngine.BoxCollider >();
			if( null != uiC )
			{
				// The first BoxCollider under this object becomes the clickable button, and the
				// event name embeds the type, e.g. COMMON_MENU_BTN_C_SHOP.
				this.uiBtnC_ = uiC.gameObject.AddComponent< UIBtnBase >();
				this.uiBtnC_.AddEvent( new SolviVik.EventBase( "COMMON_MENU_BTN_C_" + this.type_.ToString(), OnClickCB ) );
				
				var label = this.transform.SafeGetComponentInChildren< UILabel >();
				this.uiBtnC_.SetLabel( label );
			}
			
			// ボタン切替の選択時のUI
			this.goSelect_ = this.transform
									.SafeFindChildren( "anim_root" )
									.SafeGetGameObject();
			
			// TweenCtrl
			this.uiTweenCtrl_ = this.gameObject.AddComponent< UIPlayTweenCtrlBase >();
			if( null != uiTweenCtrl_ )
			{
				// The tween is stopped right after creation, so no highlight animation runs before
				// UpdateBtn reacts to isSelect.
				this.uiTweenCtrl_.SetTweenGroup( this.GetTweenGroup( this.type_ ) );
				this.uiTweenCtrl_.Stop();
			}

			if( null != this.uiBtnC_ )
			{
				this.uiBtnC_.SetText( this.GetText( this.type_ ) );
				// The button starts unpressable while isEnable_ is true, and the first UpdateBtn
				// call sets the real state from the current scene.
				this.uiBtnC_.isEnableBtn = false;
			}
			this.isEnable_ = true;
		}

		private void OnClickCB( SolviVik.EventBase _e )
		{
			// The shared interrupt callback can block the move by returning false.
			if( UICommonMenu.ExecIntrCB() )
			{
				this.Exec();
			}
		}
	}
}
