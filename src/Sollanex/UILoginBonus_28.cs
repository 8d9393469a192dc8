/*
 * Builds the 28-day login bonus: the window and stamp paths come from the TYPE_28DAYS name rather
 * than from the name in the bonus data. After the base board is built, its title gets 28 and a
 * fixed description text.
 */
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// 28日間のログインボーナス.
	/// </summary>
	public class UILoginBonus_28 : UILoginBonus {
		// ファイル名.
		protected override string uiWindowName {
			get {
				string uiName = DailyBonusUIType.ID_TO_UINAME(DailyBonusUIType.ID.TYPE_28DAYS);
				return "Prefab/ui/loginBonus/" + uiName + "_root.prefab";
			}
		}
		protected override string uiStampLocator {
			get {
				string uiName = DailyBonusUIType.ID_TO_UINAME(DailyBonusUIType.ID.TYPE_28DAYS);
				return "L_" + uiName + "_stamp";
			}
		}							// スタンプロケーター

		// メッセージ関係.
		private string MSG_WINDOW_TITLE {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_WINDOW_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private string MSG_WINDOW_TEXT {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_MONTHLY_RESET_BONUS_LOGIN_TEXT_1", MsgType.ID.MSG_TYPE_SYSTEM); }
		}

		/// <summary>
		/// ログインボーナス.
		/// </summary>
		protected override void CreateUI_LoginBonus() {
			base.CreateUI_LoginBonus();
			Transform trans = loginBonusObj_.transform;
			// loginBonusObj_ exists only after base.CreateUI_LoginBonus returns, so the labels are
			// filled after that call.
			trans.SafeFindChildren("label_title").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceNum(MSG_WINDOW_TITLE, 28);				// タイトル
			trans.SafeFindChildren("label_title_1").GetComponent<UILabel>().text = MSG_WINDOW_TEXT;				// 説明文
		}
	}
}
