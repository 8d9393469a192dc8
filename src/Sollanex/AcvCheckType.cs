// Type:Activity.
namespace Sollanex {
	public static class AcvCheckType {
		//定義データ.
		public enum ID {
			TYPE_CUMULATIVE,
			TYPE_MAXIMUM,
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"TYPE_CUMULATIVE",
			"TYPE_MAXIMUM",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		/// <summary>
		/// Goes by name, so TYPE_MAXIMUM gives index 1 in IDX_TO_NAME_TBL.
		/// </summary>
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			// The fallback is TYPE_CUMULATIVE, the first member, so an unknown name or an
			// out-of-range index comes back as TYPE_CUMULATIVE and cannot be told apart from a
			// real cumulative entry.
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.TYPE_CUMULATIVE ) ) : ( ID.TYPE_CUMULATIVE );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }
	}
}
