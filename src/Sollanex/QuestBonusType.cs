// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// Kinds of quest bonus (stageParam TYPE_BONUS param1, and the owned-bonus names the server
	/// sends per stage). The server judges them at quest end from the QUEST_END log; param5 onward
	/// of the bonus row are its condition parameters. Each kind appears once per stage.
	/// </summary>
	public static class QuestBonusType {
		//定義データ.
		public enum ID {
			QUEST_BONUS_TYPE_NULL,			//空白.
			QUEST_BONUS_TYPE_CLEAR,			//クリア.
			QUEST_BONUS_TYPE_NO_DEAD,		//味方が一人も倒れずにクリア.
			QUEST_BONUS_TYPE_EVALUATE,		//評価ポイントparam5以上でクリア.
			QUEST_BONUS_TYPE_CLEAR_COUNT,	//param5回クリア.
		}

		//ボーナス名のメッセージID(MSG_TYPE_QUEST). 並びはenumと同じ.
		public static readonly string[] IDX_TO_MSGID_TBL = new string[] {
			"",
			"MSG_ID_QUEST_BONUS_CLEAR",
			"MSG_ID_QUEST_BONUS_NO_DEAD",
			"MSG_ID_QUEST_BONUS_EVALUATE",
			"MSG_ID_QUEST_BONUS_CLEAR_COUNT",
		};

		public static string ID_TO_MSGID( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_MSGID_TBL.Length ) ) ? ( IDX_TO_MSGID_TBL[idx] ) : ( string.Empty );
		}
	}
}
