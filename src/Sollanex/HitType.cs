// Type:Skill.
namespace Sollanex {
	public static class HitType {
		//定義データ.
		public enum ID {
			NULL,			//空白.
			DMG_NORMAL,		//普通のダメージ.
			DMG_CRITICAL,	//弱点
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"NULL",
			"DMG_NORMAL",
			"DMG_CRITICAL",
		};

		/// <summary>
		/// Size per hit type, aligned with IDX_TO_NAME_TBL by index: DMG_NORMAL is "1",
		/// DMG_CRITICAL is "2", and NULL has string.Empty.
		/// </summary>
		public static readonly string[] IDX_TO_SIZE_TBL = new string[] {
			string.Empty,
			"1",
			"2",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			// Names not in the table give NULL without reaching NameToEnum.
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.NULL ) ) : ( ID.NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }

		public static string IDX_TO_SIZE( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_SIZE_TBL.Length ) ) ? ( IDX_TO_SIZE_TBL[_idx] ) : ( null );
		}
		/// <summary>
		/// Goes through the name table: DMG_CRITICAL → "DMG_CRITICAL" → 2 → "2".
		/// </summary>
		public static string ID_TO_SIZE ( ID _id         ) { return IDX_TO_SIZE( ID_TO_IDX( _id ) );     }
		public static string NAME_TO_SIZE( string _name   ) { return IDX_TO_SIZE( NAME_TO_IDX( _name ) ); }

		public static int SIZE_TO_IDX( string _size ) {
			return System.Array.IndexOf( IDX_TO_SIZE_TBL, _size );
		}
		/// <summary>
		/// SIZE_TO_ID("2") → 2 → DMG_CRITICAL and SIZE_TO_ID(string.Empty) → 0 → NULL; a size not
		/// in the table, such as "3", gives -1, a null name and then NULL.
		/// </summary>
		public static ID     SIZE_TO_ID  ( string _size ) { return IDX_TO_ID(   SIZE_TO_IDX( _size ) ); }
		public static string SIZE_TO_NAME( string _size ) { return IDX_TO_NAME( SIZE_TO_IDX( _size ) ); }
	}
}
