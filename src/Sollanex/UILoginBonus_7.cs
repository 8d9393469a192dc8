/*
 * Builds the 7-day login bonus: the window and stamp paths come from the TYPE_7DAYS name rather
 * than from the bonus data. After the base board is built, the header shows 7 days and describes
 * the card given on the last day, with its name, its rarity text and its skill name.
 */
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// ７日間のログインボーナス.
	/// </summary>
	public class UILoginBonus_7 : UILoginBonus {
		// ファイル名.
		protected override string uiWindowName {
			get {
				string uiName = DailyBonusUIType.ID_TO_UINAME(DailyBonusUIType.ID.TYPE_7DAYS);
				return "Prefab/ui/loginBonus/" + uiName + "_root.prefab";
			}
		}
		protected override string uiStampLocator {
			get {
				string uiName = DailyBonusUIType.ID_TO_UINAME(DailyBonusUIType.ID.TYPE_7DAYS);
				return "L_" + uiName + "_stamp";
			}
		}							// スタンプロケーター

		// メッセージ関係.
		private string MSG_WINDOW_TITLE {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_DAILY_BONUS_WINDOW_TITLE", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private string MSG_WINDOW_TEXT {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_COUNT_1ST_LOGIN_BONUS_1", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private string MSG_REWARD_TITLE {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STAT_NAME_AND_RARE", MsgType.ID.MSG_TYPE_SYSTEM); }
		}
		private string MSG_REWARD_TEXT {
			get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_COUNT_1ST_LOGIN_BONUS_2", MsgType.ID.MSG_TYPE_SYSTEM); }
		}

		/// <summary>
		/// ログインボーナス.
		/// </summary>
		protected override void CreateUI_LoginBonus() {
			base.CreateUI_LoginBonus();

			// The last entry of dayParamList is the final day, whose reward card is featured; with
			// 7 entries this reads index 6.
			ItemData itemData = bonusParam_.dayParamList[bonusParam_.dayParamList.Count - 1].loginReward;
			CardWork cardWork = new CardWork(itemData.idName, -1, 1, 0);
			Transform trans = loginBonusObj_.transform;
			trans.SafeFindChildren("label_title").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceNum(MSG_WINDOW_TITLE, 7);				// タイトル
			trans.SafeFindChildren("label_title_1").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceName(MSG_WINDOW_TEXT, cardWork.card.cardName);				// カード名
			// The card's rarity value is turned into a message key and then into text, so the card
			// name and the rarity both fill MSG_REWARD_TITLE.
			string rare = SolviVik.MsgManager.GetText(RarityType.ID_TO_RARENAME(cardWork.card.rare), MsgType.ID.MSG_TYPE_SYSTEM);
			trans.SafeFindChildren("label_card").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceName(MSG_REWARD_TITLE, cardWork.card.cardName, rare);				// カード名
			trans.SafeFindChildren("label_card_1").GetComponent<UILabel>().text = SolviVik.MsgManager.ReplaceName(MSG_REWARD_TEXT, cardWork.skill.skillName);				// カードスキル名
		}
	}
}
