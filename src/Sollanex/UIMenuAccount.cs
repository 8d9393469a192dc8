/*
 * Builds the account screen that links the player's game account to Facebook and shows the two
 * link rewards. Create waits until the Facebook SDK is initialized, then OnInitialize fills the
 * title bar and the Facebook window and plays the open tween four frames later. The single
 * Facebook button switches between a link action and a logout action, based on
 * USER_FLAG_LINK_FACEBOOK and the SDK login state. Linking runs in three steps: the SDK login,
 * then a Graph API query for the business token, then a server auth request. FBLink raises an
 * input-blocking panel that stays up until one of those steps fails or the server replies, and
 * that reply decides which reward windows appear in sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;
using MiniJSON;

namespace Sollanex
{
	public class UIMenuAccount : UIMenu_Base
	{

#pragma warning disable 414
		private bool isLinked = false;
#pragma warning restore 414


		//-----------------------------------------------------------------------------------
		// param.
		//-----------------------------------------------------------------------------------

		[System.Serializable]
		public class UiRoot
		{
			/// <summary>
			/// Inspector-assigned parts of the Facebook window; the getters expose them read-only
			/// to the screen logic.
			/// </summary>
			[System.Serializable]
			public class FacebookWindow
			{

				/// <summary>
				/// Stamp A and its label mark the reward for the first Facebook link; they are
				/// visible only while USER_FLAG_LINK_FACEBOOK is set.
				/// </summary>
				[SerializeField] private GameObject stampA_ = null;
				[SerializeField] private UILabel stampALabel_ = null;

				/// <summary>
				/// Stamp B and its label mark the game reward; they are visible only while
				/// USER_FLAG_LINK_FB_PHANTOM is set.
				/// </summary>
				[SerializeField] private GameObject stampB_ = null;
				[SerializeField] private UILabel stampBLabel_ = null;

				/// <summary>
				/// A UIBtn is added to this object at runtime, and its onClick handler is swapped
				/// between FBLink and FBLogout.
				/// </summary>
				[SerializeField] private GameObject fbBtn_ = null;
				[SerializeField] private UILabel fbBtnLabel_ = null;

				[SerializeField] private UILabel upperLabel_ = null;
				[SerializeField] private UILabel lowerLabel_ = null;

				[SerializeField] private UILabel bannerNameLabel_ = null;
				[SerializeField] private UILabel bannerTextLabel_ = null;

				public GameObject stampA { get { return stampA_; } }
				public UILabel stampALabel { get { return stampALabel_; } }
				public GameObject stampB { get { return stampB_; } }
				public UILabel stampBLabel { get { return stampBLabel_; } }
				public GameObject fbBtn { get { return fbBtn_; } }
				public UILabel fbBtnLabel { get { return fbBtnLabel_; } }
				public UILabel upperLabel { get { return upperLabel_; } }
				public UILabel lowerLabel { get { return lowerLabel_; } }
				public UILabel bannerNameLabel { get { return bannerNameLabel_; } }
				public UILabel bannerTextLabel { get { return bannerTextLabel_; } }
			}

			// ウィンドウ
			[SerializeField] private FacebookWindow facebookWindow_ = new FacebookWindow();

			// Uiフレームワーク特有
			[SerializeField] private GameObject UiFrameworkObject_ = null;
			/// <summary>
			/// Root under which SetupAnim finds the "anim_root" child paths, so the prefab
			/// hierarchy must match those strings.
			/// </summary>
			[SerializeField] private Transform uiLocator_ = null;

			// タイトル
			[SerializeField] private GameObject backObject_ = null;
			[SerializeField] private UILabel backTitle_ = null;
			[SerializeField] private UILabel backLabel_ = null;

			/// <summary>
			/// Registered as a one-shot onFinished handler in Close, so the whole UI object is
			/// deactivated once the closing tween ends.
			/// </summary>
			public void Sleep()
			{
				UiFrameworkObject_.SetActive( false );
			}
			public void Active()
			{
				UiFrameworkObject_.SetActive( true );
			}
			public Transform uiLocator { get { return uiLocator_; } }
			public GameObject backObject { get { return backObject_; } }
			public UILabel backTitle { get { return backTitle_; } }
			public UILabel backLabel { get { return backLabel_; } }

			public FacebookWindow facebookWindow { get { return facebookWindow_; } }
		}

		[System.Serializable]
		public class PrefabBox
		{
		}

		[SerializeField] private UiRoot uiRoot_ = new UiRoot();

		public UiRoot uiRoot { get { return uiRoot_; } }

		[SerializeField] private PrefabBox prefabBox_ = new PrefabBox();
		public PrefabBox prefabBox { get { return prefabBox_; } }


		//-----------------------------------------------------------------------------------
		// anim.
		//-----------------------------------------------------------------------------------

		private void SetupAnim()
		{
			// Moves the content root and the title root 1000 units along x before uiRoot.Active
			// runs, so the open tween starts from a fixed offset.
			uiRoot.uiLocator.FindChild( "anim_root" ).SetLocalPositionX( 1000.0f );
			uiRoot.uiLocator.FindChild( "L_PH_title/PH_title/anim_root" ).SetLocalPositionX( 1000.0f );
		}

		//-----------------------------------------------------------------------------------
		// メインUI作成.
		//-----------------------------------------------------------------------------------
		public override void Create()
		{
			// CreateFBWindow reads FB.IsLoggedIn, so the build must not run before the SDK is
			// ready; when it is not ready yet, FB.Init runs OnInitialize as its completion
			// callback.
			if( FB.IsInitialized == true )
			{
				OnInitialize();
			}
			else
			{
				FB.Init( OnInitialize );
			}
		}
		private void OnInitialize()
		{
			// The offset is applied before Active, and UIPlayTweenPj is added if missing because
			// Open, Close and Destroy fetch it with GetComponent. The open tween is then deferred
			// four frames by the MenuSubSceneManager.WaitForFrame coroutine.
			SetupAnim();
			uiRoot.Active();

			// 共通処理.
			CreateTitle();

			// タイトル
			CreateFBWindow();

			// スクリプト再設定
			NGUITools.AddMissingComponent<UIPlayTweenPj>( this.gameObject );

			// Open演出はフレーム待ちをしてから実行させる
			StartCoroutine( MenuSubSceneManager.WaitForFrame(
				4,
				Open
			) );
		}
		private void CreateFBWindow()
		{
			// FBバナー情報
			GameDataManager.GetLinkFacebookReward();
			// Both reward definitions feed the labels: the Facebook reward fills the upper line
			// and the game reward fills the lower line and the banner.
			ItemData fbData     = GameDataManager.GetLinkFacebookReward();
			ItemData gameData   = GameDataManager.GetLinkFBPhantomChronicleReward();

			string   fbName     = ItemManager.GetCardName( fbData.cate, fbData.idName );
			string   gameName   = ItemManager.GetCardName( gameData.cate, gameData.idName );

			// The card is built from the game reward's idName only to read its rarity, card name
			// and skill name for the texts below.
			CardWork gameCard   = new CardWork( gameData.idName, -1, 1, 0 );
			string   bannerRare = SolviVik.MsgManager.GetText(
				RarityType.ID_TO_RARENAME( gameCard.card.rare ),
				MsgType.ID.MSG_TYPE_SYSTEM
			);

			// The name and the count form one placeholder value; for a reward named "Gem" with num
			// 3 the value is "Gem x3".
			string msgUpper = SolviVik.MsgManager.ReplaceName(
				MenuSubSceneManager.MSG_FB_UPPER_TEXT,
				new string[]{ fbName + " x" + fbData.num.ToString() }
			);
			uiRoot.facebookWindow.upperLabel.text = msgUpper;

			string msgLower = SolviVik.MsgManager.ReplaceName(
				MenuSubSceneManager.MSG_FB_LOWER_TEXT,
				new string[]{ gameName, bannerRare }
			);
			uiRoot.facebookWindow.lowerLabel.text = msgLower;

			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( uiRoot.facebookWindow.fbBtn );
			btn.isEnableBtn = true;
			btn.SetLabel( uiRoot.facebookWindow.fbBtnLabel );

			// FB初期報酬取得済み演出
			uiRoot.facebookWindow.stampA.SetActive( false );
			// Each stamp is hidden first and shown again only when its flag is set, so a reused
			// window never keeps a stale stamp.
			uiRoot.facebookWindow.stampALabel.text = MenuSubSceneManager.MSG_GOT_REWARD;
			if( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_LINK_FACEBOOK ) == true )
			{
				uiRoot.facebookWindow.stampA.SetActive( true );
			}

			// ゲームフレンチャレフレ申請報酬で取得済み演出
			uiRoot.facebookWindow.stampB.SetActive( false );
			uiRoot.facebookWindow.stampBLabel.text = MenuSubSceneManager.MSG_GOT_REWARD;
			if( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_LINK_FB_PHANTOM ) == true )
			{
				uiRoot.facebookWindow.stampB.SetActive( true );
			}

			string bannerName = SolviVik.MsgManager.ReplaceName(
				MenuSubSceneManager.MSG_CARD_INFO,
				new string[]{ gameCard.card.cardName, bannerRare }
			);

			string bannerText = SolviVik.MsgManager.ReplaceName(
				MenuSubSceneManager.MSG_WINDOW_TEXT,
				new string[]{ gameCard.skill.skillName }
			);

			uiRoot.facebookWindow.bannerNameLabel.text = bannerName;
			uiRoot.facebookWindow.bannerTextLabel.text = bannerText;

			// The button shows the linked state only when the flag is set and the SDK session is
			// still logged in; with the flag set but the session logged out, the link action
			// returns so the player can log in again.
			if( ( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_LINK_FACEBOOK ) == true ) && ( FB.IsLoggedIn == true ) )
			{
				LinkedBtnSetup();
			}
			else
			{
				LinkBtnSetup();
			}
		}

		private void LinkBtnSetup()
		{
			// Link mode: removing FBLogout first means a click can never run both actions after
			// the button mode changes.
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( uiRoot.facebookWindow.fbBtn );
			btn.SetText( MenuSubSceneManager.MSG_ACCOUNT );
			EventDelegate.Remove( btn.onClick, FBLogout ); //ダブり防止.
			EventDelegate.Add( btn.onClick, FBLink );
		}

		private void LinkedBtnSetup()
		{
			// Linked mode, the mirror of LinkBtnSetup: removing FBLink before adding FBLogout
			// leaves only the logout action on the button.
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( uiRoot.facebookWindow.fbBtn );
			btn.SetText( MenuSubSceneManager.MSG_LINKED );
			EventDelegate.Remove( btn.onClick, FBLink ); //ダブり防止.
			EventDelegate.Add( btn.onClick, FBLogout );
		}

		private void FBLogout()
		{
			// The logout confirmation opens only while a session exists; when logged out, the
			// click does nothing.
			if( FB.IsLoggedIn == true )
			{
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.TWO,
					                  MenuSubSceneManager.MSG_LOGOUT_TITLE,
					                  MenuSubSceneManager.MSG_LOGOUT_TEXT,
					                  MenuSubSceneManager.MSG_BACK,
					                  MenuSubSceneManager.MSG_OK,
					                  this.OnLogout );
			}
		}

		private void OnLogout( SolviVik.EventBase _eb )
		{
			// Only the right-button event logs out. After FB.Logout the button returns to link
			// mode, but USER_FLAG_LINK_FACEBOOK stays set, so stamp A stays visible.
			if( _eb.name == UIMessageWindow.UI_BTN_R_EVENT_NAME )
			{
				FB.Logout();
				LinkBtnSetup();
			}
		}


		private void FBLink()
		{
			//接続中はタッチできないようにしておく.
			MenuSubSceneManager.eInvalidPanel.EventBlock( UIDepth.PANEL.UI - 1, 0.0f, 0.0f );
			if( FB.IsLoggedIn == true )
			{
				OnLogin();
			}
			else
			{
				// The login requests an empty scope string, and the FBResult overload of OnLogin
				// ignores the result and checks FB.IsLoggedIn again.
				FB.Login( "", this.OnLogin );
			}
		}
		private void OnLogin( FBResult _result ){ OnLogin(); }
		private void OnLogin()
		{
			if( FB.IsLoggedIn == true )
			{
				LinkedBtnSetup();
				// The button switches to linked before the server confirms; the business token
				// from this query is what OnAPI forwards to the server.
				FB.API( "/me?fields=token_for_business", Facebook.HttpMethod.GET, this.OnAPI );
			}
			else
			{
				//解除.
				MenuSubSceneManager.eInvalidPanel.EventBlock( UIDepth.PANEL.BG - 1 );
			}
		}
		
		private void OnAPI( FBResult _result )
		{
			// A reply that is not a JSON object leaves dic null and is handled like an error reply.
			Dictionary<string, object> dic = Json.Deserialize( _result.Text ) as Dictionary<string, object>;
			// Both an error reply and a reply without the token release the input block and end
			// the flow without showing a message.
			if ( dic == null || dic.ContainsKey( "error" ) == true )
			{
				//解除.
				MenuSubSceneManager.eInvalidPanel.EventBlock( UIDepth.PANEL.BG - 1 );
			}
			else if ( dic.ContainsKey( "token_for_business" ) == false )
			{
				//解除.
				MenuSubSceneManager.eInvalidPanel.EventBlock( UIDepth.PANEL.BG - 1 );
			}
			else
			{
				// The auth request carries the SDK user id, the access token and the business
				// token; OnFBAuth handles the reply and releases the input block.
				FacebookAcountInfoConverter converter = new FacebookAcountInfoConverter();
				converter.fbID = FB.UserId;
				converter.accessToken = FB.AccessToken;
				converter.businessToken = dic[ "token_for_business" ].ToString();
				NetworkManager.Request_FacebookAuth( converter, OnFBAuth );
			}
		}

		
		/// <summary>
		/// FaceBook の紐付けによる BattleCommand の取得
		/// </summary>
		/// <param name="_receiver"></param>
		private void OnFBAuth( BaseReceiver _receiver )
		{
			//解除.
			MenuSubSceneManager.eInvalidPanel.EventBlock( UIDepth.PANEL.BG - 1 );

			// 受け取ったデータ
			SolviVik.ReceivedFacebookOauthData receivedData =
				( SolviVik.ReceivedFacebookOauthData )SolviVik.ReceivedDataManager.Convert( _receiver );

			// FaceBook 紐付けしてアイテムを受け取っているか
			bool isGetLinkFB = ( receivedData.linkFBReward.IsNull() == false );

			// ゲームでのフレ申報酬を受け取っているか
			bool isGetLinkGame = ( receivedData.linkGameReward.IsNull() == false );

			// リクエスト前からニュースバナーに表示している報酬を受け取った
			if( isGetLinkFB == true )
			{
				// The fade opened here is closed only by FadeClose, which the last window in the
				// reward sequence calls.
				UIFadeWindow.Open();
				//報酬処理.
				GetLinkFBWindow();
			}
			// ゲームフレチャレ申請での報酬を受け取った
			else if( isGetLinkGame == true )
			{
				UIFadeWindow.Open();
				// Passing null is allowed because GetLinkGameWindow does not read its event
				// argument.
				GetLinkGameWindow( null );
			}
			// どちらの報酬も受け取っていない場合
			else
			{
				// With neither reward granted, no fade was opened, so this window has no buttons
				// and no callback.
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.NONE,
					string.Empty,
					MenuSubSceneManager.MSG_LINKED,
					string.Empty, string.Empty, true, true, null );
			}
		}


		// 初めてFBのアカウントと紐付けした場合

		// 報酬付きウィンドウ用
		private void GetLinkFBWindow()
		{
			// フラグセット
			uiRoot.facebookWindow.stampA.SetActive( true );
			// The flag is set locally so that the next CreateFBWindow shows stamp A without
			// waiting for a server refresh.
			Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_LINK_FACEBOOK, true );

			ItemData fbData = GameDataManager.GetLinkFacebookReward();
			string fbName = ItemManager.GetCardName( fbData.cate, fbData.idName );

			string msg = SolviVik.MsgManager.ReplaceName(
				MenuSubSceneManager.MSG_LINK_FB,
				new string[]{ fbName + " x" + fbData.num.ToString() }
			);

			// Whether the game reward window follows is decided by the local
			// USER_FLAG_LINK_FB_PHANTOM value, not by the received linkGameReward.
			if( Work.flag.GetFlag( UserFlagID.ID.USER_FLAG_LINK_FB_PHANTOM ) == true )
			{
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.ONE,
					MenuSubSceneManager.MSG_ACCOUNT,
					msg,
					MenuSubSceneManager.MSG_OK, string.Empty, true, false,
					GetLinkGameWindow );
			}
			else
			{
				UIMessageWindow.Open( UIMessageWindow.BTN_MODE.ONE,
					MenuSubSceneManager.MSG_ACCOUNT,
					msg,
					MenuSubSceneManager.MSG_OK, string.Empty, true, false, FadeClose );
			}
		}

		// 既にFBのアカウントと紐付けしていた際にゲームフレチャレ申請報酬を受け取った場合
		private void GetLinkGameWindow( SolviVik.EventBase _eb )
		{
			// フラグを立てておく
			uiRoot.facebookWindow.stampB.SetActive( true );
			// Setting the flag keeps stamp B visible when the screen is rebuilt later.
			Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_LINK_FB_PHANTOM, true );

			ItemData gameItemData = GameDataManager.GetLinkFBPhantomChronicleReward();
			string gameName = ItemManager.GetCardName( gameItemData.cate, gameItemData.idName );

			string msg = SolviVik.MsgManager.ReplaceName(
				MenuSubSceneManager.MSG_LINK_GAME,
				new string[]{ gameName }
			);

			// This window ends every reward sequence, so its OK button closes the fade opened in
			// OnFBAuth.
			UIMessageWindow.Open( UIMessageWindow.BTN_MODE.ONE,
				MenuSubSceneManager.MSG_ACCOUNT,
				msg,
				MenuSubSceneManager.MSG_OK, string.Empty, true, false, FadeClose );
		}



		private void FadeClose( SolviVik.EventBase _eb )
		{
			// The fade window is looked up by its UI id and cast, so it must be registered as a
			// UIFadeWindow at this point.
			UIFadeWindow fade = UIManager.GetUI(UIName.ID.FADE_WINDOW) as UIFadeWindow;
			fade.Close();
		}

		//-----------------------------------------------------------------------------------
		// タイトル作成
		//-----------------------------------------------------------------------------------
		private void CreateTitle()
		{
			// The third argument true registers GoBack as a one-shot handler, so a second tap
			// cannot request the scene change again.
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( uiRoot.backObject );
			btn.isEnableBtn = true;
			btn.SetLabel( uiRoot.backLabel );
			btn.SetText( MenuSubSceneManager.MSG_BACK );
			
			uiRoot.backTitle.text = MenuSubSceneManager.MSG_ACCOUNT;

			EventDelegate.Add( btn.onClick, this.GoBack, true );
		}
		
		private void GoBack()
		{
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.TOP );
		}
		
		
		//-----------------------------------------------------------------------------------
		// UI演出.
		//-----------------------------------------------------------------------------------
		private void Open()
		{
			// Plays the UP direction with no delay; this runs only after the four-frame wait
			// started in OnInitialize.
			UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( ( int )( UITool.UpDown.UP ), 0.0f );
		}
		/// <summary>
		/// Both handlers are one-shot and are added in this order, so the UI is put to sleep before
		/// the next scene's callback runs.
		/// </summary>
		public override void Close( EventDelegate.Callback _callback )
		{
			UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			// UI解除
			EventDelegate.Add( tween.onFinished, uiRoot.Sleep, true );
			// 次のシーン
			EventDelegate.Add( tween.onFinished, _callback, true );

			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}

		public override void Destroy()
		{
			// Plays the closing tween without adding Sleep or a callback, so the UI object stays
			// active after the tween.
			UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}
	}

}
