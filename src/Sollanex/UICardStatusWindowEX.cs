/*
 * Shows a detailed status panel for one card or item. The static Open calls collect the prefabs
 * and parameters into a UIParam and hand it to UIManager.CreateUI. When the window instance
 * starts, UpdateInit reads those parameters back in CreateParam and then builds the child widgets
 * in CreateUI. UpdateOpen routes clicks on the fade background to OnClickCB and moves to STAY,
 * where UpdateStay refreshes button visibility when isDirty_ is set and polls the children until
 * all are created. In BAG mode the lock flag is toggled locally and saved through GameNet only on
 * close; in ALBUM mode the left and right buttons step through the card's evolution list and
 * rebuild every widget.
 */
using Sollanex;
using SolviVik;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sollanex
{
    /// <summary>
    /// カードのステータスです.(拡張)
    /// </summary>
    public class UICardStatusWindowEX : UIWindowBase
    {
        // UI Widgetシステム
        private static readonly string UI_CARD_STATUS_EX_FILE = "Prefab/ui/common/card/PH_card_detailEX.prefab";				// UI GameObjectの基幹ファイルパス
        /// <summary>
        /// The two scroll prefabs are only added to the load list by Open_ in ALBUM mode, and
        /// CreateUI only instantiates them in that mode.
        /// </summary>
        private static readonly string UI_SCROLL_L_FILE = "Prefab/ui/common/deck/PH_deck_scrollL.prefab";						// UI 左スクロールボタンのファイルパス
        private static readonly string UI_SCROLL_R_FILE = "Prefab/ui/common/deck/PH_deck_scrollR.prefab";						// UI 右スクロールボタンのファイルパス
        /// <summary>
        /// The lock and unlock prefabs are only added to the load list in BAG mode, so CreateUI
        /// must only instantiate them when mode_ is BAG.
        /// </summary>
        private static readonly string UI_LOCKED_FILE = "Prefab/ui/common/card/PH_lock.prefab";								// UI 「カードロック」のファイルパス
        private static readonly string UI_UNLOCKED_FILE = "Prefab/ui/common/card/PH_lockOFF.prefab";							// UI 「カード解除」のファイルパス
        private static readonly string UI_CARD_DETAIL_FILE = "Prefab/ui/common/card/PH_card_detail.prefab";					// UI カードの詳細情報ファイルパス
        private static readonly string UI_ITEM_DETAIL_FILE = "Prefab/ui/common/card/PH_card_detailitem.prefab";				// UI アイテムの詳細情報ファイルパス
        private static readonly string UI_SKILL_LEADER_FILE = "Prefab/ui/common/skill/PH_skill_leader.prefab";				// UI リーダースキルの詳細情報ファイルパス
        private static readonly string UI_SKILL_FILE = "Prefab/ui/common/skill/PH_skill.prefab";							// UI スキルの詳細情報ファイルパス
        private static readonly string UI_CARD_BG_FILE = "Prefab/ui/common/deck/PH_cardbg.prefab";							// UI カード背景のファイルパス
        // UI文字列キー
        public const string UI_BTN_DECIDE_EVENT_NAME = "DECIDE";		// 選択/決定ボタンのイベント名
        /// <summary>
        /// Both lock event names fall into the same case in OnClickCB, and each one toggles the
        /// lock flag, so it does not matter which of the two buttons sent the event.
        /// </summary>
        public const string UI_BTN_LOCKED_EVENT_NAME = "BTN_LOCKED";	// ロック/ロックOFFボタンのイベント名
        public const string UI_BTN_UNLOCKED_EVENT_NAME = "BTN_UNLOCKED";	// ロック/ロックOFFボタンのイベント名
        // パラメータ関数文字列キー
        public static readonly string UI_X_PARAM_KEY = "x";							// UI X座標のパラメータキー
        public static readonly string UI_Y_PARAM_KEY = "y";							// UI Y座標のパラメータキー
        public static readonly string UI_MODE_PARAM_KEY = "mode";					// UI モードのパラメータキー
        public static readonly string UI_BTN_CB_PARAM_KEY = "cbBtn";				// ボタン CBのパラメータキー
        /// <summary>
        /// Open_ stores the initial card under this key, and OnClickCB writes the currently shown
        /// card back under it on the fade event, so the caller's callback sees the card after any
        /// album scrolling.
        /// </summary>
        public static readonly string UI_CARDWORK_PARAM_KEY = "cardWork";			// 選択中カードのパラメータキー
        // public数値
        public enum MODE
        {
            /// <summary>
            /// With NORMAL, neither the lock buttons nor the scroll buttons are loaded or created,
            /// and UpdateState changes nothing.
            /// </summary>
            NORMAL,					//!< 通常カード状態表示
            BAG,					//!< 所持カード状態表示

            ALBUM,					//!< 図鑑カード状態表示
        }
        public enum BTN_MODE
        {
            NONE,
        }

        // private変数
        // UI 称号
        private GameObject goRare_;
        // UI スクロールボタン
        private GameObject goScrollL_;
        private GameObject goScrollR_;
        // UI カードロック・解除
        private GameObject goLocked_;
        private GameObject goUnlocked_;
        //　UI カード/アイテム詳細ステータス
        private GameObject goDetail_;
        // UI スキル
        private GameObject goSkillLeader_;
        private GameObject goSkill_;
        // UI
        private GameObject goLocCard_;
        private GameObject goLocEquip_;
        // UI 背景
        private GameObject goCardBg_;
        // UI
        private UICommonCardRare uiRare_;
        // UI
        private UICommonDeckScroll uiScrollL_;
        private UICommonDeckScroll uiScrollR_;
        // UI
        private UIBtnBase uiBtnLocked_;
        private UIBtnBase uiBtnUnlocked_;
        //　UI
        private UICommonCardDetail uiCardDetail_;
        private UICommonItemDetail uiItemDetail_;
        // UI
        private UICommonSkillLeader uiSkillLeader_;
        private UICommonSkill uiSkill_;
        // UI
        private CardSpriteM cardSp_;
        private CardSpriteM equipSp_;
        // UI 装備中
        private UILabel labelEquip_;

        /// <summary>
        /// Stays NORMAL (the enum's first value) if the parameter table has no mode entry.
        /// </summary>
        private MODE mode_;
        /// <summary>
        /// The window is parked off screen while it builds, and it is moved to this position only
        /// after UpdateCreated finds every child created.
        /// </summary>
        private Vector2 pos_ = new Vector2( 0, 0);
        /// <summary>
        /// In ALBUM mode this is replaced by a new CardWork on each scroll, so it may no longer be
        /// the object the caller passed in.
        /// </summary>
        private CardWork_Base cwb_;
        /// <summary>
        /// Holds the evolution chain ids; idxEvo_ is the position of the shown card in it, and -1
        /// means the list is not built yet or the card id is not in it.
        /// </summary>
        private List<string> listEvo_ = new List<string>();
        private int idxEvo_ = -1;
        /// <summary>
        /// Stays null when Open was given no callback, because Open_ then stores no entry under the
        /// callback key.
        /// </summary>
        private EventBase.EventCB funcCB_;
        /// <summary>
        /// Set by lock clicks; the next UpdateStay then calls UpdateState, which clears it again.
        /// </summary>
        private bool isDirty_;
        /// <summary>
        /// Captured from cwb_ each time CreateUI runs, and compared with the current flag in
        /// UpdateClose to decide whether a save is needed.
        /// </summary>
        private bool isDefaultLock_;

        private static Dictionary<string, int> sn;

        /// <summary>
        /// カードのステータスウインドウを開きます.
        /// </summary>
        /// <param name="_cwb">表示カードのカードワーク</param>
        /// <param name="_x">作成X座標</param>
        /// <param name="_y">作成Y座標</param>
        /// <param name="_mode">モード</param>
        /// <param name="_eventCB">イベントコールバック関数</param>
        /// <returns></returns>
        public static int Open(CardWork_Base _cwb,
            float _x, float _y,
            MODE _mode,
			EventBase.EventCB _eventCB = null)
        {
            // Short form that uses depth 100 and turns the fade on.
            return Open(_cwb, _x, _y, _mode, 100, true, _eventCB);
        }

        /// <summary>
        /// カードのステータスウインドウを開きます.
        /// </summary>
        /// <param name="_cwb">表示カードのカードワーク</param>
        /// <param name="_x">作成X座標</param>
        /// <param name="_y">作成Y座標</param>
        /// <param name="_mode">モード</param>
        /// <param name="_depthFirst">初期深度</param>
        /// <param name="_isUseFade">フェード処理を利用するか</param>
        /// <param name="_eventCB">イベントコールバック関数</param>
        /// <returns></returns>
        public static int Open(CardWork_Base _cwb,
            float _x, float _y,
            MODE _mode,
            int _depthFirst,
            bool _isUseFade,
			EventBase.EventCB _eventCB)
        {
            UIParam uiP = new UIParam();
            // Registers the window ID, the root prefab path, the window class and the panel name;
            // Open_ then appends the extra prefabs to this same UIParam.
            uiP.Init(UIName.ID.COMMON_CARD_STATUS_EX, UI_CARD_STATUS_EX_FILE,
                    typeof(UICardStatusWindowEX),
                    "panel20_UI",
                    null);    // 無理やりだけどいいや.

            // The return value is ignored because Open_ fills in and returns the same UIParam
            // instance that was passed in.
            Open_(uiP, _cwb, _x, _y, _mode, _depthFirst, _isUseFade, _eventCB);

            // Returns whatever UIManager.CreateUI returns for this UIParam.
            return UIManager.CreateUI(uiP);
        }

		/// <summary>
		/// 開く.
		/// </summary>
		/// <param name="_uiP"></param>
		/// <param name="_cwb">表示カードのカードワーク</param>
		/// <param name="_x">作成X座標</param>
		/// <param name="_y">作成Y座標</param>
		/// <param name="_mode">モード</param>
		/// <param name="_depthFirst">初期深度</param>
		/// <param name="_isUseFade">フェード処理を利用するか</param>
		/// <param name="_eventCB">イベントコールバック関数</param>
		/// <returns>メインのパラメータ構造体</returns>
        protected static UIParam Open_(UIParam _uiP,
            CardWork_Base _cwb,
            float _x, float _y,
            MODE _mode,
            int _depthFirst,
            bool _isUseFade,
			EventBase.EventCB _eventCB)
		{
			// The mode decides which optional prefabs go into the load list, and these must match
			// what CreateUI instantiates.
			if(_mode.Equals(MODE.BAG))
			{
				// カードのロック状態などを追加.
				_uiP.listURL_.Add(UI_LOCKED_FILE);
				_uiP.listURL_.Add(UI_UNLOCKED_FILE);
			}
			if(_mode.Equals(MODE.ALBUM))
			{
				// カード進化リスト操作のための左右ボタンを追加.
				_uiP.listURL_.Add(UI_SCROLL_L_FILE);
				_uiP.listURL_.Add(UI_SCROLL_R_FILE);
			}
			
            // _cwb is dereferenced here with no null check, so callers must pass a non-null card;
            // the card category picks the card detail prefab, and anything else uses the item
            // detail prefab.
            if (_cwb.cate.Equals(ItemCategoryType.ID.CATE_CARD))
            {
                _uiP.listURL_.Add(UI_CARD_DETAIL_FILE);
            }
			else
			{
				_uiP.listURL_.Add(UI_ITEM_DETAIL_FILE);
			}
			_uiP.listURL_.Add(UI_SKILL_LEADER_FILE);
			_uiP.listURL_.Add(UI_SKILL_FILE);
			_uiP.listURL_.Add(UI_CARD_BG_FILE);

            // The position is boxed as float, and CreateParam unboxes it with a float cast, so the
            // types have to stay matched.
            _uiP.param_[UI_X_PARAM_KEY] = _x;
            _uiP.param_[UI_Y_PARAM_KEY] = _y;
			_uiP.param_[UI_MODE_PARAM_KEY] = _mode;
			// Without this entry funcCB_ stays null and OnClickCB skips the caller callback.
			if(_eventCB != null)
				_uiP.param_[UI_BTN_CB_PARAM_KEY] = _eventCB;
			_uiP.param_[UI_CARDWORK_PARAM_KEY] = _cwb;
			
            _uiP.isUseGoUI_ = true;
            _uiP.isMulti_ = false;
            _uiP.isUseFade_ = _isUseFade;
            // Gives the window a depth range of -40 to 60; the starting depth is taken from the
            // caller.
            _uiP.depthMin_ = -40;
            _uiP.depthMax_ = _uiP.depthMin_ + 100;
            _uiP.depthFirst_ = _depthFirst;

            return _uiP;
        }
		
		// public（protectedな汎用処理）
		// ==============================================
        
		/// <summary>
		/// 初期化
		/// </summary>
		/// <returns></returns>
		protected override void UpdateInit()
		{
			// 変数作成.
			CreateParam();
			// UI作成.
			CreateUI();
			
			// 主動作.
			base.UpdateInit();
		}
		
		/// <summary>
		/// 開く処理
		/// </summary>
		/// <returns></returns>
		protected override void UpdateOpen()
		{
			// Makes the window visible from this frame, although it is still parked off screen
			// until UpdateCreated moves it.
			setActiveUI = true;		// このフレームから表示する.
			isOpened_ = true;
			
			// Clicks on the fade background now reach OnClickCB, where the "BTN_UI_FADE" case
			// starts the close.
			param_.onClickFadeCB_ = OnClickCB;

			// 次の状態へ.
			step_.step = (int)STEP.STAY;
		}
		
		/// <summary>
		/// 待機
		/// </summary>
		/// <returns></returns>
		protected override void UpdateStay()
		{
            // 状態更新を行う.
            if (isDirty_)
            {
                // Applies the lock or scroll button visibility after a click has changed the
                // state.
                UpdateState();
            }

            // UI全体の生成待ちなどが処理を停止したい生成要素を最後に調べる.
            if (!isCreated)
            {
                // Called every frame until all child widgets report created; after that it runs
                // again only if DestroyUI clears isCreated_.
                UpdateCreated();
            }
		}
		
		/// <summary>
		/// 閉じる処理
		/// </summary>
		/// <returns></returns>
		protected override void UpdateClose()
		{
            // カードロックの状態を確認, 切り替わった場合はサーバへ変更を送る
            if (mode_.Equals(MODE.BAG))
            {
                // Only a net change triggers a save, so toggling the lock twice sends nothing.
                if (null != cwb_ &&
                    cwb_.isLock != isDefaultLock_)
                {
                    // The request is sent with a null callback, so the window closes without
                    // waiting for a reply.
                    GameNet.ReqSave_LockCard(cwb_, null);
                }
            }

            // Guiデバイスを破棄する.
            if (param_.isUseFade_) UIManager.DestroyUIFade(param_);

			// フラグ処理
			isOpened_ = false;
			isClosed_ = true;
			setActiveUI = false;		// このフレームから表示しない.
			// Marks the window for destruction once the fade has been torn down.
			isDestroy_ = true;

			// 初めの状態に戻す.
			step_.step = (int)STEP.NOP;
		}
		
        /// <summary>
        /// Brings the active state of the buttons in line with the current card and evolution
        /// index, calling SetActive only where the state differs.
        /// </summary>
        private void UpdateState()
        {
            // ロックボタンの切り替え.
            if (mode_.Equals(MODE.BAG) &&
                null != goLocked_ && null != goUnlocked_)
            {
                // A null card, or one whose IsNull is true, is shown as unlocked.
                bool isLock = false;
                if (null != cwb_ && !cwb_.IsNull())
                {
                    isLock = cwb_.isLock;
                }

                if (goLocked_.activeSelf != isLock)
                {
                    goLocked_.SetActive(isLock);
                }
                if (goUnlocked_.activeSelf != !isLock)
                {
                    goUnlocked_.SetActive(!isLock);
                }
            }

            // 図鑑モードのスクロールボタンの切り替え.
            if (mode_.Equals(MODE.ALBUM))
            {
                // Example: with three ids and idxEvo_ 0, L is hidden and R is shown; at index 2, L
                // is shown and R is hidden; at -1, L is hidden and R is shown, because 0 < 3.
                bool isScrollL = (0 < listEvo_.Count) && (0 < idxEvo_);
                bool isScrollR = (0 < listEvo_.Count) && (idxEvo_ + 1 < listEvo_.Count);
                if (goScrollL_.activeSelf != isScrollL)
                {
                    goScrollL_.SetActive(isScrollL);
                }
                if (goScrollR_.activeSelf != isScrollR)
                {
                    goScrollR_.SetActive(isScrollR);
                }
            }

            isDirty_ = false;
        }

		/// <summary>
		/// UI全体が生成されているか.
		/// </summary>
		/// <returns></returns>
		private void UpdateCreated()
		{
			// ANDs the isCreated flag of every child that exists; the scroll and lock buttons
			// count only while active, so a hidden button cannot keep the result false.
			bool is_created = true;

			if(null != uiRare_) is_created &= uiRare_.isCreated;

			if(null != goScrollL_ && goScrollL_.activeSelf &&
				null != uiScrollL_) is_created &= uiScrollL_.isCreated;
			if(null != goScrollR_ && goScrollR_.activeSelf &&
				null != uiScrollR_) is_created &= uiScrollR_.isCreated;

			if(null != goLocked_ && goLocked_.activeSelf &&
				null != uiBtnLocked_) is_created &= uiBtnLocked_.isCreated;
			if(null != goUnlocked_ && goUnlocked_.activeSelf &&
				null != uiBtnUnlocked_) is_created &= uiBtnUnlocked_.isCreated;

			if(null != uiCardDetail_) is_created &= uiCardDetail_.isCreated;
			if(null != uiItemDetail_) is_created &= uiItemDetail_.isCreated;
			if(null != uiSkillLeader_) is_created &= uiSkillLeader_.isCreated;
			if(null != uiSkill_) is_created &= uiSkill_.isCreated;

			if(null != cardSp_) is_created &= cardSp_.isCreated;
			if(null != equipSp_) is_created &= equipSp_.isCreated;

			// Only when every child is ready are the widget depths adjusted and the window moved
			// from its parking spot to pos_.
			if(is_created)
			{
				// UI Widgetの深度調査・設定.
				AdjustUIWidgetDepth();
				
				// 座標補正.
				transform.SetLocalPositionX(pos_.x);
				transform.SetLocalPositionY(pos_.y);
			}
			
			// Setting this true stops UpdateStay from polling.
			isCreated_ = is_created;
		}

        /// <summary>
        /// リストを作成します.
        /// </summary>
        private void CreateEvoList()
        {
            // Resetting first means a non-CardWork card leaves the list empty and the index at -1.
            listEvo_.Clear();
            idxEvo_ = -1;

			CardWork cw = cwb_ as CardWork;
			if (null == cw) return;

			// The list is replaced by the one CardDataManager returns rather than filled in place.
			listEvo_ = CardDataManager.GetEvolveLinkList(cw.id);
			// IndexOf gives -1 if the card's own id is not in the returned chain.
			idxEvo_ = listEvo_.IndexOf(cw.id);
		}

        /// <summary>
        /// パラメータを作成します.
        /// </summary>
        private void CreateParam()
        {
            // Every entry is optional; a missing entry leaves the field at its default (NORMAL, a
            // null callback, a null card, position 0,0), while an entry of the wrong type throws
            // on the cast.
            if (param.ContainsKey(UI_MODE_PARAM_KEY))
            {
                mode_ = (MODE)param[UI_MODE_PARAM_KEY];
            }
			if (param.ContainsKey(UI_BTN_CB_PARAM_KEY))
            {
                funcCB_ = (EventBase.EventCB)param[UI_BTN_CB_PARAM_KEY];
            }
            if (param.ContainsKey(UI_CARDWORK_PARAM_KEY))
            {
                cwb_ = (CardWork_Base)param[UI_CARDWORK_PARAM_KEY];
            }
			if (param.ContainsKey(UI_X_PARAM_KEY))
			{
				pos_.x = (float)param[UI_X_PARAM_KEY];
			}
			if (param.ContainsKey(UI_Y_PARAM_KEY))
			{
				pos_.y = (float)param[UI_Y_PARAM_KEY];
			}
        }

        /// <summary>
        /// ゲームオブジェクトを作成します.
        /// </summary>
        private void CreateUI()
        {
            // Clears out earlier children first, because an album scroll calls CreateUI again on
            // the same window.
            DestroyUI();

			// 関数呼び出しの遅延防止.
			transform.SetLocalPositionX(10000);
			// Together with the X move above, this parks the window at (10000, 10000) until
			// UpdateCreated places it at pos_.
			transform.SetLocalPositionY(10000);

            bool is_mode_album = mode_.Equals(MODE.ALBUM);
            bool is_mode_bag = mode_.Equals(MODE.BAG);

            // データ処理.
            isDefaultLock_ = cwb_.isLock;

            // Only a CardWork counts as a card here; any other CardWork_Base gets no skill widgets
            // and no equip data.
            CardWork cw = cwb_ as CardWork;
            bool is_card = !(null == cw);
            bool is_equip = is_card ? cw.isEquip() : false;
            // Outside ALBUM mode this is always true; in ALBUM mode with album state NONE it is
            // false, so the widgets get null, the card sprite is hidden and both lock buttons stay
            // off.
            bool is_notnull = is_mode_album && null != cw ? (!Work.album.IsState(cw.id, AlbumWork.STATE.NONE)) : true;

			// 称号について.
			GameObject go = null;
			// Each section looks up an anchor child by name and skips itself when the anchor is
			// missing, leaving its fields null.
			go = transform.SafeFindChildren("L_PH_card_UR").SafeGetGameObject();
			if (null != go)
			{
				goRare_ = new GameObject("UICommonRare");
				goRare_.layer = LayerName.UI;
				go.transform.SafeAddChild(goRare_);
				uiRare_ = goRare_.AddComponent<UICommonCardRare>();
				uiRare_.Init(is_notnull ? cwb_ : null);
			}
			
			// 図鑑の場合のみ左右ボタンを作成.
			go = transform.SafeFindChildren("L_PH_deck_scrollL").SafeGetGameObject();
			if (null != go && is_mode_album)
			{
				// Left and right differ only in the flag passed to Init, and both send their
				// clicks to OnClickCB.
				goScrollL_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_SCROLL_L_FILE));
				go.transform.SafeAddChild(goScrollL_);
				uiScrollL_ = goScrollL_.AddComponent<UICommonDeckScroll>();
				uiScrollL_.Init(false, OnClickCB);
				uiScrollL_.mode = UICommonDeckScroll.MODE.ENABLE_ON;
				uiScrollL_.isEnableBtn = true;
			}
			go = transform.SafeFindChildren("L_PH_deck_scrollR").SafeGetGameObject();
			if (null != go && is_mode_album)
			{
				goScrollR_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_SCROLL_R_FILE));
				go.transform.SafeAddChild(goScrollR_);
				uiScrollR_ = goScrollR_.AddComponent<UICommonDeckScroll>();
				uiScrollR_.Init(true, OnClickCB);
				uiScrollR_.mode = UICommonDeckScroll.MODE.ENABLE_ON;
				uiScrollR_.isEnableBtn = true;
			}
			
			// カードロック・解除
			go = transform.SafeFindChildren("L_PH_lock").SafeGetGameObject();
			if (null != go && is_mode_bag)
			{
				goLocked_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_LOCKED_FILE));
				go.transform.SafeAddChild(goLocked_);
				// The button component goes on the "img" child of the prefab, not on its root.
				uiBtnLocked_ = goLocked_.transform.SafeFindChildren("img").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
				uiBtnLocked_.AddEvent(new EventBase(UI_BTN_LOCKED_EVENT_NAME, OnClickCB));
				uiBtnLocked_.isEnableBtn = true;
				// At most one of the two lock buttons is active: the locked one when the flag is
				// set, the unlocked one otherwise.
				goLocked_.SetActive(is_notnull ? isDefaultLock_ : false);

				goUnlocked_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_UNLOCKED_FILE));
				go.transform.SafeAddChild(goUnlocked_);
				uiBtnUnlocked_ = goUnlocked_.transform.SafeFindChildren("img").SafeGetGameObject().SafeAddComponent<UIBtnBase>();
				uiBtnUnlocked_.AddEvent(new EventBase(UI_BTN_UNLOCKED_EVENT_NAME, OnClickCB));
				uiBtnUnlocked_.isEnableBtn = true;
				goUnlocked_.SetActive(is_notnull ? !isDefaultLock_ : false);
            }
			
			go = transform.SafeFindChildren("L_PH_card_detail").SafeGetGameObject();
			if (null != go)
			{
				// カードの詳細情報
				if (null != cwb_ && !cwb_.IsNull() && cwb_.cate.Equals(ItemCategoryType.ID.CATE_CARD))
				{
					// The card detail view is used only for a non-null card in the card category;
					// a null or IsNull card, or any other category, falls through to the item
					// detail view.
					goDetail_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_CARD_DETAIL_FILE));
					go.transform.SafeAddChild(goDetail_);
					uiCardDetail_ = goDetail_.AddComponent<UICommonCardDetail>();
					uiCardDetail_.Init(is_notnull ? cwb_ : null);
				}
				else
				{
					goDetail_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_ITEM_DETAIL_FILE));
					go.transform.SafeAddChild(goDetail_);
					uiItemDetail_ = goDetail_.AddComponent<UICommonItemDetail>();
					uiItemDetail_.Init(is_notnull ? cwb_ : null);
				}
			}
			
			go = transform.SafeFindChildren("L_PH_skill_leader").SafeGetGameObject();
			// The leader skill and skill views are built only when cwb_ is a CardWork, and they
			// receive it as cw.
			if (null != go && is_card)
			{
				goSkillLeader_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_SKILL_LEADER_FILE));
				go.transform.SafeAddChild(goSkillLeader_);
				uiSkillLeader_ = goSkillLeader_.AddComponent<UICommonSkillLeader>();
				uiSkillLeader_.Init(is_notnull ? cw : null);
			}
			
			go = transform.SafeFindChildren("L_PH_skill").SafeGetGameObject();
			if (null != go && is_card)
			{
				goSkill_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_SKILL_FILE));
				go.transform.SafeAddChild(goSkill_);
				uiSkill_ = goSkill_.AddComponent<UICommonSkill>();
				uiSkill_.Init(is_notnull ? cw : null);
			}
			
			// 情報を付け加える.
			go = transform.SafeFindChildren("L_card").SafeGetGameObject();
			if (null != go)
			{
				goCardBg_ = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<UnityEngine.Object>(UI_CARD_BG_FILE));
				go.transform.SafeAddChild(goCardBg_);

				// The sprite is created even when is_notnull is false and then hidden, so cardSp_
				// still counts in UpdateCreated.
				cardSp_ = CardSpriteM.Create(go, cwb_);
				goLocCard_ = go;
				if (!is_notnull)
					cardSp_.gameObject.SetActive(false);
			}
			
			go = transform.SafeFindChildren("L_card_equip").SafeGetGameObject();
			if (null != go)
			{
				// 表示しないことを前提にする.
				bool is_loc_equip = false;

				if (is_loc_equip) equipSp_ = CardSpriteM.Create(go, is_equip ? cw.equip : null);

				// The equip anchor is kept as a reference and deactivated, because is_loc_equip is
				// false.
				goLocEquip_ = go;
				goLocEquip_.SetActive(is_loc_equip);
			}

            // 最新のリストを作成.
            if (is_mode_album && 0 > idxEvo_)
            {
                // Built only while idxEvo_ is negative, so scroll rebuilds keep the existing list
                // and the stepped index.
                CreateEvoList();
            }

            // Applies the button visibility right away instead of waiting for isDirty_.
            UpdateState();
        }
		
		/// <summary>
		/// ゲームオブジェクトを破棄します.
		/// </summary>
		private void DestroyUI()
		{
			GameObjectUtil.SafeDestroy(goRare_);
			GameObjectUtil.SafeDestroy(goScrollL_);
			GameObjectUtil.SafeDestroy(goScrollR_);
			GameObjectUtil.SafeDestroy(goLocked_);
			GameObjectUtil.SafeDestroy(goUnlocked_);
			GameObjectUtil.SafeDestroy(goDetail_);
			GameObjectUtil.SafeDestroy(goSkillLeader_);
			GameObjectUtil.SafeDestroy(goSkill_);
			GameObjectUtil.SafeDestroy(goCardBg_);

			// The anchors belong to the root prefab, so only the references are dropped here, not
			// the objects.
			goLocCard_ = null;
			goLocEquip_ = null;

			if (null != cardSp_)
			{
				GameObjectUtil.SafeDestroy(cardSp_.gameObject);
				cardSp_ = null;
			}
			if (null != equipSp_)
			{
				GameObjectUtil.SafeDestroy(equipSp_.gameObject);
				equipSp_ = null;
			}

			// Makes UpdateStay poll the rebuilt children again, which also moves the window back
			// into place.
			isCreated_ = false;
		}
		
		private void OnClickCB(EventBase _e)
		{
			// Events that arrive outside STAY are ignored completely, including the caller
			// callback; in STAY the callback runs after every event, even one this switch does not
			// handle.
			if (!step_.IsStep((int)STEP.STAY)) return;

			switch (_e.name)
			{
                // Flips the flag on the card object itself; the button swap happens in the next
                // UpdateState, and the save waits for UpdateClose.
                case UI_BTN_LOCKED_EVENT_NAME:
                case UI_BTN_UNLOCKED_EVENT_NAME:
                    {
                        // ロック処理　上の方のUpdateCloseとあわせて動く.
                        cwb_.SetLockFlg(!cwb_.isLock);
                        isDirty_ = true;
                    }
                    break;
				// 図鑑モードの左スクロール.
				case "BTN_DECK_SCROLL_L":
					// Stops at index 0; for example, idxEvo_ 1 goes to 0 and shows listEvo_[0].
					if (0 < idxEvo_)
					{
						idxEvo_ --;
						cwb_ = new CardWork(listEvo_[idxEvo_], 0, 1, 0);

						// The rebuild also recaptures isDefaultLock_ and parks the window off
						// screen again until UpdateCreated finds the new children ready.
						CreateUI();
					}
					break;
				// 図鑑モードの右スクロール.
				case "BTN_DECK_SCROLL_R":
					// Stops at the last index; with three ids, index 1 goes to 2 and a further
					// click does nothing.
					if (idxEvo_+1 < listEvo_.Count)
					{
						idxEvo_ ++;
						cwb_ = new CardWork(listEvo_[idxEvo_], 0, 1, 0);

						CreateUI();
					}
					break;
				
				case "BTN_UI_FADE":		// 背景.
					// カードワークを引き受けて消去.
                    _e.SetParam(UI_CARDWORK_PARAM_KEY, cwb_);
                    // Clearing the fade handler keeps further background clicks from reaching
                    // OnClickCB during the close.
                    param_.onClickFadeCB_ = null;

					step_.step = (int)STEP.CLOSE;
					break;
			}
            // 引数のコールバック処理.
            if (null != funcCB_) funcCB_(_e);
		}
	}
}
