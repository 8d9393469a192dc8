/*
 * Drives the summon top page and its part in the two-step summon tutorial. On enable it fills
 * every label from message tables and live item counts. While a tutorial flag is still unset, it
 * opens a tutorial message window and holds back the base enable until that window has loaded.
 * When the open animation finishes, a coroutine copies the button to press onto that window with a
 * finger pointer, so the copy is drawn above the window. windowInnerId links these steps, and
 * UISummon later calls OnSwitchTutorialWindowCoroutine to close the window before moving on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sollanex {
	public class SubUISummonTop : SubUISummon {
		[SerializeField]
		private GameObject PH_summonE;
		[SerializeField]
		private GameObject L_PH_btn_e;
		[SerializeField]
		private GameObject L_PH_btn_menu_1;

		/// <summary>
		/// Id of the tutorial message window opened in OnEnable. It is -1 whenever no tutorial step
		/// applies, and every coroutine here polls UIManager with this id.
		/// </summary>
		private int windowInnerId = -1;

		[SerializeField]
		private SummonTopLabels labels = new SummonTopLabels();
		[System.Serializable]
		private class SummonTopLabels{
			public UILabel title;
			public UILabel titleBackButton;
			public UILabel advancedSummonTitle;
			public UILabel advancedSummonText;
			public UILabel advancedSummonCost;
			public UILabel eCrystalNum;
			public UILabel normalSummonTitle;
			public UILabel normalSummonCost;
			public UILabel guildPointNum;
			public UILabel[] buttonsToDetail;
			public UILabel[] buttonsToNext;
		}

		protected override void  OnEnable (){
			if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON)){
				// Runs on every enable while the summon tutorial flag is unset, before any label
				// below is filled.
				Work.eCrystal.Calc("ITEM_ID_100001_00", 50);
			}

			SolviVik.SoundManager.SetVol(SoundID.ID.SE_ENV_SUMMON_01, 0.25f, 1f);

			labels.title.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			labels.titleBackButton.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM);
			labels.advancedSummonTitle.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_ADVANCED_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			labels.advancedSummonText.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_CREATE_ADVANCE", MsgType.ID.MSG_TYPE_SYSTEM);
			SummonParamData summonParam = SummonDataManager.GetSummonParam("SMN_ID_RARE_10201_001");
			string tmp = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_SUMMON_50", MsgType.ID.MSG_TYPE_SYSTEM);
			// ReplaceName first fills in the name of the summon's cost item, then ReplaceNum fills
			// in costNum; the guild point summon label below uses the same two-step fill.
			labels.advancedSummonCost.text = SolviVik.MsgManager.ReplaceNum(SolviVik.MsgManager.ReplaceName(tmp, new string[]{new ItemWork(summonParam.costItemID).GetItemName()}), new int[]{summonParam.costNum});
			labels.eCrystalNum.text = ItemManager.GetNum(ItemCategoryType.ID.CATE_CRYSTAL, ECrystalWork.ITEM_ID_FREE).ToString();
			labels.normalSummonTitle.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_NORMAL_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			summonParam = SummonDataManager.GetSummonParam("SMN_ID_NORMAL_10101_001");
			tmp = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_SUMMON_100", MsgType.ID.MSG_TYPE_SYSTEM);
			labels.normalSummonCost.text = SolviVik.MsgManager.ReplaceNum(SolviVik.MsgManager.ReplaceName(tmp, new string[]{new ItemWork(summonParam.costItemID).GetItemName()}), new int[]{summonParam.costNum});
			labels.guildPointNum.text = ItemManager.GetNum(ItemCategoryType.ID.CATE_GUILD_POINT, GuildPointWork.ITEM_ID).ToString();
			foreach(UILabel buttonToDetail in labels.buttonsToDetail){
				buttonToDetail.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_BTN_LABEL_TO_DETAIL", MsgType.ID.MSG_TYPE_SYSTEM);
			}
			foreach(UILabel buttonToNext in labels.buttonsToNext){
				buttonToNext.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_NEXT", MsgType.ID.MSG_TYPE_SYSTEM);
			}

			// Tutorial stages are checked in order: the summon tutorial first, then the card-edit
			// prompt. Once both flags are set, the page enables straight away.
			if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON)){
				windowInnerId = UIMessageWindowBatTutor.Open(0f, -300f, -1f, false, -20, 80, 100, true,
				                                             SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_SUMMON_2-1", MsgType.ID.MSG_TYPE_SCENARIO));
				// base.OnEnable is deferred until the tutorial window has loaded, so the page's
				// own opening starts only after windowInnerId refers to a loaded window.
				StartCoroutine(LoadTutorWindowCoroutine(() => {
					base.OnEnable();
				}));
			}else if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_GO_CARDEDIT)){
				windowInnerId = UIMessageWindowBatTutor.Open(-1f, false, -20, 80, 100, true,
				                                             SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_SUMMON_3-1", MsgType.ID.MSG_TYPE_SCENARIO),
				                                             SolviVik.MsgManager.GetText("MSG_ID_SCENARIO_SUMMON_3-2", MsgType.ID.MSG_TYPE_SCENARIO));
				StartCoroutine(LoadTutorWindowCoroutine(() => {
					base.OnEnable();
				}));

			}else{
				// Reset so that a window id from an earlier enable is not reused by
				// OnSwitchTutorialWindowCoroutine.
				windowInnerId = -1;
				base.OnEnable();
			}
		}

		private IEnumerator LoadTutorWindowCoroutine(EventDelegate.Callback callback){
			// Polls once per frame.
			while(!UIManager.IsLoaded(windowInnerId)){
				yield return null;
			}
			callback();
		}
		
		protected override void OnOpenAnimeFinished(){
			base.OnOpenAnimeFinished();
			
			// In the first stage, the summon button L_PH_btn_e is the click target while
			// PH_summonE is shown. In the second stage, L_PH_btn_menu_1 is both shown and clicked;
			// the card-edit flag is then set and the whole flag list is sent to the server with no
			// callback, so the next enable takes the no-tutorial branch.
			if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON)){
				StartCoroutine(TutorWindowCoroutine(L_PH_btn_e, PH_summonE));
			}else if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_GO_CARDEDIT)){
				StartCoroutine(TutorWindowCoroutine(L_PH_btn_menu_1));
				Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_GO_CARDEDIT, true);
				SolviVik.NetworkManager.Request_UpdateFlag(Work.flag.GetUserFlagList(), null);
			}
		}
		
		private IEnumerator TutorWindowCoroutine(GameObject _clickObject){
			// The same object serves as both the one shown and the one clicked.
			return TutorWindowCoroutine(_clickObject, _clickObject);
		}
		private IEnumerator TutorWindowCoroutine(GameObject _clickObject, GameObject _showObject){
			// Three waits run in order: the window is loaded, the finger prefab loaded by
			// UISummon.WaitLoadCoroutine exists, and the window has reached its last message.
			while(!UIManager.IsLoaded(windowInnerId)){
				yield return null;
			}
			UIMessageWindowBatTutor window = UIManager.GetUI(windowInnerId) as UIMessageWindowBatTutor;
			while(!SolviVik.ResourceManager.IsExist("Prefab/ui/battle/PH_window_click")){
				yield return null;
			}
			while(!window.isMaxMsgIdx){
				yield return null;
			}
			
			// The copy keeps the original's world position and rotation, so it overlays the real
			// control on the tutorial window.
			GameObject newShowObject = NGUITools.AddChild(window.gameObject, _showObject);
			newShowObject.transform.position = _showObject.transform.position;
			newShowObject.transform.rotation = _showObject.transform.rotation;
			// Depth offsets stack as shown copy +100, click copy +150 and finger +200, so the
			// finger draws over the click target, which draws over the shown copy.
			foreach(UIWidget widget in newShowObject.GetComponentsInChildren<UIWidget>(true)){
				widget.depth += 100;
			}
			GameObject finger;
			// When both objects are the same, the copy's buttons are switched on and the finger is
			// attached to it directly.
			if(_clickObject == _showObject){
				foreach(UIBtnBase btnBase in newShowObject.GetComponentsInChildren<UIBtnBase>(true)){
					btnBase.isEnableBtn = true;
				}
				finger = NGUITools.AddChild (newShowObject, SolviVik.ResourceManager.GetRes<GameObject>("Prefab/ui/battle/PH_window_click"));
			}else{
				// When the objects differ, colliders are stripped from the shown copy so that only
				// the separate click copy takes input.
				foreach(Collider collider in newShowObject.GetComponentsInChildren<Collider>(true)){
					Destroy(collider);
				}
				
				GameObject newClickObject = NGUITools.AddChild(window.gameObject, _clickObject);
				newClickObject.transform.position = _clickObject.transform.position;
				newClickObject.transform.rotation = _clickObject.transform.rotation;
				foreach(UIWidget widget in newClickObject.GetComponentsInChildren<UIWidget>(true)){
					widget.depth += 150;
				}
				finger = NGUITools.AddChild (newClickObject, SolviVik.ResourceManager.GetRes<GameObject>("Prefab/ui/battle/PH_window_click"));
			}
			foreach(UIWidget widget in finger.GetComponentsInChildren<UIWidget>(true)){
				widget.depth += 200;
			}
		}

		public IEnumerator OnSwitchTutorialWindowCoroutine(EventDelegate.Callback callback){
			// With no loaded tutorial window, the callback runs at once. Otherwise the window is
			// closed and the callback waits until it reports closed. UISummon.SwitchTutorialWindow
			// passes SwitchCrystalWindow here.
			if(!UIManager.IsLoaded(windowInnerId)){
				callback();
				yield break;
			}
			UIMessageWindowBatTutor window = UIManager.GetUI(windowInnerId) as UIMessageWindowBatTutor;
			window.Close();
			while(!window.isClosed){
				yield return null;
			}
			callback();
		}
	}
}
