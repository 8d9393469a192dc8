/*
 * Splits each formation into front and back counts through two parallel tables indexed by the enum
 * value. In every row the two counts add up to the formation's number.
 */
namespace Sollanex {
	/// <summary>
	/// 敵の隊列：番号は並ぶカードの枚数。前列(0～2)から埋め、残りが後列(3～5)
	/// </summary>
	public static class EnemyFormationType {
		//定義データ.
		public enum ID {
			FORMATION_NULL = 0,	//空白.
			FORMATION_1,		//1枚.
			FORMATION_2,		//2枚.
			FORMATION_3,		//3枚.
			FORMATION_4,		//4枚.
			FORMATION_5,		//5枚.
			FORMATION_6,		//6枚.
		}

		//前列の枚数.
		public static readonly int[] IDX_TO_FORMATION_FORWARD_TBL = new int[] {
			0, 1, 2, 3, 3, 3, 3,
		};

		//後列の枚数.
		public static readonly int[] IDX_TO_FORMATION_BACK_TBL = new int[] {
			0, 0, 0, 0, 1, 2, 3,
		};

		/// <summary>
		/// For example, FORMATION_5 gives 3 front and 2 back; a value outside 0–6 gives 0 in both
		/// lookups.
		/// </summary>
		public static int ID_TO_FORMATION_FORWARD( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_FORMATION_FORWARD_TBL.Length ) ) ? ( IDX_TO_FORMATION_FORWARD_TBL[idx] ) : ( 0 );
		}
		public static int ID_TO_FORMATION_BACK( ID _id ) {
			int idx = (int)_id;
			return ( ( 0 <= idx ) && ( idx < IDX_TO_FORMATION_BACK_TBL.Length ) ) ? ( IDX_TO_FORMATION_BACK_TBL[idx] ) : ( 0 );
		}
	}
}
