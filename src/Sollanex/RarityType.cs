namespace Sollanex {
	/// <summary>
	/// レアリティ: the "rare" column of json/cardParam and the "name" key of json/cardRareParam.
	/// Ascending (the value orders and weights cards); UICommonCardRare indexes its badges by it.
	/// </summary>
	public static class RarityType {
		//定義データ.
		public enum ID {
			RARE_NULL		= 0,	//空白.
			NORMAL			= 1,	//N.
			RARE			= 2,	//R.
			SUPER_RARE		= 3,	//SR.
			ULTRA_RARE		= 4,	//UR.
			LEGEND			= 5,	//L.
		}

		//表示名のメッセージID(MSG_TYPE_SYSTEM, enum順).
		private static readonly string[] IDX_TO_RARENAME_TBL = new string[] {
			string.Empty,
			"MSG_ID_SYS_RARE_NORMAL",
			"MSG_ID_SYS_RARE_RARE",
			"MSG_ID_SYS_RARE_SUPER_RARE",
			"MSG_ID_SYS_RARE_ULTRA_RARE",
			"MSG_ID_SYS_RARE_LEGEND",
		};

		public static string ID_TO_RARENAME( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_RARENAME_TBL.Length ) ) ? IDX_TO_RARENAME_TBL[idx] : string.Empty;
		}
	}
}
