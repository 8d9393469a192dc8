// Type:M_Summon.
namespace Sollanex {
	/// <summary>
	/// Kind of summon (summonParam "type", and param3 of a summon drop table's header row).
	/// </summary>
	public static class SummonType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//空白.
			TYPE_NORMAL,	//ギルドポイント召喚.
			TYPE_RARE,		//クリスタル召喚.
			TYPE_TUTORIAL,	//チュートリアル召喚.
		}
	}
}
