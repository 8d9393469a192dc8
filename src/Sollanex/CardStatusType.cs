namespace Sollanex {
	/// <summary>
	/// カードのステータスタイプ: the "statusType" column of json/cardParam. The order follows the
	/// icons of UICommonCardStatusType.URL_TBL.
	/// </summary>
	public static class CardStatusType {
		//定義データ.
		public enum ID {
			STATUS_TYPE_NULL,	//空白.
			NORMAL,				//標準.
			ATTACKER,			//攻撃(ATK).
			MAGICIAN,			//魔力(INT).
			MAGIC_BALANCE,		//魔力バランス.
			ATTACK_BALANCE,		//攻撃バランス.
			TANK,				//体力(HP).
			DEFENDER,			//防御(DEF).
			MENTALIST,			//精神(MND).
			SPEEDER,			//素早さ(SPD).
		}
	}
}
