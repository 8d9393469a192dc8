/*
 * Gives the enemy data file for an area group by index: indexes 0–4 return a path, and any other
 * index returns null, not an empty string.
 */
namespace Sollanex {
	/// <summary>
	/// エリアごとの敵データのファイル(EnemyManagerが0～4を全部読む)
	/// </summary>
	public static class EnemyJsonPath {
		//使用ファイル.
		public static readonly string[] IDX_TO_FILE_TBL = new string[] {
			"json/areaEnemy1-5",
			"json/areaEnemy6-10",
			"json/areaEnemy11-15",
			"json/areaEnemy16-20",
			"json/areaEnemy21-25",
		};

		public static string IDX_TO_FILE( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_FILE_TBL.Length ) ) ? ( IDX_TO_FILE_TBL[_idx] ) : ( null ); }
	}
}
