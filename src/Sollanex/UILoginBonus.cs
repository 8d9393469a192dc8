/*
 * Shows a daily login bonus as a sequence of screens: a board of day cards with past days stamped
 * and today's card flashing, then a result panel for today's reward, and finally sets isFinished
 * once everything is closed. CreateUI stores the day index and starts a coroutine that waits until
 * every prefab requested in Start is loaded before building the board. From there each step is
 * chained through button clicks, animation ends and timed callbacks. Subclasses override the
 * window and stamp paths and may fill extra labels after the base board is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// ログインボーナス基底.
	/// </summary>
	public class UILoginBonus : UIBase {
		// 継承先で設定する内容.
		protected DailyBonusParamData bonusParam_;
		/// <summary>
		/// loginBonusObj_ holds the board built by CreateUI_LoginBonus and bonusResultObj_ the
		/// result panel; subclasses read loginBonusObj_ right after calling the base build, and
		/// both are destroyed while closing.
		/// </summary>
		protected GameObject loginBonusObj_;
		protected GameObject bonusResultObj_;

		// ファイル名.
		protected virtual string uiWindowName {
			// uiName_ is set only in CreateUI, so this path is right only after CreateUI has run;
			// Start reads it, which works because Create calls CreateUI right after AddChild,
			// before Unity runs Start.
			get { return "Prefab/ui/loginBonus/" + uiName_ + "_root.prefab"; }
		}
		private readonly string uiCardLocName = "Prefab/ui/loginBonus/PH_loginbonus_day.prefab";						// カードロケーター
		private readonly string uiRareCardLocName = "Prefab/ui/loginBonus/PH_loginbonus_day_1.prefab";					// カードロケーター
		private readonly string uiEffFlashName = "Prefab/ui/loginBonus/PH_loginbonus_flash.prefab";						// フラシュエフェクト
		private readonly string uiEffStampName = "Prefab/ui/loginBonus/PH_loginbonus_stamp.prefab";						// スタンプエフェクト
		private readonly string uiResultName = "Prefab/ui/loginBonus/PH_loginbonus_result_root.prefab";					// 報酬結果
		private readonly string uiCommonBtnName = "Prefab/ui/btn/PH_btn_common.prefab";									// 共通ボタン
		private readonly string uiEffCardName = "Prefab/effect/card/PH_ef_cardget_00.prefab";							// カード獲得エフェクト
		protected virtual string uiStampLocator {
			get { return "L_" + uiName_ + "_stamp"; }
		}							// スタンプロケーター

		// 表示.
		private string uiName_ = string.Empty;

		// メッセージID.
		protected string MSG_CLOSE {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_RECEIVE {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_RECV", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_DAY_1ST {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_DAY1_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_DAY_2ND {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_DAY2_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_DAY_3RD {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_DAY3_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_DAY_N_TH {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_DAY_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_RESULT_TITLE {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_WINDOW_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_RESULT_TEXT {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_ACCUM_BONUS_LOGIN_REWARD_TEXT", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_RESULT_TUTOR_TEXT1 {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_TUTOR_TEXT1", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		protected string MSG_RESULT_TUTOR_TEXT2 {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_TUTOR_TEXT2", MsgType.ID.MSG_TYPE_SYSTEM); }
		}

		// ボタン関係の変数.
		private string bonusID_ = string.Empty;			// ログインボーナスID
		private bool isFade_ = false;					// フェードを行うかどうか
		/// <summary>
		/// Zero-based index of the day whose reward is given now, taken from bonusParam_.GetIdx;
		/// lower indices count as already received. Example: 2 means days 1 and 2 get stamps and
		/// day 3 flashes.
		/// </summary>
		private int state_ = 0;							// 状態
		private int depth_ = 0;							// 親のデプス値
		/// <summary>
		/// Board locator of today's day, found while building the board and used by OnClickGetItem
		/// to place the stamp; it stays null if no locator index matches state_.
		/// </summary>
		private Transform target_ = null;				// ロケーター

		// トゥイーン.
		private UIPlayTweenPj tweenPlayer_ = null;

		// 終了したかどうか.
		public bool isFinished = false;

		/// <summary>
		/// UI読み込み.
		/// </summary>
		protected override void Start() {
			// These calls only request loading; WaitForLoading checks IsExist each frame for the
			// same eight paths, so a path added here must be added there too.
			SolviVik.ResourceManager.Load(uiWindowName);
			SolviVik.ResourceManager.Load(uiCardLocName);
			SolviVik.ResourceManager.Load(uiRareCardLocName);
			SolviVik.ResourceManager.Load(uiEffFlashName);
			SolviVik.ResourceManager.Load(uiEffStampName);
			SolviVik.ResourceManager.Load(uiResultName);
			SolviVik.ResourceManager.Load(uiCommonBtnName);
			SolviVik.ResourceManager.Load(uiEffCardName);
		}

		/// <summary>
		/// UI作成.
		/// </summary>
		public static UILoginBonus Create(int _depth, bool _isFade, string _bonusID, string _loginBonusID) {
			GameObject panel20 = GameObject.Find("panel20_UI");
			UILoginBonus setup = NGUITools.AddChild<UILoginBonus>(panel20);
			setup.name = "UILoginBonus";
			setup.CreateUI(_depth, _isFade, _bonusID, _loginBonusID);
			return setup;
		}
		public void CreateUI(int _depth, bool _isFade, string _bonusID, string _loginBonusID) {
			isFinished = false;
			isFade_ = _isFade;
			depth_ = _depth;
			bonusID_ = _bonusID;
			// bonusParam_ and uiName_ must be set before the loading coroutine starts, since the
			// board build and the window path both read them.
			bonusParam_ = DailyBonusDataManager.GetDailyBonusParam(_loginBonusID);
			state_ = bonusParam_.GetIdx(_bonusID);
			uiName_ = bonusParam_.uiName;
			// フェード時.
			if(isFade_) {
				UIFadeWindow.Open();
			}
			// 読み込みの待機コールバック.
			StartCoroutine(WaitForLoading());
		}
		/// <summary>
		/// ログインボーナス.
		/// </summary>
		protected virtual void CreateUI_LoginBonus() {
			// ログインボーナスの作成.
			loginBonusObj_ = NGUITools.AddChild(gameObject, SolviVik.ResourceManager.GetRes<GameObject>(uiWindowName));
			// 共通ボタンの配置.
			CreateBtn(loginBonusObj_, uiCommonBtnName, MSG_RECEIVE, OnClickGetItem, SoundID.ID.SE_DECIDE);

			// 各登録日数ごとに配置していく.
			int index = 0;
			// index advances only for children whose name contains L_PH_loginbonus, so the Nth
			// such child shows dayParamList[N]; the list needs at least as many entries as there
			// are such locators, in child order.
			foreach(Transform trans in loginBonusObj_.transform.SafeFindChildren("road").GetChildren()) {
				// ロケーターに何かのカードを配置.
				if(trans.gameObject.name.IndexOf("L_PH_loginbonus") != -1) {
					// カードロケーター
					GameObject cardLoc = CreateCardLocator(trans.gameObject, bonusParam_.dayParamList[index].effectType);
					// ロケーターイメージ
					string msg = string.Empty;
					// Days 1 to 3 have their own texts; from index 3 on, the day number index + 1
					// is put into the generic text, so index 3 shows day 4.
					if(index == 0) {
						msg = MSG_DAY_1ST;
					} else if(index == 1) {
						msg = MSG_DAY_2ND;
					} else if(index == 2) {
						msg = MSG_DAY_3RD;
					} else {
						msg = SolviVik.MsgManager.ReplaceNum(MSG_DAY_N_TH, index + 1);
					}
					cardLoc.transform.SafeFindChildren("label").GetComponent<UILabel>().text = msg;
					// 状態.
					if(state_ == index) {			// 報酬が取得できるロケーター
						target_ = trans;
						NGUITools.AddChild(trans.SafeFindChildren("L_PH_loginbonus_flash").gameObject, SolviVik.ResourceManager.GetRes<GameObject>(uiEffFlashName));
					} else if(state_ > index) {		// 報酬をもらった後
						// Already received days get a stamp whose animation is stopped, so they
						// look stamped without replaying; today's stamp is added and played later
						// by OnClickGetItem.
						GameObject stamp = NGUITools.AddChild(trans.SafeFindChildren(uiStampLocator).gameObject, SolviVik.ResourceManager.GetRes<GameObject>(uiEffStampName));
						stamp.transform.SafeGetComponentInChildren<Animation>().Stop();
					}
					// カードの配置.
					CardSpriteM cardSprite = NGUITools.AddChild<CardSpriteM>(cardLoc.transform.SafeFindChildren("L_card").gameObject);
					cardSprite.CreateBundle(bonusParam_.dayParamList[index].loginReward);
					cardSprite.SetDepth(depth_);
					index++;
				}
			}

			// 表示アニメーション.
			SolviVik.GameObjectUtil.AdjustNGUIDepth(loginBonusObj_, depth_);
			// Kept so OnClickGetItem_Callback can play the closing tween on this board;
			// CreateUI_BonusResult later replaces it with the result panel's player.
			tweenPlayer_ = NGUITools.AddMissingComponent<UIPlayTweenPj>(loginBonusObj_);
			tweenPlayer_.Play(2, 0f);
		}
		/// <summary>
		/// ログインボーナス結果画面.
		/// </summary>
		protected virtual void CreateUI_BonusResult() {
			// ログインボーナス結果画面.
			bonusResultObj_ = NGUITools.AddChild(gameObject, SolviVik.ResourceManager.GetRes<GameObject>(uiResultName));

			// 報酬画像の作成.
			ItemData itemData = bonusParam_.dayParamList[state_].loginReward;
			CardWork cardWork = new CardWork(itemData.idName, -1, 1, 0);
			Transform trans = bonusResultObj_.transform;
			// The title gets the number of days in the list; 7 entries put 7 into the title text.
			trans.SafeFindChildren("label_title").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceNum(MSG_RESULT_TITLE, bonusParam_.dayParamList.Count);		// タイトル
			// state_ + 1 turns the zero-based index into the day number, so state_ 0 reports day
			// 1, together with the reward count and the card name.
			string text = SolviVik.MsgManager.ReplaceNum(MSG_RESULT_TEXT, state_ + 1, itemData.num);
			text = SolviVik.MsgManager.ReplaceName(text, ItemManager.GetCardName(itemData.cate, itemData.idName));
			trans.SafeFindChildren("label_title_1").GetComponent<UILabel>().text = text;		// ??日目のログインボーナスを入手しました。
			// 共通ボタンの配置
			CreateBtn(bonusResultObj_, uiCommonBtnName, MSG_CLOSE, OnClickResultEnd, SoundID.ID.SOUND_ID_NULL);
			// エフェクト.
			NGUITools.AddChild(bonusResultObj_.transform.SafeFindChildren("L_PH_ef_cardget_00").gameObject, SolviVik.ResourceManager.GetRes<GameObject>(uiEffCardName));
			// 登場アニメーション再生
			Animation anim = bonusResultObj_.transform.SafeGetComponentInChildren<Animation>();
			// This UIPlayAnimationPj is the one OnClickResultEnd later finds to play the closing
			// animation.
			UIPlayAnimationPj playAnim = NGUITools.AddMissingComponent<UIPlayAnimationPj>(anim.gameObject);
			playAnim.SetAnimation(anim);
			// 続きが合った場合.
			string nextID = bonusParam_.dayParamList[state_].nextStateID;
			// A non-empty nextStateID means a following day exists, so dayParamList[state_ + 1] is
			// read to preview its reward; otherwise only the second tutorial text is shown.
			if(nextID != string.Empty) {
				ItemData nextItemData = bonusParam_.dayParamList[state_ + 1].loginReward;
				trans.SafeFindChildren("label").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceName(MSG_RESULT_TUTOR_TEXT1, ItemManager.GetCardName(nextItemData.cate, nextItemData.idName));
				// ロケーターの作成.
				GameObject cardLoc = CreateCardLocator(bonusResultObj_.transform.SafeFindChildren("L_PH_loginbonus_day").gameObject, bonusParam_.dayParamList[state_ + 1].effectType);
				// ロケーターイメージ
				string msg = string.Empty;
				// The preview shows the next day's number, state_ + 2: state_ 0 uses day 2's text,
				// state_ 3 puts 5 into the generic text.
				if(state_ == 0) {
					msg = MSG_DAY_2ND;
				} else if(state_ == 1) {
					msg = MSG_DAY_3RD;
				} else {
					msg = SolviVik.MsgManager.ReplaceNum(MSG_DAY_N_TH, state_ + 2);
				}
				cardLoc.transform.SafeFindChildren("label").GetComponent<UILabel>().text = msg;
				// カードの配置.
				CardSpriteM cardSprite = NGUITools.AddChild<CardSpriteM>(cardLoc.transform.SafeFindChildren("L_card").gameObject);
				cardSprite.CreateBundle(bonusParam_.dayParamList[state_ + 1].loginReward);
				cardSprite.SetDepth(depth_);
			} else {
				trans.SafeFindChildren("label").GetComponent<UILabel>().text = MSG_RESULT_TUTOR_TEXT2;
			}
			// カード.
			CardSpriteM cardSprite2 = NGUITools.AddChild<CardSpriteM>(bonusResultObj_.transform.FindChild("root/anim_root/L_card").gameObject);								// カード
			cardSprite2.CreateBundle(bonusParam_.dayParamList[state_].loginReward);
			cardSprite2.SetDepth(depth_);

			// 表示アニメーション.
			SolviVik.GameObjectUtil.AdjustNGUIDepth(bonusResultObj_, depth_);
			// From here tweenPlayer_ refers to the result panel, which OnFinish plays to close it.
			tweenPlayer_ = NGUITools.AddMissingComponent<UIPlayTweenPj>(bonusResultObj_);
			tweenPlayer_.Play(2, 0f);
		}

		/// <summary>
		/// カードロケーター.
		/// </summary>
		protected virtual GameObject CreateCardLocator(GameObject _parent, int _effType) {
			GameObject child = null;
			// Effect type 1 selects the rare card locator prefab; every other value uses the
			// normal one.
			switch(_effType) {
			case 1:
				child = NGUITools.AddChild(_parent, SolviVik.ResourceManager.GetRes<GameObject>(uiRareCardLocName));
				break;
			default:
				child = NGUITools.AddChild(_parent, SolviVik.ResourceManager.GetRes<GameObject>(uiCardLocName));
				break;
			}
			return child;
		}

		/// <summary>
		/// ボタン作成.
		/// </summary>
		protected virtual void CreateBtn(GameObject _target, string _btnName, string _text, EventDelegate.Callback _callback, SoundID.ID _soundID = SoundID.ID.SOUND_ID_NULL) {
			// The target must contain an L_PH_loginbonus_day-independent locator named
			// L_PH_btn_common, and the button prefab must contain a btn_common child.
			Transform btnLoc = _target.transform.SafeFindChildren("L_PH_btn_common");
			GameObject child = NGUITools.AddChild(btnLoc.gameObject, SolviVik.ResourceManager.GetRes<GameObject>(_btnName));
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>(child.transform.SafeFindChildren("btn_common").gameObject);
			btn.isEnableBtn = true;
			btn.SetText(_text);
			// SOUND_ID_NULL leaves the button's clickSE as it is, so the result panel's close
			// button keeps the prefab's own sound.
			if(_soundID != SoundID.ID.SOUND_ID_NULL) {
				btn.clickSE = _soundID;
			}
			// The last argument makes the delegate one-shot in NGUI, so each button triggers its
			// step only once.
			EventDelegate.Add(btn.onClick, _callback, true);
		}

		/// <summary>
		/// ロード待ち.
		/// </summary>
		private IEnumerator WaitForLoading() {
			bool isLoaded = false;
			while(true) {
				isLoaded = true;
				// Starts true and ANDs in each check, so the loop ends only in the first frame in
				// which all eight resources are present.
				isLoaded &= SolviVik.ResourceManager.IsExist(uiWindowName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiCardLocName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiRareCardLocName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiEffFlashName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiEffStampName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiResultName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiCommonBtnName);
				isLoaded &= SolviVik.ResourceManager.IsExist(uiEffCardName);

				if(isLoaded) {
					break;
				}
				yield return 0;
			}
			CreateUI_LoginBonus();
		}

		/// <summary>
		/// アニメーション終了を待ってからコールバック.
		/// </summary>
		private IEnumerator AnimLoop(float _waitSec, Animation _anim, EventDelegate.Callback _callback) {
			// Waits frame by frame until the stamp animation stops, then starts the delay; with
			// _waitSec 0.5 the callback runs half a second after the stamp finishes.
			while(_anim.isPlaying) {
				yield return 0;
			}
			StartCoroutine(HomeSubSceneManager.WaitForSeconds(_waitSec, _callback));
			yield break;
		}

		/// <summary>
		/// ログインボーナスを取得した時.
		/// </summary>
		protected virtual void OnClickGetItem() {
			// Today's stamp is placed on the locator stored as target_ and left playing; depth is
			// adjusted after creation so it draws with the rest of the board.
			GameObject child = NGUITools.AddChild(target_.SafeFindChildren(uiStampLocator).gameObject, SolviVik.ResourceManager.GetRes<GameObject>(uiEffStampName));
			Animation anim = child.transform.SafeGetComponentInChildren<Animation>();
			StartCoroutine(AnimLoop(0.5f, anim, OnClickGetItem_Callback));
			SolviVik.GameObjectUtil.AdjustNGUIDepth(child, depth_);
		}

		/// <summary>
		/// ログインボーナスを取得した時(コールバック).
		/// </summary>
		protected virtual void OnClickGetItem_Callback() {
			// ログインボーナス閉じるアニメーション.
			tweenPlayer_.Play(1, 0f);
			// The 0.6 second delay gives the board's closing tween time to run before the result
			// panel is built.
			StartCoroutine(HomeSubSceneManager.WaitForSeconds(0.6f, CreateUI_BonusResult));
		}

		/// <summary>
		/// 結果画面を閉じるときにコール.
		/// </summary>
		protected virtual void OnClickResultEnd() {
			// HACK:ここで最初に作成したログインボーナス消さないと、他のＵＩに被さる.
			NGUITools.Destroy(loginBonusObj_);
			// 閉じるアニメーション.
			UIPlayAnimationPj anim = bonusResultObj_.transform.SafeGetComponentInChildren<UIPlayAnimationPj>();
			// The close callback hangs on this animation's onFinished, so the rest of the closing
			// waits for it to end.
			anim.Play("PH_ef_cardget_00_01", 0f);
			EventDelegate.Add(anim.onFinished, OnClickResultEnd_Callback);
		}

		/// <summary>
		/// 結果画面を閉じるときにコール(コールバック.
		/// </summary>
		protected virtual void OnClickResultEnd_Callback() {
			// Adds a 0.1 second pause between the end of the result animation and the final close.
			StartCoroutine(HomeSubSceneManager.WaitForSeconds(0.1f, OnFinish));
		}

		/// <summary>
		/// 終了時のコールバック.
		/// </summary>
		protected virtual void OnFinish() {
			// 消えるアニメーションをしてから処理.
			EventDelegate.Add(tweenPlayer_.onFinished, () => {
				// ログインボーナス演出.
				NGUITools.Destroy(bonusResultObj_);
				// isFinished turns true only after the result panel's closing tween has ended and
				// the panel is destroyed, so a caller polling it sees true once both screens are
				// gone.
				isFinished =true;
			}, true);
			tweenPlayer_.Play(1, 0f);
			// FADE状態の時.
			if(isFade_) {
				// 画面を開放.
				UIFadeWindow.Open();
				// With fading on, the fade window opened in CreateUI is fetched through UIManager
				// and closed at the end.
				UIFadeWindow window = UIManager.GetUI(UIName.ID.FADE_WINDOW) as UIFadeWindow;
				window.Close();
			}
		}
	}
}
