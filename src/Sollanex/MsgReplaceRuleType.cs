namespace Sollanex {
	/// <summary>
	/// メッセージ置換ルール: the "type" of each replace parameter the server sends (as this
	/// number) with a friend activity or a message. MsgReplaceManager turns the "value" into a
	/// name by it.
	/// </summary>
	public static class MsgReplaceRuleType {
		//定義データ.
		public enum ID {
			REPLACE_TYPE_NULL			= 0,
			REPLACE_TYPE_CARD_NAME		= 1,	//カードID -> カード名.
			REPLACE_TYPE_ITEM_NAME		= 2,	//アイテムID -> アイテム名.
			REPLACE_TYPE_MSG_DATA		= 3,	//メッセージID -> テキスト.
			REPLACE_TYPE_ACV_NAME		= 4,	//実績ID -> 実績名.
			REPLACE_TYPE_ACV_AREA		= 5,	//実績ID -> クリアしたステージ名.
			REPLACE_TYPE_FRIEND_NAME	= 6,	//フレンドID -> フレンド名.
		}
	}
}
