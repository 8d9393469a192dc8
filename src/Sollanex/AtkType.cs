// Type:Enemy.
namespace Sollanex {
	/// <summary>
	/// Every table here has eleven entries in the same order as IDX_TO_NAME_TBL, so one index
	/// selects an attack type's name, display name, two effect IDs and two hit frames together;
	/// entries 0 (NULL) and 10 (MAX) hold empty strings.
	/// </summary>
	public static class AtkType {
		//定義データ.
		public enum ID {
			ATK_TYPE_NULL,			//空白.
			ATK_TYPE_CUT,			//切る.
			ATK_TYPE_HIT,			//叩く.
			ATK_TYPE_POKE,			//突く.
			ATK_TYPE_BITE,			//噛みつく.
			ATK_TYPE_GRAB,			//爪攻撃.
			ATK_TYPE_PHYSICAL,		//理力攻撃(原作に出てこない).
			ATK_TYPE_GUN,			//銃攻撃.
			ATK_TYPE_GUN_2,			//ビリー・ザ・キッド.
			ATK_TYPE_ARROW,			//矢攻撃.
			/// <summary>
			/// A new type needs a name entry and an entry at the same position in each of the other
			/// five tables, or its lookups return null or another type's values.
			/// </summary>
			ATK_TYPE_MAX,			//有効なタイプの最大数.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"ATK_TYPE_NULL",
			"ATK_TYPE_CUT",
			"ATK_TYPE_HIT",
			"ATK_TYPE_POKE",
			"ATK_TYPE_BITE",
			"ATK_TYPE_GRAB",
			"ATK_TYPE_PHYSICAL",
			"ATK_TYPE_GUN",
			"ATK_TYPE_GUN_2",
			"ATK_TYPE_ARROW",
			"ATK_TYPE_MAX",
		};

		/// <summary>
		/// Display names per attack type; string.Empty appears at both 0 and 10, so
		/// ATKTYPENAME_TO_ID(string.Empty) finds index 0 first and returns ATK_TYPE_NULL, never
		/// ATK_TYPE_MAX.
		/// </summary>
		public static readonly string[] IDX_TO_ATKTYPENAME_TBL = new string[] {
			string.Empty,
			"切る",
			"叩く",
			"突く",
			"噛みつく",
			"爪攻撃",
			"理力攻撃",
			"銃攻撃",
			"ビリー・ザ・キッド",
			"矢",
			string.Empty,
		};

		/// <summary>
		/// First effect ID per type; for some types it differs from the second table, e.g.
		/// ATK_TYPE_CUT uses EFFECT_ID_SKILL_1100 here and EFFECT_ID_SKILL_1101 in
		/// IDX_TO_EFFECTID_2_TBL.
		/// </summary>
		public static readonly string[] IDX_TO_EFFECTID_1_TBL = new string[] {
			string.Empty,
			"EFFECT_ID_SKILL_1100",		//切る.
			"EFFECT_ID_SKILL_1300",		//叩く.
			"EFFECT_ID_SKILL_1400",		//突く.
			"EFFECT_ID_SKILL_1700",		//噛みつく.
			"EFFECT_ID_SKILL_1200",		//爪攻撃.
			"EFFECT_ID_SKILL_1500",		//理力攻撃(原作に出てこない).
			"EFFECT_ID_SKILL_1600",		//銃攻撃.
			"EFFECT_ID_SKILL_1900",		//ビリー・ザ・キッド.
			"EFFECT_ID_SKILL_1401_2",	//矢攻撃.
			string.Empty,
		};

		/// <summary>
		/// Second effect ID per type; HIT, PHYSICAL, GUN_2 and ARROW have the same ID in both
		/// effect tables.
		/// </summary>
		public static readonly string[] IDX_TO_EFFECTID_2_TBL = new string[] {
			string.Empty,
			"EFFECT_ID_SKILL_1101",		//切る.
			"EFFECT_ID_SKILL_1300",		//叩く.
			"EFFECT_ID_SKILL_1401",		//突く.
			"EFFECT_ID_SKILL_1701",		//噛みつく.
			"EFFECT_ID_SKILL_1201",		//爪攻撃.
			"EFFECT_ID_SKILL_1500",		//理力攻撃(原作に出てこない).
			"EFFECT_ID_SKILL_1601",		//銃攻撃.
			"EFFECT_ID_SKILL_1900",		//ビリー・ザ・キッド.
			"EFFECT_ID_SKILL_1401_2",	//矢攻撃.
			string.Empty,
		};

		/// <summary>
		/// Hit frames are stored as strings, so callers must parse them; values repeat, and a
		/// reverse lookup returns the first match: HITFRAME_1_TO_ID("6") finds index 1 and gives
		/// ATK_TYPE_CUT, while "3" gives ATK_TYPE_GUN_2.
		/// </summary>
		public static readonly string[] IDX_TO_HITFRAME_1_TBL = new string[] {
			string.Empty,
			"6",	//切る.
			"4",	//叩く.
			"5",	//突く.
			"6",	//噛みつく.
			"6",	//爪攻撃.
			"6",	//理力攻撃(原作に出てこない).
			"6",	//銃攻撃.
			"3",	//ビリー・ザ・キッド.
			"5",	//矢攻撃.
			string.Empty,
		};

		/// <summary>
		/// Matches the first hit-frame table except for ATK_TYPE_GUN, which is "5" here and "6"
		/// there; HITFRAME_2_TO_ID("5") still returns ATK_TYPE_POKE, the first "5", at index 3.
		/// </summary>
		public static readonly string[] IDX_TO_HITFRAME_2_TBL = new string[] {
			string.Empty,
			"6",	//切る.
			"4",	//叩く.
			"5",	//突く.
			"6",	//噛みつく.
			"6",	//爪攻撃.
			"6",	//理力攻撃(原作に出てこない).
			"5",	//銃攻撃.
			"3",	//ビリー・ザ・キッド.
			"5",	//矢攻撃.
			string.Empty,
		};

		public static string ID_TO_NAME( ID _id ) { return _id.ToString(); }
		/// <summary>
		/// The index is found through the name table, so ID_TO_HITFRAME_1(ATK_TYPE_GUN) goes GUN →
		/// "ATK_TYPE_GUN" → 7 → "6".
		/// </summary>
		public static int    ID_TO_IDX ( ID _id ) { return NAME_TO_IDX( ID_TO_NAME ( _id ) ); }

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			// Only names present in IDX_TO_NAME_TBL reach NameToEnum; any other name gives
			// ATK_TYPE_NULL.
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name,ID.ATK_TYPE_NULL ) ) : ( ID.ATK_TYPE_NULL );
		}

		public static string IDX_TO_NAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_NAME_TBL.Length ) ) ? ( IDX_TO_NAME_TBL[_idx] ) : ( null ); }
		/// <summary>
		/// Out-of-range indices give a null name, which IndexOf finds nowhere, so they also end as
		/// ATK_TYPE_NULL.
		/// </summary>
		public static ID     IDX_TO_ID  ( int _idx ) { return NAME_TO_ID( IDX_TO_NAME( _idx ) ); }

		public static string IDX_TO_ATKTYPENAME( int _idx ) {
			// Each per-table getter bounds-checks its own table and returns null for an index
			// outside it, including the -1 from a failed name lookup; an in-range NULL or MAX slot
			// gives string.Empty instead.
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_ATKTYPENAME_TBL.Length ) ) ? ( IDX_TO_ATKTYPENAME_TBL[_idx] ) : ( null );
		}
		public static string ID_TO_ATKTYPENAME  ( ID _id         ) { return IDX_TO_ATKTYPENAME( ID_TO_IDX( _id ) );     }
		/// <summary>
		/// NAME_TO_ATKTYPENAME("ATK_TYPE_BITE") → index 4 → "噛みつく"; an unknown name → -1 → null.
		/// </summary>
		public static string NAME_TO_ATKTYPENAME( string _name   ) { return IDX_TO_ATKTYPENAME( NAME_TO_IDX( _name ) ); }

		public static int ATKTYPENAME_TO_IDX( string _atktypename ) {
			return System.Array.IndexOf( IDX_TO_ATKTYPENAME_TBL, _atktypename );
		}
		public static ID     ATKTYPENAME_TO_ID  ( string _atktypename ) { return IDX_TO_ID(   ATKTYPENAME_TO_IDX( _atktypename ) ); }
		/// <summary>
		/// A display name not in the table gives -1 and thus a null name from IDX_TO_NAME.
		/// </summary>
		public static string ATKTYPENAME_TO_NAME( string _atktypename ) { return IDX_TO_NAME( ATKTYPENAME_TO_IDX( _atktypename ) ); }

		public static string IDX_TO_EFFECTID_1( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_EFFECTID_1_TBL.Length ) ) ? ( IDX_TO_EFFECTID_1_TBL[_idx] ) : ( null );
		}
		public static string ID_TO_EFFECTID_1  ( ID _id         ) { return IDX_TO_EFFECTID_1( ID_TO_IDX( _id ) );     }
		public static string NAME_TO_EFFECTID_1( string _name   ) { return IDX_TO_EFFECTID_1( NAME_TO_IDX( _name ) ); }

		public static int EFFECTID_1_TO_IDX( string _effectid_1 ) {
			return System.Array.IndexOf( IDX_TO_EFFECTID_1_TBL, _effectid_1 );
		}
		/// <summary>
		/// Reverse lookup by effect ID: "EFFECT_ID_SKILL_1600" → 7 → ATK_TYPE_GUN; an ID found only
		/// in the second table, like EFFECT_ID_SKILL_1601, is not found here and gives
		/// ATK_TYPE_NULL.
		/// </summary>
		public static ID     EFFECTID_1_TO_ID  ( string _effectid_1 ) { return IDX_TO_ID(   EFFECTID_1_TO_IDX( _effectid_1 ) ); }
		public static string EFFECTID_1_TO_NAME( string _effectid_1 ) { return IDX_TO_NAME( EFFECTID_1_TO_IDX( _effectid_1 ) ); }

		public static string IDX_TO_EFFECTID_2( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_EFFECTID_2_TBL.Length ) ) ? ( IDX_TO_EFFECTID_2_TBL[_idx] ) : ( null );
		}
		public static string ID_TO_EFFECTID_2  ( ID _id         ) { return IDX_TO_EFFECTID_2( ID_TO_IDX( _id ) );     }
		public static string NAME_TO_EFFECTID_2( string _name   ) { return IDX_TO_EFFECTID_2( NAME_TO_IDX( _name ) ); }

		public static int EFFECTID_2_TO_IDX( string _effectid_2 ) {
			return System.Array.IndexOf( IDX_TO_EFFECTID_2_TBL, _effectid_2 );
		}
		public static ID     EFFECTID_2_TO_ID  ( string _effectid_2 ) { return IDX_TO_ID(   EFFECTID_2_TO_IDX( _effectid_2 ) ); }
		public static string EFFECTID_2_TO_NAME( string _effectid_2 ) { return IDX_TO_NAME( EFFECTID_2_TO_IDX( _effectid_2 ) ); }

		public static string IDX_TO_HITFRAME_1( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_HITFRAME_1_TBL.Length ) ) ? ( IDX_TO_HITFRAME_1_TBL[_idx] ) : ( null );
		}
		public static string ID_TO_HITFRAME_1  ( ID _id         ) { return IDX_TO_HITFRAME_1( ID_TO_IDX( _id ) );     }
		public static string NAME_TO_HITFRAME_1( string _name   ) { return IDX_TO_HITFRAME_1( NAME_TO_IDX( _name ) ); }

		public static int HITFRAME_1_TO_IDX( string _hitframe_1 ) {
			return System.Array.IndexOf( IDX_TO_HITFRAME_1_TBL, _hitframe_1 );
		}
		public static ID     HITFRAME_1_TO_ID  ( string _hitframe_1 ) { return IDX_TO_ID(   HITFRAME_1_TO_IDX( _hitframe_1 ) ); }
		public static string HITFRAME_1_TO_NAME( string _hitframe_1 ) { return IDX_TO_NAME( HITFRAME_1_TO_IDX( _hitframe_1 ) ); }

		public static string IDX_TO_HITFRAME_2( int _idx ) {
			return ( ( 0 <= _idx ) && ( _idx < IDX_TO_HITFRAME_2_TBL.Length ) ) ? ( IDX_TO_HITFRAME_2_TBL[_idx] ) : ( null );
		}
		public static string ID_TO_HITFRAME_2  ( ID _id         ) { return IDX_TO_HITFRAME_2( ID_TO_IDX( _id ) );     }
		public static string NAME_TO_HITFRAME_2( string _name   ) { return IDX_TO_HITFRAME_2( NAME_TO_IDX( _name ) ); }

		public static int HITFRAME_2_TO_IDX( string _hitframe_2 ) {
			return System.Array.IndexOf( IDX_TO_HITFRAME_2_TBL, _hitframe_2 );
		}
		public static ID     HITFRAME_2_TO_ID  ( string _hitframe_2 ) { return IDX_TO_ID(   HITFRAME_2_TO_IDX( _hitframe_2 ) ); }
		public static string HITFRAME_2_TO_NAME( string _hitframe_2 ) { return IDX_TO_NAME( HITFRAME_2_TO_IDX( _hitframe_2 ) ); }
	}
}
