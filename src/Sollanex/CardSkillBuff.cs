/*
 * Turns a buff name from cardSkillParam into the message ID of its status-screen text in two
 * steps: the name's position in IDX_TO_NAME_TBL is the index, and that same index reads
 * IDX_TO_TEXT_TBL. The enum and both tables line up only by position, so a row added to one and
 * not the others shifts every later entry. A name that is not listed ends as an empty string
 * rather than an error.
 */
namespace Sollanex {
	/// <summary>
	/// スキルの効果名(cardSkillParamのbuff1..)と、ステータス画面の説明文のメッセージID(MSG_TYPE_CARD_SKILL)
	/// </summary>
	public static class CardSkillBuff {
		//定義データ.
		public enum ID {
			/// <summary>
			/// Index 0, whose text entry is empty, so a blank buff shows no description.
			/// </summary>
			BUFF_NULL,	//空白.
			BUFF_ATK_UP,	//攻撃アップ.
			BUFF_ATK_DOWN,	//攻撃ダウン.
			BUFF_DEF_UP,	//防御アップ.
			BUFF_DEF_DOWN,	//防御ダウン.
			BUFF_INT_UP,	//知力アップ.
			BUFF_INT_DOWN,	//知力ダウン.
			BUFF_MND_UP,	//精神アップ.
			BUFF_MND_DOWN,	//精神ダウン.
			BUFF_SPD_UP,	//素早さアップ.
			BUFF_SPD_DOWN,	//素早さダウン.
			BUFF_SP_SPD_UP,	//SP上昇速度アップ.
			BUFF_HP_RECOVERY,	//HP継続回復.
			BUFF_POISON,	//毒.
			BUFF_PARALYSIS,	//麻痺.
			BUFF_NO_ABNORMAL,	//状態異常無効.
			BUFF_ABNORMAL_RESIST,	//状態異常耐性.
			BUFF_PHYSICS_DMG_CUT,	//物理ダメージ軽減.
			BUFF_MAGIC_DMG_CUT,	//魔法ダメージ軽減.
			BUFF_DMG_SHIELD,	//ダメージ吸収.
			BUFF_ATTR_ATK_UP,	//属性攻撃アップ.
			BUFF_ATTR_DEF_UP,	//属性防御アップ.
			BUFF_CATE_ATK_UP,	//種族攻撃アップ.
			BUFF_CATE_DEF_UP,	//種族防御アップ.
			BUFF_PROVOCATION,	//挑発.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"BUFF_NULL",
			"BUFF_ATK_UP",
			"BUFF_ATK_DOWN",
			"BUFF_DEF_UP",
			"BUFF_DEF_DOWN",
			"BUFF_INT_UP",
			"BUFF_INT_DOWN",
			"BUFF_MND_UP",
			"BUFF_MND_DOWN",
			"BUFF_SPD_UP",
			"BUFF_SPD_DOWN",
			"BUFF_SP_SPD_UP",
			"BUFF_HP_RECOVERY",
			"BUFF_POISON",
			"BUFF_PARALYSIS",
			"BUFF_NO_ABNORMAL",
			"BUFF_ABNORMAL_RESIST",
			"BUFF_PHYSICS_DMG_CUT",
			"BUFF_MAGIC_DMG_CUT",
			"BUFF_DMG_SHIELD",
			"BUFF_ATTR_ATK_UP",
			"BUFF_ATTR_DEF_UP",
			"BUFF_CATE_ATK_UP",
			"BUFF_CATE_DEF_UP",
			"BUFF_PROVOCATION",
		};

		//説明文.
		public static readonly string[] IDX_TO_TEXT_TBL = new string[] {
			string.Empty,
			"MSG_ID_SKILL_BUFF_ATK_UP",
			"MSG_ID_SKILL_BUFF_ATK_DOWN",
			"MSG_ID_SKILL_BUFF_DEF_UP",
			"MSG_ID_SKILL_BUFF_DEF_DOWN",
			"MSG_ID_SKILL_BUFF_INT_UP",
			"MSG_ID_SKILL_BUFF_INT_DOWN",
			"MSG_ID_SKILL_BUFF_MND_UP",
			"MSG_ID_SKILL_BUFF_MND_DOWN",
			"MSG_ID_SKILL_BUFF_SPD_UP",
			"MSG_ID_SKILL_BUFF_SPD_DOWN",
			"MSG_ID_SKILL_BUFF_SP_SPD_UP",
			"MSG_ID_SKILL_BUFF_HP_RECOVERY",
			"MSG_ID_SKILL_BUFF_POISON",
			"MSG_ID_SKILL_BUFF_PARALYSIS",
			"MSG_ID_SKILL_BUFF_NO_ABNORMAL",
			"MSG_ID_SKILL_BUFF_ABNORMAL_RESIST",
			"MSG_ID_SKILL_BUFF_PHYSICS_DMG_CUT",
			"MSG_ID_SKILL_BUFF_MAGIC_DMG_CUT",
			"MSG_ID_SKILL_BUFF_DMG_SHIELD",
			"MSG_ID_SKILL_BUFF_ATTR_ATK_UP",
			"MSG_ID_SKILL_BUFF_ATTR_DEF_UP",
			"MSG_ID_SKILL_BUFF_CATE_ATK_UP",
			"MSG_ID_SKILL_BUFF_CATE_DEF_UP",
			"MSG_ID_SKILL_BUFF_PROVOCATION",
		};

		public static int NAME_TO_IDX( string _name ) {
			// Array.IndexOf uses ordinary, case-sensitive string equality and returns -1 for any
			// name not in the table; for example, "BUFF_atk_up" gives -1.
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		/// <summary>
		/// An unlisted name gives an empty ID, which has no message.
		/// </summary>
		public static string IDX_TO_TEXT( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_TEXT_TBL.Length ) ) ? ( IDX_TO_TEXT_TBL[_idx] ) : ( string.Empty ); }
		/// <summary>
		/// Chains the two lookups: "BUFF_POISON" gives index 13 and then
		/// "MSG_ID_SKILL_BUFF_POISON". An unlisted name gives -1, which IDX_TO_TEXT turns into an
		/// empty string.
		/// </summary>
		public static string NAME_TO_TEXT( string _name ) { return IDX_TO_TEXT( NAME_TO_IDX( _name ) ); }
	}
}
