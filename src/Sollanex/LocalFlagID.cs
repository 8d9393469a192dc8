namespace Sollanex {
	/// <summary>
	/// ローカルフラグ (kept on the device only). The name is the key of json/localFlagParam,
	/// whose row gives the bit in FlagWork.
	/// </summary>
	public static class LocalFlagID {
		//定義データ.
		public enum ID {
			LOCAL_FLAG_NULL,							//空白.
			LOCAL_FLAG_FORCE_NAME_CHAGE_REQUEST,		//名前の強制変更要求.
			LOCAL_FLAG_BATTLE_STEP_1,					//バトルチュートリアル段階1.
			LOCAL_FLAG_BATTLE_STEP_2,					//バトルチュートリアル段階2.
			LOCAL_FLAG_BATTLE_STOP_ENEMY_ATK,			//敵の攻撃停止.
			LOCAL_FLAG_BATTLE_STOP_ENEMY_SKILL,			//敵のスキル停止.
			LOCAL_FLAG_BATTLE_STOP_PLAYER_ATK,			//自分の攻撃停止.
			LOCAL_FLAG_BATTLE_STOP_PLAYER_SKILL,		//自分のスキル停止.
			LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY,			//敵を選択不可.
			LOCAL_FLAG_BATTLE_NO_USE_ENEMY_SKILL,		//敵のスキル使用なし.
			LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL,		//自分のスキル使用なし.
			LOCAL_FLAG_BATTLE_PLAYER_NO_CRITICAL,		//自分のクリティカルなし.
		}

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }

		/// <summary>
		/// An unknown name gives LOCAL_FLAG_NULL.
		/// </summary>
		public static ID NAME_TO_ID( string _name ) {
			return SolviVik.EnumUtil.NameToEnum<ID>( _name, ID.LOCAL_FLAG_NULL );
		}
	}
}
