namespace Sollanex {
	/// <summary>
	/// ゲームパラメータ種別: the "type" column of json/gameParam (the name is parsed).
	/// ID_TO_ISSUM is "" for a single-value type (one row, value in param1) and "SUM" for a
	/// table type, whose rows are gathered by their param1 (a JSON string: "1", "2", ...) with
	/// param2.. as the columns: TYPE_RANK (key rank: need exp, stamina limit, ...),
	/// TYPE_CARD_HAVE_LV (key level), TYPE_CARD_HAVE_INIT (key "0": card IDs),
	/// TYPE_LINK_FACEBOOK_REWARD (keys "0" and "1": category name, item ID, count).
	/// </summary>
	public static class GameType {
		//定義データ.
		public enum ID {
			TYPE_NULL,
			TYPE_GET_FP_FROM_FRIEND,
			TYPE_GET_FP_FROM_GUEST,
			TYPE_FRIEND_MAX,
			TYPE_RANK_INIT,
			TYPE_RANK_MAX,
			TYPE_RANK,
			TYPE_CRYSTAL_INIT,
			TYPE_STAMINA_INIT,
			TYPE_STAMINA_MAX,
			TYPE_STAMINA_RECOVER_TIME,
			TYPE_CORE_INIT,
			TYPE_SILVER_CORE_INIT,
			TYPE_GUILD_POINT_INIT,
			TYPE_RAID_POINT_INIT,
			TYPE_CARD_HAVE_LV_INIT,
			TYPE_CARD_HAVE_LV_MAX,
			TYPE_CARD_HAVE_LV,
			TYPE_CARD_HAVE_INIT,
			TYPE_SUPPORT_FRIEND_TIME,
			TYPE_INVITE_FRIEND_TIME,
			TYPE_SEND_GIFT_TIME,
			TYPE_ADD_OPPONENT_TIME,
			TYPE_OPPONENT_TIME,
			TYPE_BREAK_LV,
			TYPE_BREAK_CNT_MAX,
			TYPE_PVP_PLAYER_COMP_HP,
			TYPE_PVP_OPPONENT_COMP_HP_1,
			TYPE_PVP_OPPONENT_COMP_HP_2,
			TYPE_PVP_PLAYER_COMP_SP,
			TYPE_PVP_OPPONENT_COMP_SP,
			TYPE_PVP_OPPONENT_COMP_SP_WITH_WINNING,
			TYPE_PVP_OPPONENT_ADD_SP,
			TYPE_PVP_OPPONENT_ADD_SP_WITH_WINNING,
			TYPE_PVP_MAGIC_DMG_RESIST,
			TYPE_PVP_OPPONENT_PHYSICS_DEF_RATE,
			TYPE_PVP_PLAYER_PHYSICS_DEF_RATE,
			TYPE_PVP_PLAYER_MAGIC_DEF_RATE,
			TYPE_PVP_PLAYER_RECEIVE_ADD_DMG_WITH_WINNING,
			TYPE_STRENGTH_COEF_HP,
			TYPE_STRENGTH_COEF_ATK,
			TYPE_STRENGTH_COEF_INT,
			TYPE_STRENGTH_COEF_DEF,
			TYPE_STRENGTH_COEF_SP,
			TYPE_MAX_STRENGTH_DIFFER,
			TYPE_WIN_BONUS_MAX,
			TYPE_LINK_FACEBOOK_REWARD,
		}

		//集計種別(enum順).
		private static readonly string[] IDX_TO_ISSUM_TBL = new string[] {
			"",     // TYPE_NULL
			"",     // TYPE_GET_FP_FROM_FRIEND
			"",     // TYPE_GET_FP_FROM_GUEST
			"",     // TYPE_FRIEND_MAX
			"",     // TYPE_RANK_INIT
			"",     // TYPE_RANK_MAX
			"SUM",  // TYPE_RANK
			"",     // TYPE_CRYSTAL_INIT
			"",     // TYPE_STAMINA_INIT
			"",     // TYPE_STAMINA_MAX
			"",     // TYPE_STAMINA_RECOVER_TIME
			"",     // TYPE_CORE_INIT
			"",     // TYPE_SILVER_CORE_INIT
			"",     // TYPE_GUILD_POINT_INIT
			"",     // TYPE_RAID_POINT_INIT
			"",     // TYPE_CARD_HAVE_LV_INIT
			"",     // TYPE_CARD_HAVE_LV_MAX
			"SUM",  // TYPE_CARD_HAVE_LV
			"SUM",  // TYPE_CARD_HAVE_INIT
			"",     // TYPE_SUPPORT_FRIEND_TIME
			"",     // TYPE_INVITE_FRIEND_TIME
			"",     // TYPE_SEND_GIFT_TIME
			"",     // TYPE_ADD_OPPONENT_TIME
			"",     // TYPE_OPPONENT_TIME
			"",     // TYPE_BREAK_LV
			"",     // TYPE_BREAK_CNT_MAX
			"",     // TYPE_PVP_PLAYER_COMP_HP
			"",     // TYPE_PVP_OPPONENT_COMP_HP_1
			"",     // TYPE_PVP_OPPONENT_COMP_HP_2
			"",     // TYPE_PVP_PLAYER_COMP_SP
			"",     // TYPE_PVP_OPPONENT_COMP_SP
			"",     // TYPE_PVP_OPPONENT_COMP_SP_WITH_WINNING
			"",     // TYPE_PVP_OPPONENT_ADD_SP
			"",     // TYPE_PVP_OPPONENT_ADD_SP_WITH_WINNING
			"",     // TYPE_PVP_MAGIC_DMG_RESIST
			"",     // TYPE_PVP_OPPONENT_PHYSICS_DEF_RATE
			"",     // TYPE_PVP_PLAYER_PHYSICS_DEF_RATE
			"",     // TYPE_PVP_PLAYER_MAGIC_DEF_RATE
			"",     // TYPE_PVP_PLAYER_RECEIVE_ADD_DMG_WITH_WINNING
			"",     // TYPE_STRENGTH_COEF_HP
			"",     // TYPE_STRENGTH_COEF_ATK
			"",     // TYPE_STRENGTH_COEF_INT
			"",     // TYPE_STRENGTH_COEF_DEF
			"",     // TYPE_STRENGTH_COEF_SP
			"",     // TYPE_MAX_STRENGTH_DIFFER
			"",     // TYPE_WIN_BONUS_MAX
			"SUM",  // TYPE_LINK_FACEBOOK_REWARD
		};

		public static string ID_TO_ISSUM( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_ISSUM_TBL.Length ) ) ? IDX_TO_ISSUM_TBL[idx] : string.Empty;
		}
	}
}
