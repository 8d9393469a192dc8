namespace Sollanex {
	/// <summary>
	/// エラーカテゴリ. ErrorID.ID_TO_CATE gives the index of one of these.
	/// ErrorManager resets or retries the connection only for CATEGORY_SVR and CATEGORY_NET.
	/// </summary>
	public static class ErrorCategory {
		//定義データ.
		public enum ID {
			CATEGORY_NULL,		//なし.
			CATEGORY_CLIENT,	//端末内で発生.
			CATEGORY_NET,		//通信.
			CATEGORY_SVR,		//サーバー.
		}

		/// <summary>
		/// An index outside the enum gives CATEGORY_NULL.
		/// </summary>
		public static ID IDX_TO_ID( int _idx ) {
			return System.Enum.IsDefined( typeof( ID ), _idx ) ? (ID)_idx : ID.CATEGORY_NULL;
		}
	}
}
