/*
 * Fills the summon mode window's texts and, during the summon tutorial, builds a guided overlay on
 * the fade window. UISummon sets the mode through SwitchCrystalSummonMode or
 * SwitchGuildPointSummonMode before switching to this window. Each of these writes the title and a
 * cost explanation from the matching summon parameters. When the open animation ends and the
 * summon tutorial flag is unset, copies of the main UI and of one button are placed on the fade
 * window; only the button copy is enabled, and a finger points at it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sollanex {
	public class SubUISummonWindow : SubUISummon {
		[SerializeField]
		private GameObject mainUI;
		[SerializeField]
		private GameObject L_PH_btn_common_3;

		[SerializeField]
		private SummonWindowLabels labels = new SummonWindowLabels();
		[System.Serializable]
		private class SummonWindowLabels{
			public UILabel title;
			public UILabel titleBackButton;
			public UILabel summonTitle;
			public UILabel summonExplanation;
		}

		protected override void OnEnable (){
			labels.title.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			labels.titleBackButton.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM);
			base.OnEnable ();
		}

		protected override void OnOpenAnimeFinished(){
			base.OnOpenAnimeFinished();
			
			if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON)){
				StartCoroutine(FadeWindowCoroutine());
			}
		}

		/// <summary>
		/// The fade window is the one UISummon opens at start during the summon tutorial. The
		/// finger prefab is loaded by UISummon.WaitLoadCoroutine and is polled here until present.
		/// </summary>
		private IEnumerator FadeWindowCoroutine(){
			UIFadeWindow window = UIManager.GetUI(UIName.ID.FADE_WINDOW) as UIFadeWindow;
			while(!SolviVik.ResourceManager.IsExist("Prefab/ui/battle/PH_window_click")){
				yield return null;
			}
			
			// Only rotation is copied from mainUI for this copy; unlike the button copy below, its
			// position is not set here.
			GameObject newShowObject = NGUITools.AddChild(window.gameObject, mainUI);
			newShowObject.transform.rotation = mainUI.transform.rotation;
			foreach(UIWidget widget in newShowObject.GetComponentsInChildren<UIWidget>(true)){
				widget.depth += 100;
			}
			// Every button in the main UI copy is disabled and relabelled as the mass summon, with
			// 10 filled into the text.
			foreach(UIBtnBase btnBase in newShowObject.GetComponentsInChildren<UIBtnBase>(true)){
				btnBase.isEnableBtn = false;
				btnBase.SetText(SolviVik.MsgManager.ReplaceNum(SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_BTN_LABEL_MASS_SUMMON", MsgType.ID.MSG_TYPE_SYSTEM), new int[]{10}));
			}
			// Both copies are kept in the inherited addedObjects list.
			addedObjects.Add(newShowObject);
			
			// The button copy takes the position, rotation and scale of L_PH_btn_common_3. It sits
			// at +150 depth above the main copy, is enabled and labelled as one summon, and
			// carries the finger at +200.
			GameObject newClickObject = NGUITools.AddChild(window.gameObject, L_PH_btn_common_3);
			newClickObject.transform.position = L_PH_btn_common_3.transform.position;
			newClickObject.transform.rotation = L_PH_btn_common_3.transform.rotation;
			newClickObject.transform.localScale = L_PH_btn_common_3.transform.localScale;
			foreach(UIWidget widget in newClickObject.GetComponentsInChildren<UIWidget>(true)){
				widget.depth += 150;
			}
			foreach(UIBtnBase btnBase in newClickObject.GetComponentsInChildren<UIBtnBase>(true)){
				btnBase.isEnableBtn = true;
				btnBase.SetText(SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_BTN_LABEL_ONE_SUMMON", MsgType.ID.MSG_TYPE_SYSTEM));
			}
			GameObject finger = NGUITools.AddChild (newClickObject, SolviVik.ResourceManager.GetRes<GameObject>("Prefab/ui/battle/PH_window_click"));
			foreach(UIWidget widget in finger.GetComponentsInChildren<UIWidget>(true)){
				widget.depth += 200;
			}
			addedObjects.Add(newClickObject);
		}

		public void SwitchCrystalSummonMode(){
			labels.summonTitle.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_ADVANCED_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			SummonParamData summonParam = SummonDataManager.GetSummonParam("SMN_ID_RARE_10201_001");
			// Numbers are filled in this order: costNum, the owned count of the cost item, and
			// owned divided by costNum using integer division. For example, a cost of 5 with 23
			// owned gives 4. costNum must be nonzero. Only this crystal mode puts a header text in
			// front.
			labels.summonExplanation.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_WINDOW_ADVANCED_SUMMON_HEDDER_TEXT", MsgType.ID.MSG_TYPE_SYSTEM)
				+ SolviVik.MsgManager.ReplaceNum(SolviVik.MsgManager.ReplaceName(SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_WINDOW_COMMON_TEXT", MsgType.ID.MSG_TYPE_SYSTEM), new string[]{new ItemWork(summonParam.costItemID).GetItemName()}),
				                                new int[]{summonParam.costNum, ItemManager.GetNum(summonParam.costItemCate, summonParam.costItemID), ItemManager.GetNum(summonParam.costItemCate, summonParam.costItemID) / summonParam.costNum});
		}
		public void SwitchGuildPointSummonMode(){
			labels.summonTitle.text = SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_NORMAL_SUMMON_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			SummonParamData summonParam = SummonDataManager.GetSummonParam("SMN_ID_NORMAL_10101_001");

			// Same fill as the crystal mode, without the header text.
			labels.summonExplanation.text = SolviVik.MsgManager.ReplaceNum(SolviVik.MsgManager.ReplaceName(SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_WINDOW_COMMON_TEXT", MsgType.ID.MSG_TYPE_SYSTEM), new string[]{new ItemWork(summonParam.costItemID).GetItemName()}),
			                                                              new int[]{summonParam.costNum, ItemManager.GetNum(summonParam.costItemCate, summonParam.costItemID), ItemManager.GetNum(summonParam.costItemCate, summonParam.costItemID) / summonParam.costNum});
		}
	}
}
