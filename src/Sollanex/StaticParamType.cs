// Type:Skill.
namespace Sollanex {
	/// <summary>
	/// Converts skill parameter types between ID, name and position in IDX_TO_NAME_TBL;
	/// CALC_WITH_ATK is at 3 in both the enum and the table.
	/// </summary>
	public static class StaticParamType {
		//定義データ.
		public enum ID {
			TYPE_NULL,				//空白.
			ADD_SP_FROM_DMG,		//攻撃後に、受けたダメージを SP補充を行う.
			DMG_POW_LV,				//攻撃ダメージ計算式で指定」を使う.(0~4まで)
			CALC_WITH_ATK,			//攻撃力に影響する.パラメータ(0~?)0の時は対象外.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"TYPE_NULL",
			"ADD_SP_FROM_DMG",
			"DMG_POW_LV",
			"CALC_WITH_ATK",
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			// Checks the table first, so a name outside it, or the null name IDX_TO_NAME returns
			// for a bad index, yields TYPE_NULL.
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.TYPE_NULL ) ) : ( ID.TYPE_NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }
	}
}
