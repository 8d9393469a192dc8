namespace Sollanex {
	/// <summary>
	/// メッセージ種別. MsgManager loads one table per type 1..9, in this order, from the text
	/// asset ID_TO_FILE gives, with "$$LANG_TYPE$$" replaced by LangType.ID_TO_EXT (e.g.
	/// json/Message/msgSystem_jpn). Each table is a JSON array of rows {name, jpn, eng}.
	/// </summary>
	public static class MsgType {
		//定義データ.
		public enum ID {
			MSG_TYPE_NULL		= 0,
			MSG_TYPE_SYSTEM		= 1,	//システム.
			MSG_TYPE_GAME		= 2,	//ゲーム.
			MSG_TYPE_CARD		= 3,	//カード.
			MSG_TYPE_CARD_SKILL	= 4,	//カードスキル.
			MSG_TYPE_ITEM		= 5,	//アイテム.
			MSG_TYPE_QUEST		= 6,	//クエスト.
			MSG_TYPE_AREA		= 7,	//エリア.
			MSG_TYPE_SCENARIO	= 8,	//シナリオ.
			MSG_TYPE_INFO		= 9,	//TIPS.
		}

		//ファイル名(enum順).
		private static readonly string[] IDX_TO_FILE_TBL = new string[] {
			null,
			"json/Message/msgSystem_$$LANG_TYPE$$",
			"json/Message/msgGame_$$LANG_TYPE$$",
			"json/Message/msgCard_$$LANG_TYPE$$",
			"json/Message/msgCardSkill_$$LANG_TYPE$$",
			"json/Message/msgItem_$$LANG_TYPE$$",
			"json/Message/msgQuest_$$LANG_TYPE$$",
			"json/Message/msgArea_$$LANG_TYPE$$",
			"json/Message/msgScenario_$$LANG_TYPE$$",
			"json/Message/msgInfo_$$LANG_TYPE$$",
		};

		/// <summary>
		/// Returns null for MSG_TYPE_NULL or a value outside the table.
		/// </summary>
		public static string ID_TO_FILE( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_FILE_TBL.Length ) ) ? IDX_TO_FILE_TBL[idx] : null;
		}
	}
}
