// Type:M_DailyBonus.
namespace Sollanex {
	/// <summary>
	/// Calendar layout of a login bonus (dailyBonusParam "uiType"). The UI name is the prefab base
	/// under Prefab/ui/loginBonus/ ("{name}_root") and forms the stamp locator "L_{name}_stamp".
	/// </summary>
	public static class DailyBonusUIType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//空白.
			TYPE_7DAYS,		//7日間.
			TYPE_28DAYS,	//28日間.
		}

		//UI名. 並びはenumと同じ.
		public static readonly string[] IDX_TO_UINAME_TBL = new string[] {
			"",
			"PH_loginbonus_7days",
			"PH_loginbonus_28days",
		};

		public static string ID_TO_UINAME( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_UINAME_TBL.Length ) ) ? ( IDX_TO_UINAME_TBL[idx] ) : ( string.Empty );
		}
	}
}
