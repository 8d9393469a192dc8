// Type:M_Area.
namespace Sollanex {
	public static class AreaID {
		public enum ID {
			AREA_ID_NULL,	//空白.
			AREA_M01,		//メガ盛り01.
			AREA_M02,		//メガ盛り02.
			AREA_M03,		//メガ盛り03.
			AREA_M04,		//メガ盛り04.
			AREA_M05,		//メガ盛り05.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"AREA_ID_NULL",
			"AREA_M01",
			"AREA_M02",
			"AREA_M03",
			"AREA_M04",
			"AREA_M05",
		};

		/// <summary>
		/// Parallel to IDX_TO_NAME_TBL: the same index gives an area's name and its number string,
		/// so AREA_M03 sits at 3 in both tables.
		/// </summary>
		public static readonly string[] IDX_TO_NUMBER_TBL = new string[] {
			"0",
			"1",
			"2",
			"3",
			"4",
			"5",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			// Unlike NAME_TO_ID in the other type classes that check the table, the name is not
			// looked up in IDX_TO_NAME_TBL first; it goes straight to NameToEnum with AREA_ID_NULL
			// as the fallback.
			return SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.AREA_ID_NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }

		public static string IDX_TO_NUMBER( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NUMBER_TBL.Length ) ) ? ( IDX_TO_NUMBER_TBL[_idx] ) : ( null );
		}
		/// <summary>
		/// Goes ID → name → index → number: AREA_M05 → "AREA_M05" → 5 → "5"; an index outside the
		/// table gives null.
		/// </summary>
		public static string ID_TO_NUMBER( ID _id ) { return IDX_TO_NUMBER( ID_TO_IDX( _id ) ); }
		public static string NAME_TO_NUMBER( string _name ) { return IDX_TO_NUMBER( NAME_TO_IDX( _name ) ); }

		public static int NUMBER_TO_IDX( string _number ) {
			return System.Array.IndexOf( IDX_TO_NUMBER_TBL, _number );
		}
		/// <summary>
		/// Reverse of ID_TO_NUMBER: "3" → index 3 → "AREA_M03" → AREA_M03; a number not in the
		/// table gives index -1 and therefore a null name.
		/// </summary>
		public static ID     NUMBER_TO_ID  ( string _number ) { return IDX_TO_ID   ( NUMBER_TO_IDX( _number ) ); }
		public static string NUMBER_TO_NAME( string _number ) { return IDX_TO_NAME ( NUMBER_TO_IDX( _number ) ); }
	}
}
