using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex {
	/// <summary>
	/// Home top screen (UIHome/UITop). Create wires the home buttons and the banners of
	/// HomeDataManager and plays the open tween; then, one after another, it shows the date-change
	/// notice, each login bonus of this login and, while the home tutorial is not done, starts it.
	/// </summary>
	public class UIHomeTop : UIHome_Base {

		/*+++++++++++++++++++*/
		/*     Variable      */
		/*+++++++++++++++++++*/

		// UIPlayTweenのグループ(開く・閉じる)
		private const int TWEEN_IN	= 2;
		private const int TWEEN_OUT	= 1;

		// ログインボーナスのデプス(panel20_UI内)
		private const int LOGIN_BONUS_DEPTH = 100;
		// このログインで受け取ったログインボーナス(LoginBonusStructure.bonusState)
		private const int LOGIN_BONUS_STATE_NEW = 1;

		// お知らせのURL
		private const string NEWS_URL_JPN	= "http://game.example/news/#mainContents";
		private const string NEWS_URL_ENG	= "http://game.example/en/news/#mainContents";

		// ボタンとラベルのオブジェクト名
		private const string OBJECT_BTN		= "btn";
		private const string OBJECT_LABEL	= "label";
		private const string OBJECT_HELP	= "label_help";

		/// <summary>
		/// Home buttons: locator name under UITop and the scene each one goes to, by index.
		/// The tutorial points at L_PH_btn_home_0 and L_PH_btn_home_achievement.
		/// </summary>
		public static readonly string[] BTN_NAME_TBL = new string[] {
			"L_PH_btn_home_0",				// クエスト
			"L_PH_btn_home_achievement",	// アチーブメント
			"L_PH_btn_home_friend",			// フレンド
			"L_PH_btn_home_message",		// メッセージ
			"L_PH_btn_home_shop",			// ショップ
		};
		public static readonly SceneType.ID[] BTN_SCENE_TBL = new SceneType.ID[] {
			SceneType.ID.QUEST,
			SceneType.ID.ACHIEVEMENT,
			SceneType.ID.FRIEND,
			SceneType.ID.MESSAGE,
			SceneType.ID.SHOP,
		};

		// バナーのタップ処理(homeParamのfuncName)
		public const string FUNC_CHANGE_SCENE	= "ChangeScene";	// param1: SceneTypeの名前
		public const string FUNC_OPEN_URL		= "OpenURL";		// param1: URL
		public const string FUNC_OPEN_INFO		= "OpenInfo";		// param1: お知らせウィンドウのURL

		/// <summary>
		/// Steps of the popups after the screen opens, in this order.
		/// </summary>
		private enum POPUP {
			NULL = 0,
			INFO,
			INFO_WAIT,
			LOGIN_BONUS,
			LOGIN_BONUS_WAIT,
			TUTORIAL,
			END,
		}

		/// <summary>
		/// The login bonus reply already shown, so a later visit of home during the same login
		/// does not show it again.
		/// </summary>
		private static LoginBonusConverter shownLoginBonus_ = null;

		private POPUP popup_ = POPUP.NULL;
		private int infoInnerID_ = -1;
		private Queue<LoginBonusStructure> loginBonusQueue_ = new Queue<LoginBonusStructure>();
		private UILoginBonus loginBonus_ = null;
		private Dictionary<UIBtn, HomeNoteParamData> bannerBtn_ = new Dictionary<UIBtn, HomeNoteParamData>();

		/*+++++++++++++++++++*/
		/*     Function      */
		/*+++++++++++++++++++*/

		/* 作成 */
		public override void Create()
		{
			this.gameObject.SetActive(true);
			Work.home.selectMenu = HomeWork.COMMON_MENU.HOME;

			this.CreateBtn();
			this.CreateBanner();
			this.SetupPopup();

			// The popups start once the open tween has finished.
			UIPlayTweenPj tween = NGUITools.AddMissingComponent<UIPlayTweenPj>(this.gameObject);
			EventDelegate.Add(tween.onFinished, new EventDelegate.Callback(this.StartPopup), true);
			tween.Play(TWEEN_IN, 0.0f);
		}

		/* ホームボタン */
		private void CreateBtn()
		{
			for (int i = 0; i < BTN_NAME_TBL.Length; i++)
			{
				Transform locator = this.transform.SafeFindChildren(BTN_NAME_TBL[i]);
				if (locator == null) continue;

				UIBtn button = AddBtn(locator, GetBtnText(BTN_SCENE_TBL[i]));
				EventDelegate.Remove(button.onClick, GetBtnCallback(i));
				EventDelegate.Add(button.onClick, GetBtnCallback(i));
			}
		}

		/// <summary>
		/// Text of a home button; the quest button keeps the text of its prefab.
		/// </summary>
		public static string GetBtnText(SceneType.ID _scene)
		{
			switch (_scene)
			{
			case SceneType.ID.ACHIEVEMENT:	return HomeSubSceneManager.MSG_MISSION;
			case SceneType.ID.FRIEND:		return HomeSubSceneManager.MSG_FRIEND;
			case SceneType.ID.MESSAGE:		return HomeSubSceneManager.MSG_MESSAGE;
			case SceneType.ID.SHOP:			return HomeSubSceneManager.MSG_SHOP;
			default:						return null;
			}
		}

		private EventDelegate.Callback GetBtnCallback(int _idx)
		{
			switch (_idx)
			{
			case 0:		return new EventDelegate.Callback(this.BtnCallback_Quest);
			case 1:		return new EventDelegate.Callback(this.BtnCallback_Achievement);
			case 2:		return new EventDelegate.Callback(this.BtnCallback_Friend);
			case 3:		return new EventDelegate.Callback(this.BtnCallback_Message);
			default:	return new EventDelegate.Callback(this.BtnCallback_Shop);
			}
		}

		private void BtnCallback_Quest()		{ HomeSubSceneManager.ChangeScene(BTN_SCENE_TBL[0]); }
		private void BtnCallback_Achievement()	{ HomeSubSceneManager.ChangeScene(BTN_SCENE_TBL[1]); }
		private void BtnCallback_Friend()		{ HomeSubSceneManager.ChangeScene(BTN_SCENE_TBL[2]); }
		private void BtnCallback_Message()		{ HomeSubSceneManager.ChangeScene(BTN_SCENE_TBL[3]); }
		private void BtnCallback_Shop()			{ HomeSubSceneManager.ChangeScene(BTN_SCENE_TBL[4]); }

		/// <summary>
		/// The button sits on the locator's "btn" child when it has one, else on the locator; a
		/// null text leaves the label as it is.
		/// </summary>
		private static UIBtn AddBtn(Transform _locator, string _text)
		{
			Transform btnT = _locator.SafeFindChildren(OBJECT_BTN);
			if (btnT == null) btnT = _locator;

			UIBtn button = NGUITools.AddMissingComponent<UIBtn>(btnT.gameObject);
			button.isEnableBtn = true;
			if (_text != null)
			{
				button.SetLabel(_locator.SafeGetComponentInChildren<UILabel>(OBJECT_LABEL));
				button.SetText(_text);
			}
			return button;
		}

		/* バナー */
		private void CreateBanner()
		{
			this.bannerBtn_.Clear();
			foreach (HomeNoteParamData note in GetBannerList())
			{
				// btnName is the banner's locator under UITop, btnFile its prefab.
				Transform locator = this.transform.SafeFindChildren(note.btnName);
				if (locator == null) continue;

				ResourceManager.Load(note.btnFile);
				this.StartCoroutine(this.CreateBannerCoroutine(locator, note));
			}
		}

		private System.Collections.IEnumerator CreateBannerCoroutine(Transform _locator, HomeNoteParamData _note)
		{
			while (!ResourceManager.IsExist(_note.btnFile))
			{
				yield return 0;
			}

			GameObject banner = NGUITools.AddChild(_locator.gameObject, ResourceManager.GetRes<GameObject>(_note.btnFile));
			string text = (_note.btnText != string.Empty) ? MsgManager.GetText(_note.btnText, MsgType.ID.MSG_TYPE_SYSTEM) : null;
			UIBtn button = AddBtn(banner.transform, text);
			if (_note.helpText != string.Empty)
			{
				UILabel help = banner.transform.SafeGetComponentInChildren<UILabel>(OBJECT_HELP);
				if (help != null) help.text = MsgManager.GetText(_note.helpText, MsgType.ID.MSG_TYPE_SYSTEM);
			}

			this.bannerBtn_[button] = _note;
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.BtnCallback_Banner));
		}

		private void BtnCallback_Banner()
		{
			HomeNoteParamData note;
			if (this.bannerBtn_.TryGetValue(UIBtn.current, out note))
			{
				DoBannerFunc(note);
			}
		}

		/// <summary>
		/// For each homeParam group, the first of its banners whose condType holds, in table order.
		/// </summary>
		public static List<HomeNoteParamData> GetBannerList()
		{
			List<HomeNoteParamData> list = new List<HomeNoteParamData>();
			foreach (HomeParamData group in HomeDataManager.GetAllHomeParam())
			{
				foreach (HomeNoteParamData note in group.paramList)
				{
					if (IsOpenBanner(note))
					{
						list.Add(note);
						break;
					}
				}
			}
			return list;
		}

		public static bool IsOpenBanner(HomeNoteParamData _note)
		{
			if (_note.IsNull()) return false;

			bool isTutorialEnd = Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_END);
			switch (_note.condType)
			{
			case BannerCondType.ID.TYPE_TUTORIAL_END:		return isTutorialEnd;
			case BannerCondType.ID.TYPE_TUTORIAL_NOT_END:	return !isTutorialEnd;
			default:										return true;
			}
		}

		/// <summary>
		/// Runs a banner's funcName with its params; an unknown name does nothing.
		/// </summary>
		public static void DoBannerFunc(HomeNoteParamData _note)
		{
			string param1 = (_note.paramList.Count > 0) ? _note.paramList[0] : string.Empty;
			switch (_note.funcName)
			{
			case FUNC_CHANGE_SCENE:
				HomeSubSceneManager.ChangeScene(SceneType.NAME_TO_ID(param1));
				break;
			case FUNC_OPEN_URL:
				Application.OpenURL(param1);
				break;
			case FUNC_OPEN_INFO:
				UIInfoWindow.Open(UIInfoWindow.BTN_MODE.ONE, param1, HomeSubSceneManager.MSG_CLOSE, (EventBase.EventCB)null);
				break;
			}
		}

		/* ポップアップ */
		/// <summary>
		/// Takes the new login bonuses of a login reply not shown yet; they are shown once.
		/// </summary>
		private void SetupPopup()
		{
			this.popup_ = POPUP.NULL;
			this.loginBonusQueue_.Clear();

			LoginBonusConverter loginBonus = UserManager.loginBonus;
			if (loginBonus != null && loginBonus != shownLoginBonus_)
			{
				foreach (LoginBonusStructure bonus in loginBonus.bonusList)
				{
					// Only the days this login granted; bonusState 0 is a day granted earlier.
					if (bonus.bonusState != LOGIN_BONUS_STATE_NEW) continue;
					this.loginBonusQueue_.Enqueue(bonus);
				}
				shownLoginBonus_ = loginBonus;
			}
		}

		private void StartPopup()
		{
			this.popup_ = POPUP.INFO;
		}

		/* UPDATE */
		protected override void Update()
		{
			base.Update();
			this.UpdatePopup();
		}

		private void UpdatePopup()
		{
			switch (this.popup_)
			{
			case POPUP.INFO:
				// 日付が変わったお知らせ
				if (UserManager.isDispInfo)
				{
					UserManager.isDispInfo = false;
					string url = Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) ? NEWS_URL_JPN : NEWS_URL_ENG;
					this.infoInnerID_ = UIInfoWindow.Open(UIInfoWindow.BTN_MODE.ONE, url, HomeSubSceneManager.MSG_CLOSE, (EventBase.EventCB)null);
					this.popup_ = POPUP.INFO_WAIT;
				}
				else
				{
					this.popup_ = POPUP.LOGIN_BONUS;
				}
				break;

			case POPUP.INFO_WAIT:
				if (UIWindowBase.IsClosed(this.infoInnerID_))
				{
					this.popup_ = POPUP.LOGIN_BONUS;
				}
				break;

			case POPUP.LOGIN_BONUS:
				// ログインボーナスを一つずつ
				this.popup_ = POPUP.TUTORIAL;
				while (this.loginBonusQueue_.Count > 0)
				{
					LoginBonusStructure bonus = this.loginBonusQueue_.Dequeue();
					this.loginBonus_ = UILoginBonusManager.Create(LOGIN_BONUS_DEPTH, true, bonus.bonusID, bonus.bonusGroupID);
					if (this.loginBonus_ != null)
					{
						this.popup_ = POPUP.LOGIN_BONUS_WAIT;
						break;
					}
				}
				break;

			case POPUP.LOGIN_BONUS_WAIT:
				if (this.loginBonus_ == null || this.loginBonus_.isFinished)
				{
					if (this.loginBonus_ != null) NGUITools.Destroy(this.loginBonus_.gameObject);
					this.loginBonus_ = null;
					this.popup_ = POPUP.LOGIN_BONUS;
				}
				break;

			case POPUP.TUTORIAL:
				// ホームのチュートリアル
				this.popup_ = POPUP.END;
				if (!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_END))
				{
					HomeScene homeScene = SceneManager.nowScene as HomeScene;
					if (homeScene != null) homeScene.CreateScenario();
				}
				break;
			}
		}

		/* クローズ */
		public override void Close(EventDelegate.Callback _callback)
		{
			UIPlayTweenPj tween = NGUITools.AddMissingComponent<UIPlayTweenPj>(this.gameObject);
			// Both callbacks are one-shot: the screen is hidden, then the caller is told.
			EventDelegate.Add(tween.onFinished, new EventDelegate.Callback(this.Sleep), true);
			EventDelegate.Add(tween.onFinished, _callback, true);
			tween.Play(TWEEN_OUT, 0.0f);
		}

		/* 解放 */
		public override void Destroy(EventDelegate.Callback _callback)
		{
			UIPlayTweenPj tween = NGUITools.AddMissingComponent<UIPlayTweenPj>(this.gameObject);
			EventDelegate.Add(tween.onFinished, _callback, true);
			tween.Play(TWEEN_OUT, 0.0f);
		}

		private void Sleep()
		{
			this.gameObject.SetActive(false);
		}
	}
}
