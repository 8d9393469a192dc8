// Type:Activity.
namespace Sollanex {
	/// <summary>
	/// Converts between ID values, their names and their positions in IDX_TO_NAME_TBL, which lists
	/// all five members in the same order as the enum.
	/// </summary>
	public static class ActivityType {
		//定義データ.
		public enum ID {
			TYPE_NULL,
			TYPE_PHANTOM,	//前編
			TYPE_MISSION,	//後編
			TYPE_AREA,		//体験ネタ集
			TYPE_AHEAD,		//今後追加予定1
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"TYPE_NULL",
			"TYPE_PHANTOM",
			"TYPE_MISSION",
			"TYPE_AREA",
			"TYPE_AHEAD",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.TYPE_NULL ) ) : ( ID.TYPE_NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		/// <summary>
		/// An index outside 0–4 gives a null name, which Array.IndexOf finds nowhere, so NAME_TO_ID
		/// returns TYPE_NULL; IDX_TO_ID(2) gives TYPE_MISSION.
		/// </summary>
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }
	}
}
