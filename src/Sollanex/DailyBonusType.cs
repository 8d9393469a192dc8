// Type:M_DailyBonus.
namespace Sollanex {
	/// <summary>
	/// What happens after the last day of a login bonus (dailyBonusParam "bonusType"); the server
	/// decides.
	/// </summary>
	public static class DailyBonusType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//空白.
			TYPE_ONCE,		//一巡で終了.
			TYPE_LOOP,		//最初の日に戻って繰り返す.
		}
	}
}
