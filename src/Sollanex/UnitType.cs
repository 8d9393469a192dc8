namespace Sollanex {
	/// <summary>
	/// 陣営。カードの種類(BattleWorkCardBase.CARD_TYPE)と数値で比べられるので、相手はどのカードの種類とも重ならない値
	/// </summary>
	public static class UnitType {
		//定義データ.
		public enum ID {
			OPPONENT = -1,	//相手.
		}
	}
}
