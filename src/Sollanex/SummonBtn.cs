/*
 * Handles the summon screen's buttons. Each public handler is gated by isUsable and clears it at
 * once, so one tap is handled until Activate runs again; most also require a specific UISummon
 * sub-UI. Opening a summon window assigns summonId, which loads its params and relabels both
 * buttons. The demo handlers check the cost item and bag space, then request one or summonNum2_10
 * summons. When a check fails, a message window opens whose callback calls Activate.
 */
namespace Sollanex {
	using UnityEngine;

	public class SummonBtn : MonoBehaviour {
		/// <summary>
		/// Used while the tutorial summon flag is not set; its mass count is fixed at 10.
		/// </summary>
		private const string TUTORIAL_SUMMON_ID = "SMN_ID_TUTORIAL_01";

		[SerializeField]
		private UIBtnBase summon1Button = null;
		[SerializeField]
		private UIBtnBase summon2_10Button = null;

		private string _summonId = null;
		private SummonParamData _summonParam = null;

		private string summonId {
			get { return _summonId; }
			// Assigning summonId loads the matching params and relabels the buttons, so it must
			// happen before a demo handler reads summonParam.
			set {
				_summonId = value;
				_summonParam = SummonDataManager.GetSummonParam(value);
				UpdateSummonButton();
			}
		}
		private SummonParamData summonParam {
			get { return _summonParam; }
		}
		/// <summary>
		/// Pull count for the mass button, from 2 to 10.
		/// </summary>
		private int summonNum2_10 = 0;

		private bool isUsable = false;
		private void Awake () {
			// Input stays blocked until Activate is called.
			isUsable = false;
		}

		// Use this for initialization
		private void Start () {
			// Enabling the buttons does not open input; isUsable still gates every handler.
			summon1Button.isEnableBtn = true;
			summon2_10Button.isEnableBtn = true;
		}

		public void Activate () {
			isUsable = true;
		}

		private void UpdateSummonButton () {
			summon1Button.SetText(SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_BTN_LABEL_ONE_SUMMON", MsgType.ID.MSG_TYPE_SYSTEM));
			if (summonId == TUTORIAL_SUMMON_ID) {
				// The tutorial always shows 10, whatever the player owns.
				summonNum2_10 = 10;
			} else {
				// The count is owned items divided by the cost per pull, truncated, then clamped.
				// For example, 35 owned at cost 5 gives 7, 3 gives 0 and then 2, and 100 gives 20
				// and then 10.
				summonNum2_10 = Mathf.Clamp((ItemManager.GetNum(summonParam.costItemCate, summonParam.costItemID) / summonParam.costNum), 2, 10);
			}
			// The mass label gets the computed count through ReplaceNum.
			summon2_10Button.SetText(SolviVik.MsgManager.ReplaceNum(SolviVik.MsgManager.GetText("MSG_ID_SYS_SUMMON_BTN_LABEL_MASS_SUMMON", MsgType.ID.MSG_TYPE_SYSTEM), summonNum2_10));
		}

		public void Back () {
			if (false == isUsable) return;
			// Leaving for HOME is only allowed from the TOP sub-UI.
			if (SubUISummon.SubUI.TOP != SolviVik.SingletonMonoBehaviour<UISummon>.instance.activeSubUI) return;
			isUsable = false;
			SceneManager.ReqNextScene(SceneType.ID.HOME);
		}
		public void SwitchTop () {
			if (false == isUsable) return;
			isUsable = false;
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchTop();
		}
		public void SwitchCrystalWindow () {
			if (false == isUsable) return;
			if (SubUISummon.SubUI.TOP != SolviVik.SingletonMonoBehaviour<UISummon>.instance.activeSubUI) return;
			isUsable = false;
			// With the tutorial flag set, the crystal summon opens. Otherwise the tutorial window
			// opens with the tutorial ID.
			if (Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON)) {
				summonId = "SMN_ID_RARE_10201_001";
				SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchCrystalWindow();
			} else {
				summonId = TUTORIAL_SUMMON_ID;
				SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchTutorialWindow();
			}
		}
		public void SwitchGuildPointWindow () {
			if (false == isUsable) return;
			if (SubUISummon.SubUI.TOP != SolviVik.SingletonMonoBehaviour<UISummon>.instance.activeSubUI) return;
			isUsable = false;
			// The guild point summon ID is set before the window opens, so the labels are already
			// updated.
			summonId = "SMN_ID_NORMAL_10101_001";
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchGuildPointWindow();
		}

		private void ShowNotEnoughCostItemWindow (string costItemName) {
			UIMessageWindow.Open(
				UIMessageWindow.BTN_MODE.NONE,
				string.Empty,
				SolviVik.MsgManager.ReplaceName(SolviVik.MsgManager.GetText("MSG_ID_SYS_NOT_ENOUGH_SOMETHING", MsgType.ID.MSG_TYPE_SYSTEM), costItemName),
				string.Empty,
				string.Empty,
				true,
				true,
				(SolviVik.EventBase e) => {
					// Closing the window re-enables input, because the handler cleared isUsable
					// before showing it.
					Activate ();
				}
			);
		}
		private void ShowBagOverWindow () {
			UIMessageWindow.Open(
				UIMessageWindow.BTN_MODE.NONE,
				string.Empty,
				SolviVik.MsgManager.GetText("MSG_ID_SYS_BAG_OVER_CANNOT_ADD_CARD", MsgType.ID.MSG_TYPE_SYSTEM),
				string.Empty,
				string.Empty,
				true,
				true,
				(SolviVik.EventBase e) => {
					Activate ();
				}
			);
		}
		public void SwitchSummonDemo1 () {
			if (false == isUsable) return;
			// A single summon is only allowed from the WINDOW sub-UI.
			if (SubUISummon.SubUI.WINDOW != SolviVik.SingletonMonoBehaviour<UISummon>.instance.activeSubUI) return;
			isUsable = false;
			// The cost is passed as a negative change; if the check fails, the not-enough window
			// shows the cost item's name.
			if (false == ItemManager.IsCalcEx(summonParam.costItemCate, summonParam.costItemID, -summonParam.costNum)) {
				ShowNotEnoughCostItemWindow(new ItemWork(summonParam.costItemID).GetItemName());
				return;
			}
			
			if (false == Work.bag.isLessThanBagCountLimitx) {
				ShowBagOverWindow();
				return;
			}
			
			// Here the demo view opens before the request is sent; the mass path uses the opposite
			// order.
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchDemo();
			Work.summon.SummonRequest(summonId, 1);
		}
		public void SwitchSummonDemo2_10 () {
			if (false == isUsable) return;
			if (SubUISummon.SubUI.WINDOW != SolviVik.SingletonMonoBehaviour<UISummon>.instance.activeSubUI) return;
			isUsable = false;

			// The total cost is cost times count. For example, 5 per pull and 7 pulls check a
			// change of -35.
			if (false == ItemManager.IsCalcEx(summonParam.costItemCate, summonParam.costItemID, -summonParam.costNum * summonNum2_10)) {
				ShowNotEnoughCostItemWindow(new ItemWork(summonParam.costItemID).GetItemName());
				return;
			}
			
			if (false == Work.bag.isLessThanBagCountLimitx) {
				ShowBagOverWindow();
				return;
			}
			
			Work.summon.SummonRequest(summonId, summonNum2_10);
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchDemo();
		}
		public void SkipDemo () {
			if (false == isUsable) return;
			isUsable = false;
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SkipDemo();
		}
		public void FinishResult () {
			if (false == isUsable) return;
			isUsable = false;
			// One item or none goes back to TOP; more items open the full result list.
			if (Work.summon.summonData.summonedItemList.Count <= 1) {
				SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchTop();
			} else {
				SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchResultAll(false);
			}
		}
		public void SwitchCrystalDetail () {
			if (false == isUsable) return;
			isUsable = false;
			// Details use fixed summon IDs, not the current summonId.
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchDetail("SMN_ID_RARE_10201_001");
		}
		public void SwitchGuildPointDetail () {
			if (false == isUsable) return;
			isUsable = false;
			SolviVik.SingletonMonoBehaviour<UISummon>.instance.SwitchDetail("SMN_ID_NORMAL_10101_001");
		}
	}
}
