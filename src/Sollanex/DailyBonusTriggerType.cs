// Type:M_DailyBonus.
namespace Sollanex {
	/// <summary>
	/// When a login bonus starts for a user (dailyBonusParam "beginTriggerType", with
	/// "beginTriggerParam"); the server decides.
	/// </summary>
	public static class DailyBonusTriggerType {
		//定義データ.
		public enum ID {
			TYPE_NULL,			//空白.
			TYPE_ALWAYS,		//常時.
			TYPE_NEW_USER,		//新規登録時.
			TYPE_EVENT,			//イベント期間(eventID).
		}
	}
}
