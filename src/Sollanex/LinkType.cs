// Type:Link.
namespace Sollanex {
	/// <summary>
	/// Converts link types between ID, name and position in IDX_TO_NAME_TBL, whose order matches
	/// the enum, so LINK_TYPE_CLEAR is index 2.
	/// </summary>
	public static class LinkType {
		//定義データ.
		public enum ID {
			LINK_TYPE_NULL,		//空白.
			LINK_TYPE_ALWAYS,	//特に条件なし.
			LINK_TYPE_CLEAR,	//一度クリアすると出現する条件付き.
			LINK_TYPE_BONUS,	//特殊条件で出現する非表示リンク.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"LINK_TYPE_NULL",
			"LINK_TYPE_ALWAYS",
			"LINK_TYPE_CLEAR",
			"LINK_TYPE_BONUS",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			// The name goes to NameToEnum without a prior table check, with LINK_TYPE_NULL as its
			// fallback.
			return SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.LINK_TYPE_NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		/// <summary>
		/// IDX_TO_ID(3) goes through "LINK_TYPE_BONUS" to LINK_TYPE_BONUS.
		/// </summary>
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }
	}
}
