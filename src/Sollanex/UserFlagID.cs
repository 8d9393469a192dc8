namespace Sollanex {
	/// <summary>
	/// ユーザーフラグ (saved on the server). The name is the key of json/userFlagParam, whose
	/// row gives the bit in FlagWork; the enum value itself is not stored anywhere.
	/// </summary>
	public static class UserFlagID {
		//定義データ.
		public enum ID {
			USER_FLAG_NULL,							//空白.
			USER_FLAG_SCENARIO_PROLOGUE,			//プロローグ済み.
			USER_FLAG_SCENARIO_OPENING,				//オープニング済み.
			USER_FLAG_TUTORIAL_BATTLE_1,			//バトルチュートリアル1.
			USER_FLAG_TUTORIAL_BATTLE_2,			//バトルチュートリアル2.
			USER_FLAG_TUTORIAL_BATTLE_3,			//バトルチュートリアル3.
			USER_FLAG_TUTORIAL_BACK_HOME,			//ホームに戻る.
			USER_FLAG_TUTORIAL_NAME_SET,			//名前入力.
			USER_FLAG_TUTORIAL_GO_SUMMON,			//召喚へ.
			USER_FLAG_TUTORIAL_SUMMON,				//召喚.
			USER_FLAG_TUTORIAL_GO_CARDEDIT,			//カード編集へ.
			USER_FLAG_TUTORIAL_CARD_TOP,			//カードトップ.
			USER_FLAG_TUTORIAL_CARD_EDIT_DECK,		//デッキ編集.
			USER_FLAG_TUTORIAL_END,					//チュートリアル終了.
			USER_FLAG_LINK_FACEBOOK,				//Facebook連携済み.
			USER_FLAG_LINK_FB_PHANTOM,				//Facebook連携カード受け取り済み.
		}

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }

		/// <summary>
		/// An unknown name gives USER_FLAG_NULL.
		/// </summary>
		public static ID NAME_TO_ID( string _name ) {
			return SolviVik.EnumUtil.NameToEnum<ID>( _name, ID.USER_FLAG_NULL );
		}
	}
}
