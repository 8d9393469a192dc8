/*
 * Builds and drives the normal achievement (mission) screen. Create fills the sort labels and
 * picks the beginner or the normal setup. Either setup loads trophy entries into trophyData
 * through SetupData, chosen by dataType, then plays the opening tween. Claiming a reward goes from
 * GetAchievementReward to a network request, then ErrorCheck, then CreateCheckWindow. Closing the
 * check window rebuilds the list with the same dataType. The sort window rebinds dataType to one
 * of the four list modes. Both windows keep their spawned prefab in contentObject until the
 * reverse tween finishes and the trailing-underscore method destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SolviVik;

namespace Sollanex {
	public partial class UINormalAchievement : UIAchievement_Base {
		[System.Serializable]
		public class UiRoot {
			[SerializeField]	GameObject	UiFrameworkObject_;
			[SerializeField]	Transform	uiLocator_;
			[SerializeField]	UIBtn		SortBtn_;
			[SerializeField]	UILabel		titleLabel_;
			[SerializeField]	UILabel		btnLabel_;
			[SerializeField]	UILabel		btnExpLabel_;

			[SerializeField]	AchievementWindow	achievementWindow_ = new AchievementWindow();
			[SerializeField]	SortWindow			sortWindow_ = new SortWindow();
			[SerializeField]	CheckWindow			checkWindow_ = new CheckWindow();
			[SerializeField]	BackBtn				backBtn_ = new BackBtn();

			[System.Serializable]
			public class AchievementWindow {
				[SerializeField]	GameObject dragScrollObject_;
				[SerializeField]	GameObject gridObject_;
				[SerializeField]	UIGrid grid_;
				[SerializeField]	UIScrollViewPj scrollView_;
				[SerializeField]	UIScrollBar scrollBar_;
				[SerializeField]	UIPanel scrollPanel_;

				public GameObject dragScrollObject { get { return dragScrollObject_; } }
				public GameObject gridObject { get { return gridObject_; } }
				public UIGrid grid { get { return grid_; } }
				public UIScrollViewPj scrollView { get { return scrollView_; } }
				public UIScrollBar scrollBar { get { return scrollBar_; } }
				public UIPanel scrollPanel { get { return scrollPanel_; } }
			}

			[System.Serializable]
			public class SortWindow {
				[SerializeField]	Transform windowLocator_;
				[SerializeField]	UIGameFader bgFader_;

				/// <summary>
				/// Private and without SerializeField, so Unity does not serialize it; it only
				/// holds the instance spawned at runtime, and is null while the window is closed.
				/// </summary>
				GameObject contentObject_ = null;

				public Transform windowLocator { get { return windowLocator_; } }
				public UIGameFader bgFader { get { return bgFader_; } }
				public GameObject contentObject { get { return contentObject_; } set { contentObject_ = value; } }
			}

			[System.Serializable]
			public class CheckWindow {
				[SerializeField]	Transform windowLocator_;
				[SerializeField]	UIGameFader bgFader_;

				GameObject contentObject_ = null;

				public Transform windowLocator { get { return windowLocator_; } }
				public UIGameFader bgFader { get { return bgFader_; } }
				public GameObject contentObject { get { return contentObject_; } set { contentObject_ = value; } }
			}

			[System.Serializable]
			public class BackBtn {
				[SerializeField]	UIBtn btn_;
				[SerializeField]	UILabel menuTitle_;
				[SerializeField]	UILabel backLabel_;

				public UIBtn btn { get { return btn_; } }
				public UILabel menuTitle { get { return menuTitle_; } }
				public UILabel backLabel { get { return backLabel_; } }
			}

			/// <summary>
			/// Sleep and Active toggle the whole framework object; Create calls Active before
			/// building anything.
			/// </summary>
			public void Sleep() {
				UiFrameworkObject_.SetActive(false);
			}



			public void Active() {
				UiFrameworkObject_.SetActive(true);
			}
			public Transform uiLocator { get { return uiLocator_; } }
			public UIBtn SortBtn { get { return SortBtn_; } }
			public UILabel titleLabel { get { return titleLabel_; } }
			public UILabel btnLabel { get { return btnLabel_; } }
			public UILabel btnExpLabel { get { return btnExpLabel_; } }
			public AchievementWindow achievementWindow { get { return achievementWindow_; } }
			public SortWindow sortWindow { get { return sortWindow_; } }
			public CheckWindow checkWindow { get { return checkWindow_; } }
			public BackBtn backBtn { get { return backBtn_; } }
		}
		[System.Serializable]
		public class PrefabBox {
			[System.Serializable]
			public class AchievementWindow {
				[SerializeField]	GameObject notComplete_;
				[SerializeField]	GameObject complete_;
				[SerializeField]	GameObject getReward_;
				[SerializeField]	GameObject check_;
				[SerializeField]	GameObject btn_;
				[SerializeField]	GameObject newLabel_;
				[SerializeField]	GameObject infoWindow_;

				public GameObject notComplete { get { return notComplete_; } }
				public GameObject complete { get { return complete_; } }
				public GameObject getReward { get { return getReward_; } }
				public GameObject check { get { return check_; } }
				public GameObject btn { get { return btn_; } }
				public GameObject newLabel { get { return newLabel_; } }
				public GameObject infoWindow { get { return infoWindow_; } }
			}

			[System.Serializable]
			public class SortWindow {
				[SerializeField]	GameObject windowRoot_;
				[SerializeField]	GameObject sortBtn_;
				[SerializeField]	GameObject cancelBtn_;

				public GameObject windowRoot { get { return windowRoot_; } }
				public GameObject sortBtn { get { return sortBtn_; } }
				public GameObject cancelBtn { get { return cancelBtn_; } }
			}

			[System.Serializable]
			public class CheckWindow {
				[SerializeField]	GameObject windowRoot_;
				[SerializeField]	GameObject okBtn_;
				public GameObject windowRoot { get { return windowRoot_; } }
				public GameObject okBtn { get { return okBtn_; } }
			}

			[SerializeField] AchievementWindow	achievementWindow_ = new AchievementWindow();
			[SerializeField] SortWindow			sortWindow_ = new SortWindow();
			[SerializeField] CheckWindow		checkWindow_ = new CheckWindow();

			public AchievementWindow achievementWindow { get { return achievementWindow_; } }
			public SortWindow sortWindow { get { return sortWindow_; } }
			public CheckWindow checkWindow { get { return checkWindow_; } }
		}
		/// <summary>
		/// BEGINNER is -1 so that the sort-window loop over 0 to TYPE_MAX-1 (DEFAULT through
		/// UNACQUIRED, four entries) never offers it as a sort button.
		/// </summary>
		enum DATA_TYPE {
			BEGINNER = -1,

			DEFAULT,
			ALL,
			COMPLETE,
			UNACQUIRED,


			TYPE_MAX
		}

		/// <summary>
		/// Set in GetAchievementReward and read later by CreateCheckWindow, so it must stay
		/// unchanged while the reward request is in flight.
		/// </summary>
		AchievementBtn current_ = null; //押したボタン

		DATA_TYPE	dataType;

		static EventDelegate.Callback pb;
		static EventDelegate.Callback pc;

		/// <summary>
		/// Maps each of the four sortable modes to its button text; BEGINNER has no entry, so
		/// looking it up would throw KeyNotFoundException.
		/// </summary>
		Dictionary<DATA_TYPE, string> TypeToText = new Dictionary<DATA_TYPE, string>();

		List<TrophyWork>					trophyData = new List<TrophyWork>();
		/// <summary>
		/// Looked up by the button that was pressed when a reward is claimed; a button missing from
		/// it makes the lookup throw.
		/// </summary>
		Dictionary<AchievementBtn, TrophyWork>	btnToTrophy = new Dictionary<AchievementBtn, TrophyWork>();

		/// <summary>
		/// Drained one pair per frame in Update.
		/// </summary>
		Queue<KeyValuePair<CardSpriteM, ItemData>> creatingCardSprite = new Queue<KeyValuePair<CardSpriteM, ItemData>>();

		[SerializeField]	UiRoot		uiRoot_ = new UiRoot();
		[SerializeField]	PrefabBox	prefabBox_ = new PrefabBox();

		public UiRoot uiRoot { get { return uiRoot_; } }
		public PrefabBox prefabBox { get { return prefabBox_; } }

		/// <summary>
		/// アニメーションを必要なければこのまま消してしまって大丈夫。
		/// </summary>
		void SetupAnim() {
			// Both anim_root objects are moved to local x 1000 before the opening tween plays, and
			// the check window panel is placed one depth below UIDepth.PANEL.UI.
			uiRoot.uiLocator.FindChild("anim_root").SetLocalPositionX(1000);
			uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root").SetLocalPositionX(1000);
			uiRoot.checkWindow.windowLocator.GetComponent<UIPanel>().depth = UIDepth.PANEL.UI - 1;
		}

		public override void Create () {
			SetupAnim();
			uiRoot.Active();
			// Cleared first because Dictionary.Add throws on a duplicate key if Create runs again.
			TypeToText.Clear();

			TypeToText.Add(DATA_TYPE.DEFAULT, AchievementSequence.MSG_SORT_DEFAULT);
			TypeToText.Add(DATA_TYPE.ALL, AchievementSequence.MSG_SORT_ALL);
			TypeToText.Add(DATA_TYPE.COMPLETE, AchievementSequence.MSG_SORT_COMPLETE);
			TypeToText.Add(DATA_TYPE.UNACQUIRED, AchievementSequence.MSG_SORT_NOT_GET_REWARD);

			// Open and Close both fetch this UIPlayTweenPj with GetComponent, so it must exist
			// before either runs.
			NGUITools.AddMissingComponent<UIPlayTweenPj>(gameObject);

			uiRoot.backBtn.backLabel.text = AchievementSequence.MSG_BACK;

			// IsMineTutorial true leads to the normal, sortable list; otherwise the beginner list
			// is shown and the sort placeholder is hidden.
			if(Work.trophy.IsMineTutorial()) {
				CreateNormal();
			} else {
				CreateBeginner();
			}
		}
		void CreateBeginner() {
			CreateDataByBeginner();

			uiRoot.backBtn.btn.isEnableBtn = true;
			uiRoot.backBtn.menuTitle.text = AchievementSequence.MSG_BEGINER_MISSION;
			EventDelegate.Add(uiRoot.backBtn.btn.onClick, HomeBtn, true);

			uiRoot.uiLocator.SafeFindChildren("PH_sort").gameObject.SetActive(false);

			// Open is deferred through WaitForFrame with 4 instead of being called directly.
			StartCoroutine(AchievementSequence.WaitForFrame(4, Open));
		}
		void CreateNormal() {
			//初期データ作成
			CreateDataByDefault();

			SetSortBtnNameByDefault();

			uiRoot.backBtn.btn.isEnableBtn = true;
			uiRoot.backBtn.menuTitle.text = AchievementSequence.MSG_MISSION;
			EventDelegate.Add(uiRoot.backBtn.btn.onClick, HomeBtn, true);

			uiRoot.SortBtn.isEnableBtn = true;
			// Registered without the one-shot flag, so the sort window can be opened any number of
			// times.
			EventDelegate.Add(uiRoot.SortBtn.onClick, CreateSortWindow);

			StartCoroutine(AchievementSequence.WaitForFrame(4, Open));
		}
		void Open() {
			UIPlayTweenPj pt = gameObject.GetComponent<UIPlayTweenPj>();
			pt.Play(UIPlayTweenPj.PLAY_TYPE.PLAY_FORWARD, 0);
		}

		void CreateTitle() {
			var _uiRoot_backBtn_ = uiRoot.backBtn;
			_uiRoot_backBtn_.btn.isEnableBtn = true;
			uiRoot.backBtn.menuTitle.text = AchievementSequence.MSG_MISSION;
			EventDelegate.Add(_uiRoot_backBtn_.btn.onClick, HomeBtn, true);
		}

		void HomeBtn() {

			SceneManager.ReqNextScene(SceneType.ID.HOME);
		}

		/// <summary>
		/// _isForceInit is passed straight to GridInitialize; the first build forces it, while the
		/// rebuild after a claim passes false.
		/// </summary>
		void ReflectionData(bool _isForceInit) {
			uiRoot.achievementWindow.scrollView.GridInitialize(_isForceInit);
			StartCoroutine(ReflectionCoroutine());
		}

		void CreateData(bool _isForceInit) {
			SetupData();
			ReflectionData(_isForceInit);
		}
		void CreateDataByBeginner() {
			dataType = DATA_TYPE.BEGINNER;
			CreateData(true);
		}
		void CreateDataByDefault() {
			dataType = DATA_TYPE.DEFAULT;
			CreateData(true);
		}
		void CreateDataByAll() {
			dataType = DATA_TYPE.ALL;
			CreateData(true);
		}
		void CreateDataByComplete() {
			dataType = DATA_TYPE.COMPLETE;
			CreateData(true);
		}

		void CreateDataByUnacquired() {
			dataType = DATA_TYPE.UNACQUIRED;
			CreateData(true);
		}

		/// <summary>
		/// Rebuilds trophyData from scratch for the current dataType; every chain walk follows
		/// nextTrophyID until it is empty.
		/// </summary>
		void SetupData() {
			trophyData.Clear();
			switch(dataType) {
			case DATA_TYPE.BEGINNER:

				bool isCustomClear = true;
				foreach(var _trophyWork_ in Work.trophy.GetAllTutorialTrophyWork()) {
					// The flag ignores the trophy whose cond is "ACV_ROOT_TUTOR_CLEAR" and breaks
					// at the first uncleared one.
					if(!_trophyWork_.IsClear() && _trophyWork_.trophyParam.cond != "ACV_ROOT_TUTOR_CLEAR") {
						isCustomClear = false;
						break;
					}
				}

				//チュートリアルの実績データを渡す
				foreach(var _trophyWork_ in Work.trophy.GetAllTutorialTrophyWork()) {
					if(!_trophyWork_.IsMine()) {
						trophyData.Add(_trophyWork_);
					}
				}

				break;
			case DATA_TYPE.DEFAULT:
				//未取得の物を一番上にして、以降は取得と達成を繰り返す
				foreach(var _rootTrophyWork in Work.trophy.GetTrophyWorkFirst()) {
					var _trophyWork = _rootTrophyWork;
					while(true) {
						if(!_trophyWork.IsMine()) {
							trophyData.Add(_trophyWork);
							if(!_trophyWork.IsClear())
								break;
						}
						if(_trophyWork.nextTrophyID == string.Empty)
							break;
						_trophyWork = Work.trophy.GetTrophyWork(_trophyWork.nextTrophyID);
					}
				}

				break;

			case DATA_TYPE.ALL:
				//受注にかかわらず、実績全データを渡す
				trophyData = Work.trophy.GetAllTrophyWork();
				break;

			case DATA_TYPE.COMPLETE:
				//達成の判定つけは一個でも取得していない報酬があれば非表示
				foreach(var _rootTrophyWork in Work.trophy.GetTrophyWorkFirst()) {
					var _trophyWork = _rootTrophyWork;
					//未取得の報酬以外を渡す
					while(true) {
						if(_trophyWork.IsClear()) {
							if (_trophyWork.IsMine()) {
								trophyData.Add(_trophyWork);
							}
						} else {
							break;
						}
						if(_trophyWork.nextTrophyID == string.Empty)
							break;
						_trophyWork = Work.trophy.GetTrophyWork(_trophyWork.nextTrophyID);
					}
				}
				break;

			case DATA_TYPE.UNACQUIRED:
				// Same walk as COMPLETE with the ownership test inverted. For A (clear, mine), B
				// (clear, not mine), C (not clear), only B is added.
				foreach(var _rootTrophyWork in Work.trophy.GetTrophyWorkFirst()) {
					var _trophyWork = _rootTrophyWork;
					while(true) {
						if(_trophyWork.IsClear()) {
							if(!_trophyWork.IsMine()) {
								trophyData.Add(_trophyWork);
							}
						} else {
							break;
						}
						if(_trophyWork.nextTrophyID == string.Empty)
							break;
						_trophyWork = Work.trophy.GetTrophyWork(_trophyWork.nextTrophyID);
					}
				}
				break;
			}
		}

		void SetSortBtnNameByDefault() {
			SetSortBtnName(TypeToText[DATA_TYPE.DEFAULT]);
		}
		void SetSortBtnNameByAll() {
			SetSortBtnName(TypeToText[DATA_TYPE.ALL]);
		}
		void SetSortBtnNameByComplete() {
			SetSortBtnName(TypeToText[DATA_TYPE.COMPLETE]);
		}
		void SetSortBtnNameByUnacquired() {
			SetSortBtnName(TypeToText[DATA_TYPE.UNACQUIRED]);
		}
		/// <summary>
		/// The secondary label always shows MSG_SORT_ORDER, whatever mode is chosen.
		/// </summary>
		void SetSortBtnName(string _name) {
			uiRoot.btnLabel.text = _name;
			uiRoot.btnExpLabel.text = AchievementSequence.MSG_SORT_ORDER;
		}

		//コールバック
		void GetAchievementReward() {
			// Rank sync stays off while the claim runs; ErrorCheck turns it back on after a
			// failure, and DestroyCheckWindow does so after a success.
			UICommonPlayerStatus.SetSyncRank(false);

			current_ = AchievementBtn.currentBtn;
			var _param = btnToTrophy[current_].trophyParam;
			// Sends the trophy's cond and trophyID, and ErrorCheck receives the response.
			SolviVik.NetworkManager.Request_GetAchievementReward(_param.cond, _param.trophyID, ErrorCheck);
		}
		void ErrorCheck(BaseReceiver _receiver) {
			var _data = (ReceivedAchievementRewardData)ReceivedDataManager.Convert(_receiver);
			if(_data.IsReceiveFailed()) {
				// On failure only the event block panel and rank sync are reset; no window is
				// opened.
				AchievementSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.BG - 1, 0, 0);
				UICommonPlayerStatus.SetSyncRank(true);
			} else {
				CreateCheckWindow();
			}
		}

		//報酬受け取り時に表示される実績達成確認ウィンドウ
		void CreateCheckWindow() {
			AchievementSequence.PermitCommonUI();

			var _windowLocator = uiRoot.checkWindow.windowLocator;
			UIPlayTweenPj _winowPt = _windowLocator.gameObject.AddMissingComponent<UIPlayTweenPj>();
			// Stored in contentObject so DestroyCheckWindow and DestroyCheckWindow_ can find the
			// spawned window later.
			uiRoot.checkWindow.contentObject = NGUITools.AddChild(_windowLocator.gameObject, prefabBox.checkWindow.windowRoot);
			var _newWindowObject = uiRoot.checkWindow.contentObject;

			Transform _locator;
			UIBtn _btn;
			UILabel _label;
			string _text;

			//情報取得
			TrophyParamData _param = btnToTrophy[current_].trophyParam;

			// The bounce animation component is added here, and DestroyCheckWindow plays it before
			// the window closes.
			UIPlayAnimationPj _bounceAnimation = _newWindowObject.transform.SafeFindChildren("ef_btn").gameObject.AddComponent<UIPlayAnimationPj>();
			_bounceAnimation.SetAnimation(_newWindowObject.transform.SafeFindChildren("ef_btn").gameObject.GetComponent<Animation>());

			// Two card icons are built at depth 10: the main reward under L_card and the sub
			// reward under L_card_1.
			CardSpriteM _iconSprite = NGUITools.AddChild<CardSpriteM>(_newWindowObject.transform.SafeFindChildren("L_card").gameObject);
			_iconSprite.CreateBundle(_param.itemReward, CardSpriteBase.SIZE_TYPE.MEDIUM);
			_iconSprite.SetDepth(10);
			_iconSprite = NGUITools.AddChild<CardSpriteM>(_newWindowObject.transform.SafeFindChildren("L_card_1").gameObject);
			_iconSprite.CreateBundle(_param.itemSubReward, CardSpriteBase.SIZE_TYPE.MEDIUM);
			_iconSprite.SetDepth(10);

			_locator = uiRoot.checkWindow.contentObject.transform.FindChild("anim_root/text_text/label_title");
			_label = _locator.GetComponent<UILabel>();
			_label.text = _param.condText;

			_locator = uiRoot.checkWindow.contentObject.transform.FindChild("anim_root/text_text/label_text");
			_label = _locator.GetComponent<UILabel>();
			// Each reward is formatted as name plus " x" plus count, for example rewardName Gem
			// with num 5 gives "Gem x5", then substituted into MSG_REWARD_GET with the trophy
			// title.
			_text = MsgManager.ReplaceName(AchievementSequence.MSG_REWARD_GET, _param.title, _param.rewardName + " x" + _param.itemReward.num, _param.subRewardName + " x" + _param.itemSubReward.num);
			_label.text = _text;

			Transform _parent = NGUITools.AddChild(_newWindowObject.transform.FindChild("anim_root/L_PH_btn_common").gameObject, prefabBox.achievementWindow.btn).transform;
			_locator = _parent.FindChild("root/btn_common/Label_btn_common");
			_label = _locator.GetComponent<UILabel>();
			_locator = _parent.FindChild("root/btn_common");
			_btn = NGUITools.AddMissingComponent<UIBtn>(_locator.gameObject);
			_btn.isEnableBtn = true;
			_label.text = AchievementSequence.MSG_CLOSE;


			// One-shot, so the close handler runs once for this window instance.
			EventDelegate.Add(_btn.onClick, DestroyCheckWindow, true);

			_winowPt.Play(UIPlayTweenPj.PLAY_TYPE.PLAY_FORWARD, 0);
		}

		//同実績達成確認ウィンドウの閉じる時
		void DestroyCheckWindow() {
			var _newWindowPt = uiRoot.checkWindow.windowLocator.gameObject.GetComponent<UIPlayTweenPj>();
			var _bounceAnimation = uiRoot.checkWindow.contentObject.transform.SafeFindChildren("ef_btn").gameObject.GetComponent<UIPlayAnimationPj>();

			_bounceAnimation.Play(UIPlayAnimationPj.ANIMATION_TYPE.PLAY_FORWARD,0f);
			// Once the event block fade finishes, input is enabled again at BG-1.
			EventDelegate.Add(AchievementSequence.eventInvalidPanel.onFadeFinished, delegate{AchievementSequence.eventInvalidPanel.EventEnable(UIDepth.PANEL.BG - 1);}, true);
			EventDelegate.Add(_bounceAnimation.onFinished, delegate {
				EventDelegate.Add(_newWindowPt.onFinished,DestroyCheckWindow_, true);
				_newWindowPt.Play(UIPlayTweenPj.PLAY_TYPE.PLAY_REVERSE, 0);
				// Blocks input above the UI panel while the window tweens out.
				AchievementSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1, .8f, 0f, 15);
			}, true);

			UICommonPlayerStatus.SetSyncRank(true);
			// Rebuilds with the current dataType and without forcing grid initialization, so the
			// claimed trophy's new state shows in the list.
			CreateData(false);
		}
		void DestroyCheckWindow_() {
			NGUITools.Destroy(uiRoot.checkWindow.contentObject);
			uiRoot.checkWindow.contentObject = null;
		}

		//ソートウィンドウを開く
		void CreateSortWindow() {
			// Input is blocked just below the UI panel while the sort window is open.
			AchievementSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.UI - 1, 0, .8f, 15);
			var _windowLocator = uiRoot.checkWindow.windowLocator;
			// The tween played here and reversed in DestroySortWindow is the one on
			// checkWindow.windowLocator, so both windows share that UIPlayTweenPj.
			UIPlayTweenPj _windowPt = _windowLocator.gameObject.AddMissingComponent<UIPlayTweenPj>();
			uiRoot.sortWindow.contentObject = NGUITools.AddChild(uiRoot.sortWindow.windowLocator.gameObject, prefabBox.sortWindow.windowRoot);
			var _newWindowObject = uiRoot.sortWindow.contentObject;

			Transform _locator = _newWindowObject.transform.SafeFindChildren("label_title");
			_locator.GetComponent<UILabel>().text = AchievementSequence.MSG_SET_ORDER;

			UIBtn _btn;
			UILabel _label;
			for(int i = 0;i < (int)DATA_TYPE.TYPE_MAX;i++) {
				// Placeholders are named L_PH_btn_commonM_00 through L_PH_btn_commonM_03, one per
				// sortable mode.
				Transform _parent = _newWindowObject.transform.SafeFindChildren("L_PH_btn_commonM_0" + i.ToString());
				GameObject _newBtn = NGUITools.AddChild(_parent.gameObject, prefabBox.sortWindow.sortBtn);
				_locator = _newBtn.transform.SafeFindChildren("btn");
				_btn = _locator.gameObject.SafeAddComponent<UIBtn>();
				_btn.isEnableBtn = true;
				_label = _btn.transform.SafeFindChildren("label").GetComponent<UILabel>();

				// Added before the mode handlers, so each press starts closing the window, then
				// rebuilds the list, then relabels the sort button.
				EventDelegate.Add(_btn.onClick, DestroySortWindow);

				DATA_TYPE _dataType = EnumUtil.IdxToEnum<DATA_TYPE>(i);
				// The converted value must be one of the four TypeToText keys, or this lookup
				// throws.
				_label.text = TypeToText[_dataType];

				switch(_dataType) {
				case DATA_TYPE.DEFAULT:	
					EventDelegate.Add(_btn.onClick, CreateDataByDefault);
					EventDelegate.Add(_btn.onClick, SetSortBtnNameByDefault);
					break;
				case DATA_TYPE.ALL:
					EventDelegate.Add(_btn.onClick, CreateDataByAll);
					EventDelegate.Add(_btn.onClick, SetSortBtnNameByAll);
					break;
				case DATA_TYPE.COMPLETE:
					EventDelegate.Add(_btn.onClick, CreateDataByComplete);
					EventDelegate.Add(_btn.onClick, SetSortBtnNameByComplete);
					break;
				case DATA_TYPE.UNACQUIRED:
					EventDelegate.Add(_btn.onClick, CreateDataByUnacquired);
					EventDelegate.Add(_btn.onClick, SetSortBtnNameByUnacquired);
					break;
				}
			}

			{
				Transform _parent = _newWindowObject.transform.SafeFindChildren("L_PH_btn_close");
				GameObject _newBtn = NGUITools.AddChild(_parent.gameObject, prefabBox.sortWindow.cancelBtn);

				_newBtn = _newBtn.transform.SafeFindChildren("btn").gameObject;
				_btn = NGUITools.AddMissingComponent<UIBtn>(_newBtn);
				_btn.isEnableBtn = true;
				// The cancel button only closes the window and leaves dataType and the list
				// unchanged.
				EventDelegate.Add(_btn.onClick, DestroySortWindow);
			}
			
			_windowPt.Play(UIPlayTweenPj.PLAY_TYPE.PLAY_FORWARD, 0);
		}

		//ソートウィンドウを閉じる
		void DestroySortWindow() {
			var _windowPt = uiRoot.checkWindow.windowLocator.gameObject.GetComponent<UIPlayTweenPj>();
			// One-shot, so the content is destroyed once, after the reverse tween finishes.
			EventDelegate.Add(_windowPt.onFinished, DestroySortWindow_, true);
			AchievementSequence.eventInvalidPanel.EventBlock(UIDepth.PANEL.UI + 1, 1f, 0f, 15);

			EventDelegate.Add(AchievementSequence.eventInvalidPanel.onFadeFinished, delegate { AchievementSequence.eventInvalidPanel.EventEnable(UIDepth.PANEL.BG - 1); }, true);

			_windowPt.Play(UIPlayTweenPj.PLAY_TYPE.PLAY_REVERSE, 0);
		}
		void DestroySortWindow_() {
			NGUITools.Destroy(uiRoot.sortWindow.contentObject);
			uiRoot.sortWindow.contentObject = null;
		}
		protected override void Update() {
			base.Update();

			// At most one queued card sprite is built per frame, which spreads bundle creation
			// across frames.
			if(creatingCardSprite.Count > 0) {
				KeyValuePair<CardSpriteM, ItemData> _drowkeyData = creatingCardSprite.Dequeue();
				_drowkeyData.Key.CreateBundle(_drowkeyData.Value);
			}
		}

		void Back() {
			SceneManager.ReqNextScene(SceneType.ID.HOME);
		}
		/// <summary>
		/// The callback is added one-shot to the screen's own tween and runs after the reverse play
		/// finishes.
		/// </summary>
		public override void Close(EventDelegate.Callback _callback) {
			var _ptMine = gameObject.GetComponent<UIPlayTweenPj>();

			EventDelegate.Add(_ptMine.onFinished, _callback ,true);
			_ptMine.Play(UIPlayTweenPj.PLAY_TYPE.PLAY_REVERSE, 0);
		}

		public override void Destroy (EventDelegate.Callback _callback) { 
		}
	}
}
