// Type:M_Summon.
namespace Sollanex {
	/// <summary>
	/// Summon kind, read from summonParam "type" and from the summon drop table (param3 of its
	/// PARAM_DATA row). TYPE_NULL is the fallback for an unknown name.
	/// </summary>
	public static class SummonType {
		//定義データ.
		public enum ID {
			TYPE_NULL,	//空白.
			NORMAL,		//通常召喚(ギルドポイント).
			RARE,		//レア召喚(eクリスタル).
			TUTORIAL,	//チュートリアル召喚.
		}
	}
}
