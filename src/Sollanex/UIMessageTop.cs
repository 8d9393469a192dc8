/*
 * Builds and drives the message list screen: it requests the player's messages from the network,
 * sorts them by date, and fills a scroll grid with one window per message, picked by sender kind,
 * content kind and state. Each window's buttons are tied back to their message through two
 * dictionaries. Pressing one opens a confirmation window whose confirm button sends an execute
 * request, then either rebuilds that entry in place or removes it from both the grid and the data
 * list. A receive-all button does the same in bulk for unclaimed guild gifts. The list index, the
 * grid's content index and the button links must stay in step for these removals to hit the right
 * entry.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex {
	/// <summary>
	/// Screen controller whose entry point is Create, which only sends the request; all building
	/// happens in OnGetMessage once the reply arrives.
	/// </summary>
	public class UIMessageTop : UIMessage_Base {

		/// <summary>
		/// Scene references set in the inspector: the framework root toggled by Sleep and Active,
		/// the locator holding the animated roots that SetupAnim moves, the back button parts and
		/// the two window groups.
		/// </summary>
		[System.Serializable]
		public class UiRoot {
			[SerializeField] private GameObject UiFrameworkObject_ = null;

			[SerializeField] private Transform  uiLocator_		   = null;
			[SerializeField] private GameObject backObject_		   = null;
			[SerializeField] private UILabel	backTitle_		   = null;
			[SerializeField] private UILabel	backLabel_		   = null;

			[SerializeField] private MessageWindow messageWindow_ = new MessageWindow();
			[SerializeField] private CheckWindow   checkWindow_   = new CheckWindow();

			/// <summary>
			/// References for the scrolling list; dragScrollObject receives the drag, press and
			/// scroll events forwarded from every button BtnSetup makes.
			/// </summary>
			[System.Serializable]
			public class MessageWindow {
				[SerializeField] private GameObject		   dragScrollObject_ = null;

				[SerializeField] private GameObject		   gridObject_		 = null;
				[SerializeField] private UIGrid			   grid_			 = null;

				[SerializeField] private UIScrollViewPj    scrollView_		 = null;
				[SerializeField] private UIScrollBar	   scrollBar_		 = null;
				[SerializeField] private UIPanel		   scrollPanel_		 = null;

				[SerializeField] private GameObject		   allGetBtn_		 = null;

				public GameObject dragScrollObject { get { return this.dragScrollObject_; } }
				public GameObject gridObject { get { return this.gridObject_; } }
				public UIGrid grid { get { return this.grid_; } }

				public UIScrollViewPj scrollView { get { return this.scrollView_; } }
				public UIScrollBar scrollBar { get { return this.scrollBar_; } }
				public UIPanel scrollPanel { get { return this.scrollPanel_; } }

				public GameObject allGetBtn { get { return this.allGetBtn_; } }
			}

			/// <summary>
			/// Confirmation window parts; the grandparent of windowLocator carries the open/close
			/// tween, and eInvalidObj handles the input blocking around it.
			/// </summary>
			[System.Serializable]
			public class CheckWindow {
				[SerializeField] private Transform		  windowLocator_	 = null;
				[SerializeField] private GameObject		  windowObject_		 = null;
						 /// <summary>
						 /// Not serialized: SetupCheckWindow stores each newly instantiated
						 /// confirmation content here so that OnCheckWindowClose can destroy it
						 /// after the close fade.
						 /// </summary>
						 private GameObject		  contentObject_	 = null;
				[SerializeField] private UIEventInvalidObj eInvalidObj_		 = null;

				public Transform windowLocator { get { return this.windowLocator_; } }
				public GameObject windowObject { get { return this.windowObject_; } }

				public GameObject contentObject { get { return this.contentObject_; } set { this.contentObject_ = value; } }
				public UIEventInvalidObj eInvalidObj { get { return this.eInvalidObj_; } }
			}

			/// <summary>
			/// Sleep and Active only toggle UiFrameworkObject_; CreateUI calls Active before
			/// filling the screen.
			/// </summary>
			public void Sleep() {
				this.UiFrameworkObject_.SetActive( false );
			}
			public void Active() {
				this.UiFrameworkObject_.SetActive( true );
			}

			public Transform uiLocator { get { return this.uiLocator_; } }
			public GameObject backObject { get { return this.backObject_; } }
			public UILabel backTitle { get { return this.backTitle_; } }
			public UILabel backLabel { get { return this.backLabel_; } }

			public MessageWindow messageWindow { get { return this.messageWindow_; } }
			public CheckWindow checkWindow { get { return this.checkWindow_; } }
		}

		/// <summary>
		/// Prefabs instantiated at runtime: list-entry windows per sender kind, the confirmation
		/// content and its buttons. okBtn and cancelBtn go on list entries, the common buttons on
		/// the confirmation window.
		/// </summary>
		[System.Serializable]
		public class PrefabBox {
			[SerializeField] private MessageWindow messageWindow_ = new MessageWindow();
			[SerializeField] private CheckWindow checkWindow_ = new CheckWindow();
			public MessageWindow messageWindow { get { return this.messageWindow_; } }
			public CheckWindow checkWindow { get { return this.checkWindow_; } }

			[System.Serializable]
			public class MessageWindow {
				[SerializeField] private GameObject guildWindow_ = null;
				[SerializeField] private GameObject officialWindow_ = null;

				public GameObject guildWindow { get { return this.guildWindow_; } }
				public GameObject officialWindow { get { return this.officialWindow_; } }
			}

			[System.Serializable]
			public class CheckWindow {
				[SerializeField] private GameObject guildWindow_ = null;
				[SerializeField] private GameObject okBtn_ = null;
				[SerializeField] private GameObject cancelBtn_ = null;
				[SerializeField] private GameObject commonOkBtn_ = null;
				[SerializeField] private GameObject commonCancelBtn_ = null;

				public GameObject guildWindow { get { return this.guildWindow_; } }
				public GameObject okBtn { get { return this.okBtn_; } }
				public GameObject cancelBtn { get { return this.cancelBtn_; } }
				public GameObject commonOkBtn { get { return this.commonOkBtn_; } }
				public GameObject commonCancelBtn { get { return this.commonCancelBtn_; } }
			}
		}

		/// <summary>
		/// Describes one optional button. The parameterless constructor leaves isNull true, meaning
		/// no button: SetupWindow skips that slot and BtnSetup returns null. The two-argument form
		/// sets the label text and click callback.
		/// </summary>
		public class BtnComponent {
			private EventDelegate.Callback callback_ = null;
			private bool isNull_ = true;
			private string btnText_ = string.Empty;

			public BtnComponent() { }
			public BtnComponent( string _text, EventDelegate.Callback _callback ) {
				this.isNull_ = false;
				this.btnText_ = _text;
				this.callback_ = _callback;
			}

			public bool isNull { get { return this.isNull_; } }
			public string btnText { get { return this.btnText_; } }
			public EventDelegate.Callback callback { get { return this.callback_; } }
		}

		[SerializeField] private UiRoot uiRoot_ = new UiRoot();
		public UiRoot uiRoot { get { return this.uiRoot_; } }

		[SerializeField] private PrefabBox prefabBox_ = new PrefabBox();
		public PrefabBox prefabBox { get { return this.prefabBox_; } }
		
		


		/// <summary>
		/// Messages in ascending date order. Entry i matches grid content i, because CreateContents
		/// adds them in this order and every removal path removes the same index from both, which
		/// is why IndexOf is used as the grid index.
		/// </summary>
		private List<MsgWindowData> msgWindowData = new List<MsgWindowData>();
		/// <summary>
		/// Maps each list-entry button to its message; the CheckWindowOpen_ handlers and the
		/// confirm callbacks resolve the pressed button here.
		/// </summary>
		private Dictionary<UIBtn, MsgWindowData> btnToMsg = new Dictionary<UIBtn, MsgWindowData>();
		/// <summary>
		/// Reverse map holding every button linked to a message, including buttons from earlier
		/// builds of the same entry, so DestroyBtnLink can drop all of their btnToMsg keys at once.
		/// </summary>
		private Dictionary<MsgWindowData, List<UIBtn>> msgToBtn = new Dictionary<MsgWindowData, List<UIBtn>>();
		/// <summary>
		/// Raised per execute request sent from the single-message callbacks and lowered in
		/// RequerstCallback as each reply arrives, so it counts requests still in flight; the
		/// receive-all path leaves it unchanged.
		/// </summary>
		private int runtimeRequestCount = 0;
		/// <summary>
		/// Button that opened the confirmation window; set by each CheckWindowOpen_ handler and
		/// read by the Callback_ methods, so a handler must run before its confirm callback.
		/// </summary>
		private UIBtn current = null;

		/// <summary>
		/// Display category derived by GetContentType from a message's contents type, sender type
		/// and state; it picks the window prefab and button set in CreateMessageWindow.
		/// </summary>
		private enum CONTENT_TYPE { 
			NULL,							//	表示させるものがない
			FRIEND_REQUEST,					//	ゲストさんから
			GIFT_FROM_FRIEND,				//	受け取ってないプレゼント（ギルド会員から）
			GIFT_FROM_OFFICIAL,				//	受け取ってないプレゼント（運営から）
			GIFT_FROM_OFFICIAL_EXECUTED,	//	受け取ってる＆表示だけのメッセージ（運営から）
			MESSAGE_FROM_FRIEND,			//	表示だけのメッセージ（ギルド会員から）
			MESSAGE_FROM_OFFICIAL			//	表示だけのメッセージ（運営から）
		}

		//==============================================================================
		//	メインループ
		//==============================================================================
		public override void Create() {
			//	メッセージ群を取得通知
			SolviVik.NetworkManager.Request_GetMessage( OnGetMessage );
		}

		/// <summary>
		/// Only forwards to the base class; no per-frame work is done here.
		/// </summary>
		protected override void Update() {
			base.Update();
		}

		//==============================================================================
		//	Open
		//==============================================================================
		private void Open() {
			// Plays the OPEN tween of the UIPlayTweenPj that CreateUI adds to this object;
			// CreateUI schedules this four frames after building.
			UIPlayTweenPj tw = this.gameObject.GetComponent<UIPlayTweenPj>();
			tw.Play( (int)UIPlayTweenPj.ID.OPEN, 0.0f );
		}

		//==============================================================================
		//	Close
		//==============================================================================
		public override void Close( EventDelegate.Callback _callback ) {
			UIPlayTweenPj tw = this.gameObject.GetComponent<UIPlayTweenPj>();
			// The caller's callback is registered once (third argument true) on the tween's finish
			// before CLOSE starts, so it fires after the close animation ends.
			EventDelegate.Add( tw.onFinished, _callback, true );
			tw.Play( (int)UIPlayTweenPj.ID.CLOSE, 0.0f );
		}

		//==============================================================================
		//	Destroy
		//==============================================================================
		public override void Destroy() {
			// Unlike Close, this only plays CLOSE and registers no completion callback.
			UIPlayTweenPj tw = this.gameObject.GetComponent<UIPlayTweenPj>();
			tw.Play( (int)UIPlayTweenPj.ID.CLOSE, 0.0f );
		}

		//==============================================================================
		//	メッセージレシーバ
		//==============================================================================
		private void OnGetMessage( SolviVik.BaseReceiver _receiver ) {
			// Converts the generic reply to message data. On failure the list becomes empty, so
			// the screen still builds and opens with no entries.
			SolviVik.ReceivedMessageData receiver = (SolviVik.ReceivedMessageData)SolviVik.ReceivedDataManager.Convert( _receiver );
			if ( receiver.IsReceiveFailed() ) {
				this.msgWindowData = new List<MsgWindowData>();
			} else {
				this.msgWindowData = receiver.msgDataList;
			}

			// Sorted ascending by date before any UI is built, since list indexes become grid
			// indexes from here on.
			this.msgWindowData = this.msgWindowData.OrderBy( ( item ) => item.date ).ToList();
			this.CreateUI();
		}

		//==============================================================================
		//	UI描画
		//==============================================================================
		private void CreateUI() {

			// Runs in a fixed order: the animated roots are placed and the panel depth raised, the
			// framework activated, then title, receive-all button and list contents are built, and
			// only then is the OPEN tween scheduled.
			this.SetupAnim();

			this.uiRoot.Active();
			NGUITools.AddMissingComponent<UIPlayTweenPj>( this.gameObject );						//	出すタイミングさえ指定すれば勝手にアニメーションしてくれる

			this.CreateTitle();																		//	タイトル
			this.CreateAllGetBtn();																	//	たくさん受け取るボタン
			this.CreateContents();                                                                  //	コンテンツ

			SceneManager.nowScene.isAutoLoadingDestoryUI = true;
			this.StartCoroutine( MessageSubSceneManager.WaitForFrame( 4, this.Open ) );             //  ４フレーム後にオープンする
		}

		/// <summary>
		/// Sets both anim_root transforms to local x 1000 before the OPEN tween plays, and puts the
		/// confirmation panel one depth above UIDepth.PANEL.UI_2 so it sorts above panels at that
		/// depth.
		/// </summary>
		private void SetupAnim() {
			this.uiRoot.uiLocator.FindChild( "anim_root" ).SetLocalPositionX( 1000 );
			this.uiRoot.uiLocator.FindChild( "L_PH_title/PH_title/anim_root" ).SetLocalPositionX( 1000 );
			this.uiRoot.checkWindow.windowObject.GetComponent<UIPanel>().depth = UIDepth.PANEL.UI_2 + 1;
		}

		//==============================================================================
		//	タイトル
		//==============================================================================
		private void CreateTitle() {
			// AddMissingComponent reuses an existing UIBtn on the back object; GoHome is added
			// with the one-shot flag set.
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( this.uiRoot.backObject );
			btn.isEnableBtn = true;
			this.uiRoot.backTitle.text = MessageSubSceneManager.MSG_MESSAGE;
			btn.SetLabel( this.uiRoot.backLabel );
			btn.SetText( MessageSubSceneManager.MSG_BACK );
			EventDelegate.Add( btn.onClick, this.GoHome, true );
		}

		/// <summary>
		/// Leaves the message screen for the home scene.
		/// </summary>
		private void GoHome() {
			MessageSubSceneManager.ChangeScene( SceneType.ID.HOME );
		}

		//==============================================================================
		//	全部受け取る ボタンセット
		//==============================================================================
		private void CreateAllGetBtn() {
			// Finds the btn and label children under the receive-all object and wires a UIBtn on
			// btn whose label shows the receive-all text.
			Transform btn   = this.uiRoot.messageWindow.allGetBtn.transform.SafeFindChildren( "btn" );
			Transform label = this.uiRoot.messageWindow.allGetBtn.transform.SafeFindChildren( "label" );
			UIBtn uibtn = NGUITools.AddMissingComponent<UIBtn>( btn.gameObject );
			uibtn.isEnableBtn = true;
			uibtn.SetLabel( label.GetComponent<UILabel>() );
			uibtn.SetText( MessageSubSceneManager.MSG_RECEIVE_ALL );

			//	Receive All	//
			EventDelegate.Remove( uibtn.onClick, () => this.CreateWindowOpen_AllGet( CONTENT_TYPE.GIFT_FROM_FRIEND ) );
			// The click opens the receive-all dialog fixed to GIFT_FROM_FRIEND, the only type
			// CreateWindowOpen_AllGet handles.
			EventDelegate.Add( uibtn.onClick, () => this.CreateWindowOpen_AllGet( CONTENT_TYPE.GIFT_FROM_FRIEND ) );
		}

		//==============================================================================
		//	コンテンツ作成
		//==============================================================================
		private void CreateContents() {
			UIScrollViewPj scrollView = this.uiRoot.messageWindow.scrollView;
			// The grid is reset, one entry is added per message in list order so grid index equals
			// list index, and GridReflection applies the layout once after all additions.
			scrollView.GridInitialize( false );

			for ( int msgIdx = 0; msgIdx < this.msgWindowData.Count; msgIdx++ ) {
				this.CreateMessageWindow( msgIdx );
			}

			scrollView.GridReflection();
		}

		//==============================================================================
		//	メッセージウインドウ作成
		//==============================================================================
		private void CreateMessageWindow( int _msgIdx, bool _isRecycle = false ) {

			// With _isRecycle the existing grid entry at _msgIdx is reused and SetupWindow
			// replaces its content child; otherwise a new L_content entry is appended, which keeps
			// grid order equal to list order only when called in index order as CreateContents
			// does.
			UIScrollViewPj scrollView = this.uiRoot.messageWindow.scrollView;
			GameObject locator = null;
			
			if ( _isRecycle ) {
				locator = scrollView.GetContent( _msgIdx );
			} else {
				locator = scrollView.AddInGrid( "L_content" );
			}

			//	種類判断
			CONTENT_TYPE type = this.GetContentType( this.msgWindowData[_msgIdx] );
			// Guild-sent entries use guildWindow and official ones officialWindow; only friend
			// requests get a left (reject) button. Example: an official gift in STATE_CREATED maps
			// to GIFT_FROM_OFFICIAL with a Receive button; after Callback_Concent sets it settled
			// and rebuilds it, it maps to GIFT_FROM_OFFICIAL_EXECUTED with a Check button leading
			// to deletion. NULL matches no case, so its grid entry gets no content.
			switch ( type ) {
				case CONTENT_TYPE.FRIEND_REQUEST:
					this.SetupWindow( locator, this.prefabBox.messageWindow.guildWindow, _msgIdx, new BtnComponent(MessageSubSceneManager.MSG_REJECT, this.CheckWindowOpen_FriendReject), new BtnComponent( MessageSubSceneManager.MSG_APPOROVAL, this.CheckWindowOpen_FriendApporoval ) );
					break;
				case CONTENT_TYPE.GIFT_FROM_FRIEND:
					this.SetupWindow( locator, this.prefabBox.messageWindow.guildWindow, _msgIdx, new BtnComponent(), new BtnComponent( MessageSubSceneManager.MSG_RECEIVE, this.CheckWindowOpen_GetGiftAndDelete ) );
					break;
				case CONTENT_TYPE.GIFT_FROM_OFFICIAL:
					this.SetupWindow( locator, this.prefabBox.messageWindow.officialWindow, _msgIdx, new BtnComponent(), new BtnComponent( MessageSubSceneManager.MSG_RECEIVE, this.CheckWindowOpen_GetGift ) );
					break;
				case CONTENT_TYPE.GIFT_FROM_OFFICIAL_EXECUTED:
					this.SetupWindow( locator, this.prefabBox.messageWindow.officialWindow, _msgIdx, new BtnComponent(), new BtnComponent( MessageSubSceneManager.MSG_CHECK, this.CheckWindowOpen_GotGiftDelete ) );
					break;
				case CONTENT_TYPE.MESSAGE_FROM_FRIEND:
					this.SetupWindow( locator, this.prefabBox.messageWindow.guildWindow, _msgIdx, new BtnComponent(), new BtnComponent( MessageSubSceneManager.MSG_CHECK, this.CheckWindowOpen_MessageDelete ) );
					break;
				case CONTENT_TYPE.MESSAGE_FROM_OFFICIAL:
					this.SetupWindow( locator, this.prefabBox.messageWindow.officialWindow, _msgIdx, new BtnComponent(), new BtnComponent( MessageSubSceneManager.MSG_CHECK, this.CheckWindowOpen_MessageDelete ) );
					break;
			}
		}

		
		/// <summary>
		/// Each CheckWindowOpen_ handler records UIBtn.current, finds its message through btnToMsg,
		/// and opens the confirmation with a type-specific prompt, Cancel on the left bound to
		/// CheckWindowClose, and a confirm button on the right bound to a Callback_ method. This
		/// one confirms an official gift with Callback_Concent, which keeps the entry.
		/// </summary>
		private void CheckWindowOpen_GetGift() {
			this.current = UIBtn.current;
			MsgWindowData mwData = this.btnToMsg[this.current];
			this.SetupCheckWindow( mwData, MessageSubSceneManager.MSG_RECV_PRESENT, MessageSubSceneManager.MSG_CANCEL, this.CheckWindowClose, MessageSubSceneManager.MSG_RECEIVE, this.Callback_Concent );
		}

		/// <summary>
		/// Settled official gift: confirming deletes the message through Callback_Delete.
		/// </summary>
		private void CheckWindowOpen_GotGiftDelete() {
			this.current = UIBtn.current;
			MsgWindowData mwData = this.btnToMsg[this.current];
			this.SetupCheckWindow( mwData, MessageSubSceneManager.MSG_TEXT_DELETE, MessageSubSceneManager.MSG_CANCEL, this.CheckWindowClose, MessageSubSceneManager.MSG_REMOVE, this.Callback_Delete );
		}

		/// <summary>
		/// Guild gift: confirming claims and deletes it in one step.
		/// </summary>
		private void CheckWindowOpen_GetGiftAndDelete() {
			this.current = UIBtn.current;
			MsgWindowData mwData = this.btnToMsg[this.current];
			this.SetupCheckWindow( mwData, MessageSubSceneManager.MSG_RECV_PRESENT, MessageSubSceneManager.MSG_CANCEL, this.CheckWindowClose, MessageSubSceneManager.MSG_RECEIVE, this.Callback_ItemGetAndDelete );
		}

		/// <summary>
		/// Friend request approval: Callback_Concent_Delete sends only the consent request but
		/// still removes the entry from the list.
		/// </summary>
		private void CheckWindowOpen_FriendApporoval() {
			this.current = UIBtn.current;
			MsgWindowData mwData = this.btnToMsg[this.current];
			this.SetupCheckWindow( mwData, MessageSubSceneManager.MSG_TEXT_FRIEND_AGREE, MessageSubSceneManager.MSG_CANCEL, this.CheckWindowClose, MessageSubSceneManager.MSG_APPOROVAL, this.Callback_Concent_Delete );
		}

		/// <summary>
		/// Friend request rejection is handled as a plain delete.
		/// </summary>
		private void CheckWindowOpen_FriendReject() {
			this.current = UIBtn.current;
			MsgWindowData mwData = this.btnToMsg[this.current];
			this.SetupCheckWindow( mwData, MessageSubSceneManager.MSG_TEXT_FRIEND_REFUSE, MessageSubSceneManager.MSG_CANCEL, this.CheckWindowClose, MessageSubSceneManager.MSG_REJECT, this.Callback_Delete );
		}

		/// <summary>
		/// Shared by display-only guild and official messages.
		/// </summary>
		private void CheckWindowOpen_MessageDelete() {
			this.current = UIBtn.current;
			MsgWindowData mwData = this.btnToMsg[this.current];
			this.SetupCheckWindow( mwData, MessageSubSceneManager.MSG_TEXT_DELETE, MessageSubSceneManager.MSG_CANCEL, this.CheckWindowClose, MessageSubSceneManager.MSG_REMOVE, this.Callback_Delete );
		}
		//==============================================================================
		//	ウインドウ中身セット
		//==============================================================================
		private void SetupWindow( GameObject _locator, GameObject _windowPrefab, int _idx, BtnComponent _btnCompL, BtnComponent _btnCompR ) {
			// Builds one list entry under _locator from _windowPrefab, fills its labels by sender
			// type, and adds up to two buttons linked back to the message at _idx.
			MsgWindowData mwData = this.msgWindowData[_idx];
			
			//	前回のデータを削除
			Transform t = _locator.transform.SafeFindChildren( "content" );
			// Removes a previous content child so a recycled locator ends up with exactly one; on
			// a new locator nothing is found.
			if ( t != null ) {
				NGUITools.Destroy( t.gameObject );
			}

			GameObject content = NGUITools.AddChild( _locator, _windowPrefab );
			// Named content so that a later rebuild of this entry can find and replace it.
			content.name = "content";

			// Guild path: title, sender name and rank, a cleared friend label, and a card built
			// from the sender's leader.
			if ( mwData.msgType == MsgWindowData.MSG_TYPE.TYPE_GUILD ) {
				t = content.transform.SafeFindChildren( "label_name" );
				if ( t != null ) t.GetComponent<UILabel>().text = mwData.title;

				t = content.transform.SafeFindChildren( "label_name_1" );
				if ( t != null ) t.GetComponent<UILabel>().text = mwData.senderData.name;
				t = content.transform.SafeFindChildren( "label_rank" );
				if ( t != null ) t.GetComponent<UILabel>().text = mwData.senderData.rank.ToString();
				t = content.transform.SafeFindChildren( "label_friend" );
				if ( t != null ) t.GetComponent<UILabel>().text = string.Empty;

				t = content.transform.SafeFindChildren( "L_card" );
				CardSprite cardSprite = NGUITools.AddChild<CardSprite>( t.gameObject );
				cardSprite.CreateBundle( mwData.senderData.leader );

				//	右側のボタン
				if ( !_btnCompR.isNull ) {
					t = content.transform.SafeFindChildren( "L_PH_btn_guild_member" );
					if ( t != null ) {
						// Right slot uses the okBtn prefab and the left slot below uses cancelBtn;
						// each created button is linked to the message so the CheckWindowOpen_
						// handlers can resolve it.
						UIBtn btn = this.BtnSetup( t.gameObject, this.prefabBox.checkWindow.okBtn, _btnCompR );
						this.CreateBtnLink( mwData, btn );
					}
				}

				//	左側のボタン
				if ( !_btnCompL.isNull ) {
					t = content.transform.SafeFindChildren( "L_PH_btn_guild_member1" );
					if ( t != null ) {
						UIBtn btn = this.BtnSetup( t.gameObject, this.prefabBox.checkWindow.cancelBtn, _btnCompL );
						this.CreateBtnLink( mwData, btn );
					}
				}
			}

			// Official path: title and body text, a gift card only while the message is still in
			// STATE_CREATED, and only a right button; a settled gift rebuilt by Callback_Concent
			// therefore loses its card.
			if ( mwData.msgType == MsgWindowData.MSG_TYPE.TYPE_OFFICIAL ) {
				t = content.transform.SafeFindChildren( "label_message" );
				if ( t != null ) t.GetComponent<UILabel>().text = mwData.title;

				t = content.transform.SafeFindChildren( "label_messagetext" );
				if ( t != null ) t.GetComponent<UILabel>().text = mwData.text;

                t = content.transform.SafeFindChildren("L_card");
                if (t != null && mwData.messageState == MsgWindowData.MSG_STATE.STATE_CREATED) {
                    CardSprite cardSprite = NGUITools.AddChild<CardSprite>(t.gameObject);
                    cardSprite.CreateBundle(mwData.giftItem);
                }

                //	右側のボタン
                if ( !_btnCompR.isNull ) {
					t = content.transform.SafeFindChildren( "L_PH_btn_guild_member" );
					if ( t != null ) {
						UIBtn btn = this.BtnSetup( t.gameObject, this.prefabBox.checkWindow.okBtn, _btnCompR );
						this.CreateBtnLink( mwData, btn );
					}
				}
			}

			//	日付
			string date = SolviVik.TimeUtil.ToStrTimeSpanEx( mwData.date, SolviVik.TimeUtil.NO_TIME_TEXT.BEFORE, true );
			// The relative date text is set for every sender type.
			t = content.transform.SafeFindChildren( "label_date" );
			if ( t != null ) t.GetComponent<UILabel>().text = date;

		}

		//==============================================================================
		//	確認ウインドウ セットアップ
		//==============================================================================
		private void SetupCheckWindow( MsgWindowData _mwData, string _extraText, string _btnTextL, EventDelegate.Callback _btnCbL, string _btnTextR, EventDelegate.Callback _btnCbR ) {
			// The open/close tween lives on the grandparent of windowLocator; AddMissingComponent
			// adds it on first use and reuses it afterwards, and CheckWindowClose fetches the same
			// component.
			UIPlayTweenPj tween_window = NGUITools.AddMissingComponent<UIPlayTweenPj>( this.uiRoot.checkWindow.windowLocator.parent.parent.gameObject );

			// New confirmation content is instantiated on every open and kept in contentObject
			// until OnCheckWindowClose destroys it.
			this.uiRoot.checkWindow.contentObject = NGUITools.AddChild( this.uiRoot.checkWindow.windowLocator.gameObject, this.prefabBox.checkWindow.guildWindow );
			GameObject content = this.uiRoot.checkWindow.contentObject;

			// Title and body come from the message; _extraText is the prompt passed in by the
			// opening handler.
			content.transform.SafeFindChildren( "label_title" ).GetComponent<UILabel>().text = _mwData.title;
			content.transform.SafeFindChildren( "label_text_1" ).GetComponent<UILabel>().text = _mwData.text;
			content.transform.SafeFindChildren( "label_text" ).GetComponent<UILabel>().text = _extraText;

			// Confirm goes on the right common OK button and cancel on the left common cancel
			// button; neither is linked in btnToMsg, so the confirm callbacks rely on current
			// instead.
			this.BtnSetup( content.transform.SafeFindChildren( "L_PH_btn_common" ).gameObject, this.prefabBox.checkWindow.commonOkBtn, new BtnComponent( _btnTextR, _btnCbR ) );
			this.BtnSetup( content.transform.SafeFindChildren( "L_PH_btn_common1" ).gameObject, this.prefabBox.checkWindow.commonCancelBtn, new BtnComponent( _btnTextL, _btnCbL ) );

			// No card is shown when there is no gift, the gift reports IsNull, or the message is
			// already settled; the tuta child is hidden instead.
			if ( _mwData.giftItem == null || _mwData.giftItem.IsNull() || _mwData.messageState == MsgWindowData.MSG_STATE.STATE_SETTLED ) {
				content.transform.SafeFindChildren( "tuta" ).gameObject.SetActive( false );
			} else {
				CardSprite cardSprite = NGUITools.AddChild<CardSprite>( content.transform.SafeFindChildren( "L_card" ).gameObject );
				cardSprite.CreateBundle( _mwData.giftItem );
			}

			//	ブロックしてからアニメーション
			this.uiRoot.checkWindow.eInvalidObj.EventBlock( UIInvalidObj.WATCH_ID.UI_LAYER_1, 0, 0.8f, 15 );
			// Plays after the EventBlock call above; CheckWindowClose makes the same call with the
			// two float arguments swapped.
			tween_window.Play( (int)UIPlayTweenPj.ID.OPEN );
		}

		//==============================================================================
		//	確認ウインドウ 終了
		//==============================================================================
		private void CheckWindowClose() {
			//	ブロック解除
			this.uiRoot.checkWindow.eInvalidObj.EventBlock( UIInvalidObj.WATCH_ID.UI_LAYER_1, 0.8f, 0.0f, 15 );

			//	アニメーション開始
			UIPlayTweenPj play = this.uiRoot.checkWindow.windowLocator.parent.parent.gameObject.GetComponent<UIPlayTweenPj>();
			// OnCheckWindowClose is registered one-shot on the fade-finished event, so input is
			// re-enabled and the content destroyed only after that fade, while the CLOSE tween
			// plays.
			EventDelegate.Add( this.uiRoot.checkWindow.eInvalidObj.onFadeFinished, this.OnCheckWindowClose, true );
			play.Play( (int)UIPlayTweenPj.ID.CLOSE );
		}
		//	アニメーション終了、ブロック解除
		private void OnCheckWindowClose() {
			// Restores input on UI_LAYER_1 and destroys the content stored by SetupCheckWindow;
			// the next open creates fresh content.
			this.uiRoot.checkWindow.eInvalidObj.EventEnable( UIInvalidObj.WATCH_ID.UI_LAYER_1 );
			NGUITools.Destroy( this.uiRoot.checkWindow.contentObject );
		}

		//==============================================================================
		//	確認ウインドウ 受け取る
		//==============================================================================
		private void Callback_Concent() {
			// The message is found through current, which was set when the confirmation was
			// opened.
			MsgWindowData mwData = this.btnToMsg[this.current];
			SolviVik.NetworkManager.Request_MessageExecute( new List<string>() { mwData.messageID }, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT, this.RequerstCallback );
			this.runtimeRequestCount++;

			// The state is set locally without waiting for the reply, then the entry is rebuilt at
			// its own index with recycling so it now shows as settled.
			mwData.SetState( MsgWindowData.MSG_STATE.STATE_SETTLED );

			this.CreateMessageWindow( this.msgWindowData.IndexOf( mwData ), true );
			this.CheckWindowClose();
		}

		//==============================================================================
		//	確認ウインドウ メッセージを削除
		//==============================================================================
		private void Callback_Delete() {
			// Sends the delete and removes the entry straight away, without waiting for the reply.
			MsgWindowData mwData = this.btnToMsg[this.current];
			SolviVik.NetworkManager.Request_MessageExecute( new List<string>() { mwData.messageID }, MsgWindowData.MessageExecuteCode.MESSAGE_DELETE, this.RequerstCallback );
			this.runtimeRequestCount++;

			UIScrollViewPj scrollView = this.uiRoot.messageWindow.scrollView;
			// IndexOf must be taken before DestroyBtnLink removes the message from msgWindowData,
			// after which it would return -1; removing the same index from grid and list keeps
			// them aligned.
			scrollView.RemoveContent( this.msgWindowData.IndexOf(mwData) );
			scrollView.GridReflection();

			// Drops every button key of this message, its reverse entry, and the message itself
			// from the list.
			this.DestroyBtnLink( this.current );

			this.CheckWindowClose();
		}

		//==============================================================================
		//	確認ウインドウ 受け取って消す
		//==============================================================================
		private void Callback_ItemGetAndDelete() {
			// Consent and delete share one id list and are sent back to back, so the counter rises
			// by two and each reply lowers it by one.
			MsgWindowData mwData = this.btnToMsg[this.current];
			List<string> messageIDs = new List<string>() { mwData.messageID };
			SolviVik.NetworkManager.Request_MessageExecute( messageIDs, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT, this.RequerstCallback );
			SolviVik.NetworkManager.Request_MessageExecute( messageIDs, MsgWindowData.MessageExecuteCode.MESSAGE_DELETE, this.RequerstCallback );
			this.runtimeRequestCount += 2;

			UIScrollViewPj scrollView = this.uiRoot.messageWindow.scrollView;
			scrollView.RemoveContent( this.msgWindowData.IndexOf( mwData ) );
			scrollView.GridReflection();

			this.DestroyBtnLink( this.current );

			this.CheckWindowClose();
		}

		//==============================================================================
		//	確認ウインドウ 受け取って削除
		//==============================================================================
		private void Callback_Concent_Delete() {
			// Only the consent code is sent here, unlike Callback_ItemGetAndDelete, yet the entry
			// is still removed from both grid and list.
			MsgWindowData mwData = this.btnToMsg[this.current];
			SolviVik.NetworkManager.Request_MessageExecute( new List<string>() { mwData.messageID }, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT, this.RequerstCallback );
			this.runtimeRequestCount++;

			UIScrollViewPj scrollView = this.uiRoot.messageWindow.scrollView;
			scrollView.RemoveContent( this.msgWindowData.IndexOf(mwData) );
			scrollView.GridReflection();

			this.DestroyBtnLink( this.current );

			this.CheckWindowClose();
		}

		//==============================================================================
		//	レスポンスレシーバ
		//==============================================================================
		private void RequerstCallback( SolviVik.BaseReceiver _receiver ) {
			// The reply's content is ignored; only the count of in-flight requests goes down.
			--this.runtimeRequestCount;
		}

		//==============================================================================
		//	ボタンをセットアップ
		//==============================================================================
		private UIBtn BtnSetup( GameObject _locator, GameObject _prefab, BtnComponent _btnComp ) {
			// An empty component creates no button and returns null.
			if ( _btnComp.isNull ) {
				return null;
			}

			GameObject prefab = NGUITools.AddChild( _locator, _prefab );
			// The UIBtn is put on the UISprite object found under the instance, not on the
			// instance root, and that object is what gets returned and linked.
			prefab = prefab.transform.SafeGetComponentInChildren<UISprite>().gameObject;
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( prefab );
			btn.isEnableBtn = true;
			btn.SetText( _btnComp.btnText );
			// Removing the callback before adding it keeps it registered once if the same object
			// is set up again.
			EventDelegate.Remove( btn.onClick, _btnComp.callback );
			EventDelegate.Add( btn.onClick, _btnComp.callback );
			
			// Drag, press and scroll are forwarded to the list's drag object, so gestures that
			// start on a button still scroll the list.
			UIForwardEvents forward = NGUITools.AddMissingComponent<UIForwardEvents>( prefab );
			forward.target = this.uiRoot.messageWindow.dragScrollObject;
			forward.onDrag = true;
			forward.onPress = true;
			forward.onScroll = true;
			return btn;
		}

		//==============================================================================
		//	UIBtn と MessageWindowData のリンクを作る
		//==============================================================================
		private void CreateBtnLink( MsgWindowData _mwData, UIBtn _btn ) {
			// A button maps to exactly one message, so an existing key is overwritten.
			if ( this.btnToMsg.ContainsKey( _btn ) ) {
				this.btnToMsg[_btn] = _mwData;
			} else {
				this.btnToMsg.Add( _btn, _mwData );
			}

			// A message can collect several buttons: left and right from one build, plus new ones
			// each time the entry is rebuilt.
			if ( this.msgToBtn.ContainsKey( _mwData ) ) {
				this.msgToBtn[_mwData].Add( _btn );
			} else {
				this.msgToBtn.Add( _mwData, new List<UIBtn>() );
				this.msgToBtn[_mwData].Add( _btn );
			}
		}

		//==============================================================================
		//	UIBtn と MessageWindowData のリンクを破壊
		//==============================================================================
		private void DestroyBtnLink( UIBtn _btn ) {
			// Any one of the message's buttons is enough: all of its buttons leave btnToMsg, then
			// its reverse entry and the message itself are removed. The given button must still be
			// a key, or the dictionary indexer throws KeyNotFoundException.
			MsgWindowData mwData = this.btnToMsg[_btn];
			List<UIBtn> btns = this.msgToBtn[mwData];
			foreach ( UIBtn btn in btns ) {
				this.btnToMsg.Remove( btn );
			}

			this.msgToBtn.Remove( mwData );
			this.msgWindowData.Remove( mwData );
		}

		//==============================================================================
		//	コンテンツの種類を返す
		//==============================================================================
		private CONTENT_TYPE GetContentType( MsgWindowData _mwData ) {
			// Example: a gift from TYPE_OFFICIAL in STATE_SETTLED returns
			// GIFT_FROM_OFFICIAL_EXECUTED; an official gift in any other state, or a gift or
			// message-only item with any other sender type, falls through to NULL.
			switch ( _mwData.contentsType ) {
				case MsgWindowData.CONTENTS_TYPE.TYPE_FRIEND_REQUEST:
					return CONTENT_TYPE.FRIEND_REQUEST;

				case MsgWindowData.CONTENTS_TYPE.TYPE_GIFT:
					if ( _mwData.msgType == MsgWindowData.MSG_TYPE.TYPE_GUILD ) {
						return CONTENT_TYPE.GIFT_FROM_FRIEND;

					} else if ( _mwData.msgType == MsgWindowData.MSG_TYPE.TYPE_OFFICIAL ) {
						if ( _mwData.messageState == MsgWindowData.MSG_STATE.STATE_CREATED ) {
							return CONTENT_TYPE.GIFT_FROM_OFFICIAL;
						} else if ( _mwData.messageState == MsgWindowData.MSG_STATE.STATE_SETTLED ) {
							return CONTENT_TYPE.GIFT_FROM_OFFICIAL_EXECUTED;
						}
					}
					break;

				case MsgWindowData.CONTENTS_TYPE.TYPE_MESSAGE_ONLY:
					if ( _mwData.msgType == MsgWindowData.MSG_TYPE.TYPE_GUILD ) {
						return CONTENT_TYPE.MESSAGE_FROM_FRIEND;

					} else if ( _mwData.msgType == MsgWindowData.MSG_TYPE.TYPE_OFFICIAL ) {
						return CONTENT_TYPE.MESSAGE_FROM_OFFICIAL;

					}
					break;
			}

			return CONTENT_TYPE.NULL;
		}
		//==============================================================================
		//	全部受け取る 確認ウインドウ
		//==============================================================================
		private void CreateWindowOpen_AllGet( CONTENT_TYPE _type ) {

			// Only GIFT_FROM_FRIEND opens a two-button dialog, which calls AllGet_GiftFromFriend
			// with the pressed button's event; other values do nothing.
			switch ( _type ) {
				case CONTENT_TYPE.GIFT_FROM_FRIEND:
					UIMessageWindow.Open( UIMessageWindow.BTN_MODE.TWO, MessageSubSceneManager.MSG_TITLE_RECEIVE_ALL, MessageSubSceneManager.MSG_TEXT_RECEIVE_ALL, MessageSubSceneManager.MSG_CANCEL, MessageSubSceneManager.MSG_RECEIVE, this.AllGet_GiftFromFriend );
					break;
			}
		}

		private void AllGet_GiftFromFriend( SolviVik.EventBase _e ) {
			// Acts only on the right (receive) button event; any other event does nothing here.
			if ( _e.name == UIMessageWindow.UI_BTN_R_EVENT_NAME ) {
				List<string> messageIDs = new List<string>();
				List<MsgWindowData> removeWindowData = new List<MsgWindowData>();

				UIScrollViewPj scrollView = this.uiRoot.messageWindow.scrollView;
				// Ids and messages are collected first and removed afterwards, since
				// DestroyBtnLink removes from msgWindowData, which must not change while this
				// foreach enumerates it.
				foreach ( MsgWindowData mwData in this.msgWindowData ) {
					if ( this.GetContentType( mwData ) == CONTENT_TYPE.GIFT_FROM_FRIEND ) {
						messageIDs.Add( mwData.messageID );
						removeWindowData.Add( mwData );
					}
				}

				if ( messageIDs.Count > 0 ) {
					// The wait window opens before the requests and closes in the delete reply's
					// callback; the consent request has no callback, and neither changes
					// runtimeRequestCount.
					UIWaitOrderWindow.Open();
					SolviVik.NetworkManager.Request_MessageExecute( messageIDs, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT, null );
					SolviVik.NetworkManager.Request_MessageExecute( messageIDs, MsgWindowData.MessageExecuteCode.MESSAGE_DELETE, delegate ( SolviVik.BaseReceiver _receiver ) { UIWaitOrderWindow.Close(); } );


					foreach ( MsgWindowData removeData in removeWindowData ) {
						// IndexOf is taken again on each pass because every removal shifts later
						// entries: with gifts at 1 and 3, the first pass removes index 1 and the
						// second finds the other gift at 2. Element [0] is any one linked button,
						// which is enough for DestroyBtnLink to clear them all.
						scrollView.RemoveContent( this.msgWindowData.IndexOf( removeData ) );
						this.DestroyBtnLink( this.msgToBtn[removeData][0] );
					}
					// Layout is applied once after all removals.
					scrollView.GridReflection();
				}
			}
		}
	}
}
