namespace Sollanex {
	/// <summary>
	/// 言語種別. The value is what the server sends as "lang" and holds in the user's config.
	/// ID_TO_EXT is both the suffix of the message files and the text column of their rows;
	/// ID_TO_LOCALE is the engine's SystemLanguage name of the language.
	/// </summary>
	public static class LangType {
		//定義データ.
		public enum ID {
			MSG_LANG_TYPE_NULL	= 0,
			MSG_LANG_TYPE_JPN	= 1,	//日本語.
			MSG_LANG_TYPE_ENG	= 2,	//英語.
		}

		private static readonly string[] IDX_TO_EXT_TBL = new string[] {
			string.Empty,
			"jpn",
			"eng",
		};

		private static readonly string[] IDX_TO_LOCALE_TBL = new string[] {
			string.Empty,
			"Japanese",
			"English",
		};

		public static string ID_TO_EXT( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_EXT_TBL.Length ) ) ? IDX_TO_EXT_TBL[idx] : string.Empty;
		}

		public static string ID_TO_LOCALE( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_LOCALE_TBL.Length ) ) ? IDX_TO_LOCALE_TBL[idx] : string.Empty;
		}
	}
}
