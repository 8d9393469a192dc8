/*
 * Gives the class name of each AI kind by position, so IDX_TO_CLSNAME_TBL must keep the enum's
 * order. NULL, or any index outside the table, gives an empty string.
 */
namespace Sollanex {
	/// <summary>
	/// 行動AIの種類(enemyAIParamのgenre)と、そのクラス
	/// </summary>
	public static class EnemyAIType {
		//定義データ.
		public enum ID {
			NULL,				//空白.
			PLAYER,				//プレイヤー(入力で行動).
			ENEMY,				//通常攻撃のみ(自分では動かない).
			ENEMY_SKILL,		//スキルと通常攻撃.
			ENEMY_FLEE,			//時間が来たら逃げる.
			ENEMY_SKILL_FLEE,	//スキルを使ってから逃げる.
			ENEMY_NO_SKILL,		//通常攻撃のみ.
		}

		//クラス名.
		public static readonly string[] IDX_TO_CLSNAME_TBL = new string[] {
			string.Empty,
			"AI_Player",
			"AI_Enemy",
			"AI_EnemySkill",
			"AI_EnemyFlee",
			"AI_EnemySkillFlee",
			"AI_EnemyNoSkill",
		};

		public static string IDX_TO_CLSNAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_CLSNAME_TBL.Length ) ) ? ( IDX_TO_CLSNAME_TBL[_idx] ) : ( string.Empty ); }
		/// <summary>
		/// For example, ENEMY_FLEE (4) gives "AI_EnemyFlee".
		/// </summary>
		public static string ID_TO_CLSNAME( ID _id ) { return IDX_TO_CLSNAME( (int)_id ); }
	}
}
