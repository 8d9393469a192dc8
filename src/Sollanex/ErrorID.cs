namespace Sollanex {
	/// <summary>
	/// エラーID.
	/// The enum value is the code on the wire: the server sends it as the "error" field of its
	/// reply and ConnectionBase casts that number straight to ID, so the server must send only
	/// the values below. The same number is shown to the player as the error code.
	///   0          no error
	///   1 .. 99    found by the client (no server code)
	///   1000 ..    server codes
	/// Each row of ROW_TBL gives the category (ErrorCategory.ID) and command (ErrorCommand.ID)
	/// that ErrorManager reads through ID_TO_CATE / ID_TO_CMD.
	/// </summary>
	public static class ErrorID {
		//定義データ.
		public enum ID {
			ERR_ID_NULL							= 0,		//エラーなし.

			//▽クライアント.
			ERR_ID_NET_LOST_ERROR				= 1,		//通信不能(リトライ切れ).
			ERR_ID_FIND_ALTERED					= 2,		//端末時刻の改ざん.

			//▽サーバー.
			ERR_ID_SVR_SOMETHING				= 1000,		//サーバー側の不明なエラー.
			ERR_ID_SVR_USER_NOT_FOUND			= 1001,		//ユーザーが見つからない.
			ERR_ID_SVR_FAILED_CREATE_USER		= 1002,		//ユーザー作成失敗.
			ERR_ID_SVR_ON_MAINTENANCE			= 1003,		//メンテナンス中.
			ERR_ID_SVR_VER_CHANGED				= 1004,		//アプリのバージョンが古い.
			ERR_ID_SVR_HASH_DISCORD				= 1005,		//引き継ぎパスワード不一致.
			ERR_ID_SVR_HASH_NOT_FOUND			= 1006,		//引き継ぎパスワード未設定.
			ERR_ID_SVR_COST_NOT_ENOUGH			= 1010,		//コスト不足.
			ERR_ID_SVR_DECKCOST_OVER			= 1011,		//デッキコスト超過.
			ERR_ID_SVR_HAVELIMIT				= 1012,		//所持上限.
			ERR_ID_SVR_PURCHASE_OVER			= 1020,		//課金上限超過.
			ERR_ID_SVR_PURCHASE_CANCELED		= 1021,		//課金キャンセル.
			ERR_ID_SVR_PURCHASE_NOT_FOUND		= 1022,		//課金データなし.
			ERR_ID_SVR_PLATFORM_UNKNOWN			= 1023,		//不明なプラットフォーム.
			ERR_ID_SVR_FRIEND_OVER				= 1030,		//自分のフレンド数上限.
			ERR_ID_SVR_TARGET_FRIEND_OVER		= 1031,		//相手のフレンド数上限.
			ERR_ID_SVR_NAME_NG					= 1040,		//使用できない名前.
			ERR_ID_SVR_NOT_ACHIEVED				= 1050,		//実績未達成.
			ERR_ID_SVR_OBTAINED_YET				= 1051,		//実績報酬受け取り済み.
			ERR_ID_SVR_DATA_SETTLED				= 1060,		//処理済みのデータ.
			ERR_ID_SVR_FAILED_ACCESS_FACEBOOK	= 1070,		//Facebook認証失敗.
		}

		private struct Row {
			public ID					id;
			public ErrorCategory.ID		cate;
			public ErrorCommand.ID		cmd;
			public Row( ID _id, ErrorCategory.ID _cate, ErrorCommand.ID _cmd ) { id = _id; cate = _cate; cmd = _cmd; }
		}

		//エラー定義テーブル. COMMAND_NULL opens no dialog of ErrorManager's own (the receiver
		//shows its message and goes on).
		private static readonly Row[] ROW_TBL = new Row[] {
			new Row( ID.ERR_ID_NULL,						ErrorCategory.ID.CATEGORY_NULL,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_NET_LOST_ERROR,				ErrorCategory.ID.CATEGORY_NET,		ErrorCommand.ID.COMMAND_RETRY	),
			new Row( ID.ERR_ID_FIND_ALTERED,				ErrorCategory.ID.CATEGORY_CLIENT,	ErrorCommand.ID.COMMAND_FATAL	),
			new Row( ID.ERR_ID_SVR_SOMETHING,				ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_RETRY	),
			new Row( ID.ERR_ID_SVR_USER_NOT_FOUND,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_FATAL	),
			new Row( ID.ERR_ID_SVR_FAILED_CREATE_USER,		ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_RETRY	),
			new Row( ID.ERR_ID_SVR_ON_MAINTENANCE,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_MAINTE	),
			new Row( ID.ERR_ID_SVR_VER_CHANGED,				ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_UPDATE	),
			new Row( ID.ERR_ID_SVR_HASH_DISCORD,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_HASH_NOT_FOUND,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_COST_NOT_ENOUGH,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_DECKCOST_OVER,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_HAVELIMIT,				ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_PURCHASE_OVER,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_PURCHASE_CANCELED,		ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_PURCHASE_NOT_FOUND,		ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_PLATFORM_UNKNOWN,		ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_FRIEND_OVER,				ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_TARGET_FRIEND_OVER,		ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_NAME_NG,					ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_NOT_ACHIEVED,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_OBTAINED_YET,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_DATA_SETTLED,			ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
			new Row( ID.ERR_ID_SVR_FAILED_ACCESS_FACEBOOK,	ErrorCategory.ID.CATEGORY_SVR,		ErrorCommand.ID.COMMAND_NULL	),
		};

		private static int ID_TO_ROW( ID _id ) {
			for( int i = 0; i < ROW_TBL.Length; i++ ) {
				if( ROW_TBL[i].id == _id ) { return i; }
			}
			return -1;
		}

		/// <summary>
		/// Category index (ErrorCategory.ID as int). A code not in the table is a server error.
		/// </summary>
		public static int ID_TO_CATE( ID _id ) {
			int row = ID_TO_ROW( _id );
			return (int)( ( 0 <= row ) ? ROW_TBL[row].cate : ErrorCategory.ID.CATEGORY_SVR );
		}
		/// <summary>
		/// Command index (ErrorCommand.ID as int). A code not in the table is fatal.
		/// </summary>
		public static int ID_TO_CMD( ID _id ) {
			int row = ID_TO_ROW( _id );
			return (int)( ( 0 <= row ) ? ROW_TBL[row].cmd : ErrorCommand.ID.COMMAND_FATAL );
		}
		/// <summary>
		/// The code shown to the player: the wire code itself.
		/// </summary>
		public static int ID_TO_CODE( ID _id ) { return (int)_id; }
	}
}
