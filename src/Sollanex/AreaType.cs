// Type:M_Area.
namespace Sollanex {
	/// <summary>
	/// Maps between the three area types, their names and their positions in IDX_TO_NAME_TBL;
	/// indices are table positions, so NORMAL is 1.
	/// </summary>
	public static class AreaType {
		//定義データ.
		public enum ID {
			TYPE_NULL,	//空白.
			NORMAL,		//通常.
			EVENT,		//イベント.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"TYPE_NULL",
			"NORMAL",
			"EVENT",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			// No table check precedes NameToEnum here; the name goes to it directly with TYPE_NULL
			// as the fallback.
			return SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.TYPE_NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }
	}
}
