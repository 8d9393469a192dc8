// Type:Skill.
namespace Sollanex {
	// 状態異常タイプ.
	public static class AbnormalType {
		//定義データ.
		public enum ID {
			NULL,			//空白.
			POISON,			//毒.
			PARALYSIS,		//麻痺.
			SKILL_SEALING,	//技封印.
			MAX,
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"NULL",
			"POISON",
			"PARALYSIS",
			"SKILL_SEALING",
			"MAX",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		/// <summary>
		/// The index comes from the enum's name, not its numeric value: POISON → "POISON" →
		/// position 1 in IDX_TO_NAME_TBL; a name missing from the table gives -1.
		/// </summary>
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			// Names absent from the table, such as "BURN", never reach NameToEnum and give NULL;
			// names in the table are parsed with NULL as its fallback.
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.NULL ) ) : ( ID.NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }
	}
}
