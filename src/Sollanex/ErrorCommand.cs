namespace Sollanex {
	/// <summary>
	/// エラー時の処理. ErrorID.ID_TO_CMD gives the index of one of these.
	/// </summary>
	public static class ErrorCommand {
		//定義データ.
		public enum ID {
			COMMAND_NULL,		//ダイアログなし(スルー可能).
			COMMAND_RETRY,		//リトライ.
			COMMAND_UPDATE,		//アプリ更新.
			COMMAND_MAINTE,		//メンテナンス.
			COMMAND_FATAL,		//続行不能.
		}

		/// <summary>
		/// An index outside the enum gives COMMAND_FATAL.
		/// </summary>
		public static ID IDX_TO_ID( int _idx ) {
			return System.Enum.IsDefined( typeof( ID ), _idx ) ? (ID)_idx : ID.COMMAND_FATAL;
		}
	}
}
