// Type:M_DailyBonus.
namespace Sollanex {
	/// <summary>
	/// How the days of a login bonus are counted (dailyBonusParam "countType"); the server counts.
	/// </summary>
	public static class DailyBonusCountType {
		//定義データ.
		public enum ID {
			TYPE_NULL,			//空白.
			TYPE_TOTAL,			//累計ログイン日数.
			TYPE_CONTINUOUS,	//連続ログイン日数(途切れたら最初から).
		}
	}
}
