/*
 * Builds a top menu screen from a row of anchor slots. Create shows the framework root, fills the
 * button-name table, adds a tween component, builds the back button and the menu buttons, then
 * plays the show tween four frames later. Slot indexes are shared by the name table, the
 * message-id table and GetCallback, so one index means the same entry in all three. Most handlers
 * log the press, then change scene or sub-scene, open an info window, or open an external page
 * chosen by language. Close and Destroy play the hide tween on the same component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	public class UIMenuTop : UIMenu_Base
	{
		/*+++++++++++++++++++*/
		/*     Variable      */
		/*+++++++++++++++++++*/
		
		private	const string	UI_BLANK	= "UI_BLANK";
		/// <summary>
		/// Prefab name per slot, refilled on each Create. An empty string drops the slot and pulls
		/// later slots onto earlier anchors; UI_BLANK drops the slot but leaves its anchor empty.
		/// </summary>
		private	List<string>	BtnNameList;
		/// <summary>
		/// Message id per slot, parallel to BtnNameList and to GetCallback's cases 0 to 13; an
		/// empty id gives a button with a blank label.
		/// </summary>
		private	List<string>	BtnMsgList;
		[SerializeField] private		UiRoot			uiRoot_		= new UiRoot();
		public	UiRoot uiRoot
		{ get{return this.uiRoot_;} }
		/// <summary>
		/// Holds the button prefabs that CreateBtn matches by name against BtnNameList.
		/// </summary>
		[SerializeField] private		PrefabBox		prefabBox_	= new PrefabBox();
		public	PrefabBox prefabBox
		{ get{return this.prefabBox_;} }

		public UIMenuTop()
		{
			BtnNameList = new List<string>();
			BtnMsgList = new List<string>(){
				"MSG_ID_SYS_MENU_INFO",
				"MSG_ID_SYS_MENU_HELP",
				"MSG_ID_SYS_MENU_USERINFO",
				"MSG_ID_SYS_MENU_OPTION",
				"MSG_ID_SYS_MENU_LINK_FB",
				"MSG_ID_SYS_MENU_DATALINK",
				"MSG_ID_SYS_MENU_SERIAL",
				"MSG_ID_SYS_MENU_AGREMENT",
				"MSG_ID_SYS_MENU_1",
				"MSG_ID_SYS_MENU_2",
				"MSG_ID_SYS_MENU_OFFICIALSITE",
				"MSG_ID_SYS_MENU_CONTACT",
				string.Empty,
				"MSG_ID_SYS_MENU_TITLE"
			};
		}

		/*+++++++++++++++++++*/
		/*     Function      */
		/*+++++++++++++++++++*/

		private void SetupAnim()
		{
			// Both anim roots are set to local x 1000 before the controls are built and before
			// Open plays the UP tween.
			Transform animRoot = uiRoot.uiLocator.FindChild("anim_root");
			animRoot.SetLocalPositionX( 1000f );
			Transform animRoot2 = uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root");
			animRoot2.SetLocalPositionX( 1000f );
		}


		/* 作成 */
		public override void Create()
		{
			// シーンに入れたオブジェクトの整理と位置調整
			SetupAnim();
			// Only the Sleep that Close queues on the tween's finish deactivates this object
			// again.
			uiRoot.Active();

			// Must run before CreateBtn, which indexes BtnNameList by child position; the method
			// clears the list first, so repeated Create calls don't grow it.
			SetupBtnNameList();
			// UIPlayTween処理の生成お
			NGUITools.AddMissingComponent<UIPlayTweenPj>( this.gameObject );
			this.CreateTitle();
			this.CreateBtn();
			// Open, Close and Destroy fetch the UIPlayTweenPj added above with GetComponent and
			// use it unchecked, so it must exist before any of them run.
			this.StartCoroutine( MenuSubSceneManager.WaitForFrame( 4,new EventDelegate.Callback(this.Open) ) );

		}
		
		/* オープン */
		private void Open()
		{
			UIPlayTweenPj	tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( ( int )( UITool.UpDown.UP ), 0.0f );
		}

		/* 部品作成 */
		private void CreateTitle()
		{
			// backBtnのUIBtn作成
			UIBtn backBtn = NGUITools.AddMissingComponent<UIBtn>(this.uiRoot.backObject);
			// The back button leads to the HOME scene; the trailing true registers the handler as
			// one-shot.
			backBtn.isEnableBtn = true;
			backBtn.SetLabel(this.uiRoot.backLabel);
			backBtn.SetText(MenuSubSceneManager.MSG_BACK);
			// タイトル設定
			this.uiRoot.backTitle.text = MenuSubSceneManager.MSG_MENU;
			// このメニューの「戻る」ボタン
			EventDelegate.Add(backBtn.onClick,new EventDelegate.Callback(this.GoToGHome),true);
		}

		/// <summary>
		/// Walks the anchors under anim_root in order. For slot i it places the prefab named
		/// BtnNameList[i], labels it from BtnMsgList[i] and wires GetCallback(i). Japanese trace:
		/// slots 5 and 6 are empty, so slot 7 lands on anchor 5 and slot 11 on anchor 9; slot 12 is
		/// UI_BLANK and leaves anchor 10 empty; slot 13 lands on anchor 11. In other languages
		/// slots 8 and 9 are empty too, so slot 13 lands on anchor 9.
		/// </summary>
		private void CreateBtn()
		{
			Transform	root	= uiRoot.uiLocator.FindChild("anim_root");
			int			skipCount= 0;
			List<Transform>	children = root.GetChildren();
			for(int i=0;i<children.Count;i++){
				string		btnName = BtnNameList[i];
				// Each empty name before this slot shifts the anchor back by one. Example: with
				// slots 5 and 6 empty, slot 7 goes on anchor 5. The anchor is read before the
				// empty check, so i-skipCount must stay a valid index even for skipped slots.
				Transform	parent	= children[i-skipCount];
				if( btnName == string.Empty ){
					skipCount++;
					continue;
				}
				// No skipCount increase here, so this anchor stays empty and later slots keep
				// their positions.
				if( btnName == UI_BLANK )
					continue;
				// The break makes the first prefab with a matching name win; a name with no prefab
				// leaves its anchor empty without error.
				for(int j=0;j<prefabBox.menuBtn.btn.Count;j++){
					if( prefabBox.menuBtn.btn[j].name != btnName )
						continue;
					string	btnMsg = BtnMsgList[i];
					// An empty id stays empty instead of being looked up in the system message
					// table.
					btnMsg = btnMsg==string.Empty ? string.Empty : SolviVik.MsgManager.GetText( btnMsg, MsgType.ID.MSG_TYPE_SYSTEM );
					GameObject	btnObj	= NGUITools.AddChild( parent.gameObject, prefabBox.menuBtn.btn[j] );
					// The new UIBtn goes on the prefab's btn child, and its label comes from the
					// sibling label child.
					UIBtn		button	= btnObj.transform.SafeFindChildren("btn").gameObject.AddComponent<UIBtn>();
					UILabel		label	= btnObj.transform.SafeFindChildren("label").gameObject.GetComponent<UILabel>();
					button.isEnableBtn = true;
					button.SetLabel(label);
					button.SetText(btnMsg);
					// Removing before adding keeps GetCallback(i) from being registered twice on
					// this onClick list.
					EventDelegate.Remove( button.onClick, GetCallback(i) );
					EventDelegate.Add( button.onClick, GetCallback(i) );
					break;
				}
			}
		}
		
		/* ホーム画面 */
		private void GoToGHome()
		{
			MenuSubSceneManager.ChangeScene( SceneType.ID.HOME );
		}

		/// <summary>
		/// Maps a slot to its handler in BtnMsgList order; slots 6 and 12 and any index past 13 get
		/// the empty handler.
		/// </summary>
		private EventDelegate.Callback GetCallback(int _idx)
		{
			switch(_idx){
			case 0:		return new EventDelegate.Callback(BtnCallback_Infomation);
			case 1:		return new EventDelegate.Callback(BtnCallback_Help);
			case 2:		return new EventDelegate.Callback(BtnCallback_UserInfo);
			case 3:		return new EventDelegate.Callback(BtnCallback_Config);
			case 4:		return new EventDelegate.Callback(BtnCallback_Account);
			case 5:		return new EventDelegate.Callback(BtnCallback_DataMigtation);
			case 6:		return new EventDelegate.Callback(BtnCallback_Non);
			case 7:		return new EventDelegate.Callback(BtnCallback_Agreement);
			case 8:		return new EventDelegate.Callback(BtnCallback_Credit);
			case 9:		return new EventDelegate.Callback(BtnCallback_Privacy);
			case 10:	return new EventDelegate.Callback(BtnCallback_OfficialSite);
			case 11:	return new EventDelegate.Callback(BtnCallback_Contact);
			case 12:	return new EventDelegate.Callback(BtnCallback_Non);
			case 13:	return new EventDelegate.Callback(BtnCallback_ReturnTitle);
			default:	return new EventDelegate.Callback(BtnCallback_Non);
			}
		}

		/* なにもしない */
		private void BtnCallback_Non()
		{
		}

		/* お知らせ */
		private void BtnCallback_Infomation()
		{
			// Shows the news page in the in-game UIInfoWindow with one close button and no
			// callback, picking the page by language.
			GameNet.Log_PressButton("Infomation");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				UIInfoWindow.Open(UIInfoWindow.BTN_MODE.ONE, "http://game.example/news/#mainContents", MenuSubSceneManager.MSG_CLOSE, (SolviVik.EventBase.EventCB)null);
			}
			else{
				UIInfoWindow.Open(UIInfoWindow.BTN_MODE.ONE, "http://game.example/en/news/#mainContents", MenuSubSceneManager.MSG_CLOSE, (SolviVik.EventBase.EventCB)null);
			}
		}

		/* ヘルプ */
		private void BtnCallback_Help()
		{
			// The press is logged first, then Application.OpenURL opens the page outside the app,
			// picked by the configured language; the link handlers below follow the same pattern.
			GameNet.Log_PressButton("Help");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				Application.OpenURL("http://game.example/help/#tips");
			}
			else{
				Application.OpenURL("http://game.example/en/help/#tips");
			}
		}

		/* ユーザーの情報 */
		private void BtnCallback_UserInfo()
		{
			GameNet.Log_PressButton("UserInfo");
			// The USER_INFO sub-scene's own back button returns to TOP.
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.USER_INFO );
		}

		/* 設定情報 */
		private void BtnCallback_Config()
		{
			GameNet.Log_PressButton("Config");
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.CONFIG );
		}

		/* アカウント連携 */
		private void BtnCallback_Account()
		{
			GameNet.Log_PressButton("Account");
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.ACCOUNT );
		}

		/* 他端末のデータを引き継ぐ */
		private void BtnCallback_DataMigtation()
		{
			GameNet.Log_PressButton("DataMigtation");
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.DATA_MIGTATION );
		}

		/* 利用規約 */
		private void BtnCallback_Agreement()
		{
			GameNet.Log_PressButton("Agreement");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				Application.OpenURL("http://www.studio.example/conditions/");
			}
			else{
				Application.OpenURL("http://www.studio.example/en/conditions/");
			}
		}

		/* クレジット */
		private void BtnCallback_Credit()
		{
			GameNet.Log_PressButton("Credit");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				Application.OpenURL("http://www.studio.example/fund/phantom-chronicle.html");
			}
			else{
				Application.OpenURL("http://www.studio.example/fund/phantom-chronicle.html");
			}
		}

		/* プライバシーポリシー */
		private void BtnCallback_Privacy()
		{
			GameNet.Log_PressButton("Privacy");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				Application.OpenURL("http://www.studio.example/trading/");
			}
			else{
				Application.OpenURL("http://www.studio.example/trading/");
			}
		}

		/* 公式サイト */
		private void BtnCallback_OfficialSite()
		{
			GameNet.Log_PressButton("OfficialSite");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				Application.OpenURL("http://game.example/");
			}
			else{
				Application.OpenURL("http://game.example/en/");
			}
		}

		/* お問い合わせ */
		private void BtnCallback_Contact()
		{
			GameNet.Log_PressButton("Contact");
			if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ){
				Application.OpenURL("http://game.example/help/#contact");
			}
			else{
				Application.OpenURL("http://game.example/en/help/#contact");
			}
		}

		/* タイトルに戻る */
		private void BtnCallback_ReturnTitle()
		{
			GameNet.Log_PressButton("ReturnTitle");
			// Leaves the menu for the TITLE scene, through the same call the back button uses for
			// HOME.
			MenuSubSceneManager.ChangeScene( SceneType.ID.TITLE );
		}

		/* UPDATE */
		protected override void Update()
		{
			base.Update();
		}

		/* クローズ */
		public override void Close(EventDelegate.Callback _callback)
		{
			// Sleep and then the caller's callback are added one-shot in that order, so the root
			// is hidden when the DOWN tween finishes, before the caller continues.
			UIPlayTweenPj	tween	= this.gameObject.GetComponent<UIPlayTweenPj>();
			EventDelegate.Add(tween.onFinished,new EventDelegate.Callback(uiRoot.Sleep),true);
			EventDelegate.Add(tween.onFinished,_callback,true);
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}

		/* 解放 */
		public override void Destroy()
		{
			// Plays the same DOWN tween as Close but queues no Sleep, so the framework object
			// stays active.
			UIPlayTweenPj	tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}

		private void SetupBtnNameList_Debug()
		{
			BtnNameList.Clear();
			BtnNameList.Add("PH_btn_menu_top_info");
			BtnNameList.Add("PH_btn_menu_top_help");
			BtnNameList.Add("PH_btn_menu_top_user");
			BtnNameList.Add("PH_btn_menu_top_option");
			BtnNameList.Add("PH_btn_menu_top_account");
			BtnNameList.Add("PH_btn_menu_top_data");
			BtnNameList.Add(string.Empty);
			BtnNameList.Add("PH_btn_menu_top_userpolicy");
			if( Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_JPN ) )
				BtnNameList.Add("PH_btn_menu_top_credit");
			else
				BtnNameList.Add(string.Empty);
			if( Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_JPN ) )
				BtnNameList.Add("PH_btn_menu_top_privacypolicy");
			else
				BtnNameList.Add(string.Empty);
			BtnNameList.Add("PH_btn_menu_top_officialsite");
			BtnNameList.Add("PH_btn_menu_top_contact");
			BtnNameList.Add(string.Empty);
			BtnNameList.Add("PH_btn_menu_top_title");
		}
		/// <summary>
		/// Fills the 14 slots that CreateBtn walks. Slots 5 and 6 are always empty, slots 8 and 9
		/// are empty outside Japanese, and slot 12 is UI_BLANK.
		/// </summary>
		private void SetupBtnNameList()
		{
			BtnNameList.Clear();
			BtnNameList.Add("PH_btn_menu_top_info");
			BtnNameList.Add("PH_btn_menu_top_help");
			BtnNameList.Add("PH_btn_menu_top_user");
			BtnNameList.Add("PH_btn_menu_top_option");
			BtnNameList.Add("PH_btn_menu_top_account");
			BtnNameList.Add(string.Empty);
			BtnNameList.Add(string.Empty);
			BtnNameList.Add("PH_btn_menu_top_userpolicy");
			if( Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_JPN ) )
				BtnNameList.Add("PH_btn_menu_top_credit");
			else
				BtnNameList.Add(string.Empty);
			if( Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_JPN ) )
				BtnNameList.Add("PH_btn_menu_top_privacypolicy");
			else
				BtnNameList.Add(string.Empty);
			BtnNameList.Add("PH_btn_menu_top_officialsite");
			BtnNameList.Add("PH_btn_menu_top_contact");
			BtnNameList.Add(UI_BLANK);
			BtnNameList.Add("PH_btn_menu_top_title");
		}

		/*+++++++++++++++++++*/
		/*      Class        */
		/*+++++++++++++++++++*/
		[System.Serializable]
		public class UiRoot
		{
			/// <summary>
			/// Create shows this object through Active, and Sleep hides it after Close's tween.
			/// </summary>
			[SerializeField]
			private	GameObject	UiFrameworkObject_;
			public void Sleep()	{ UiFrameworkObject_.SetActive(false); }
			public void Active(){ UiFrameworkObject_.SetActive(true); }

			/// <summary>
			/// Root for the FindChild paths anim_root and L_PH_title/PH_title/anim_root.
			/// </summary>
			[Header("座標指定用")][SerializeField]
			private	Transform	uiLocator_;
			public	Transform	uiLocator
			{ get{return this.uiLocator_;} }

			[SerializeField]
			private GameObject	backObject_;			public GameObject backObject
			{get{return this.backObject_;}}
			[SerializeField]
			private UILabel		backTitle_;				public UILabel backTitle
			{get{return this.backTitle_;}}
			[SerializeField]
			private UILabel		backLabel_;				public UILabel backLabel
			{get{return this.backLabel_;}}
		}
		
		/// <summary>
		/// CreateBtn only uses a prefab whose name matches a slot name, so renaming a prefab drops
		/// its button without error.
		/// </summary>
		[System.Serializable]
		public class PrefabBox
		{
			[SerializeField]
			private MenuBtn	menuBtn_	= new MenuBtn();
			public MenuBtn menuBtn
			{ get{return this.menuBtn_;} }

			[System.Serializable]
			public class MenuBtn
			{
				[SerializeField]
				private List<GameObject>	btn_	= new List<GameObject>();
				public List<GameObject> btn
				{ get{return btn_;} }
			}
		}
	}
}
