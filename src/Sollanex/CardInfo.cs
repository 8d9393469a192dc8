using UnityEngine;

namespace Sollanex {
	public class CardInfo {
		//属性
		public enum ATTR : int {
			/// <summary>
			/// Starts at 1, so the value 0 is not an attribute; MAX is 6, one past DARK.
			/// </summary>
			FIRE = 1,
			WATER,
			WOOD,
			LIGHT,
			DARK,
			MAX
		};

		//状態異常
		public enum ABNORMAL : uint {
			/// <summary>
			/// Starts at 0 with no null member; MAX counts the four states.
			/// </summary>
			PARA			= 0,    //麻痺
			POISON			= 1,    //猛毒
			SKILL_LOCK		= 2,    //封印
			DELAY			= 3,    //ディレイ
			MAX				= 4,	//ステータス数(NULLを除外)
		}

		//ヒット判定
		public enum HIT : uint {
			NORMAL			= 0,	//通常
			CLEAN			= 1,	//良い
			CRITICAL		= 2,	//弱点
		}

		//ヒット判定の確率
		public const double HIT_NORMAL_RATE		= 0.73;		//通常 73%の確率
		public const double HIT_CLEAN_RATE		= 0.20;		//良い 20%の確率
		public const double HIT_CRITICAL_RATE	= 0.07;		//弱点  7%の確率

		//ヒット判定の補正
		public const double HIT_NORMAL_POWER	= 1.0;		//通常 通常ダメージ
		public const double HIT_CLEAN_POWER		= 1.2;		//良い 20%増加
		/// <summary>
		/// 1.5 is applied on its own, not on top of 1.2: a base of 100 gives 150 on a critical hit
		/// and 120 on a clean hit.
		/// </summary>
		public const double HIT_CRITICAL_POWER	= 1.5;		//弱点 20%増加後に50%増加

		//弱点の補正
		public const double HIT_CRITICAL_ENEMY_DEF = 0.0;	//敵の防御を弱点では無視する

		// 属性ダメージ.
		public enum DAMAGE {
			/// <summary>
			/// NULL and NORMAL share the value 0, and casting 0 back to this enum gives either
			/// name.
			/// </summary>
			NULL      = 0,
			NORMAL    = 0,
			FIRE      = (int)ATTR.FIRE,
			WATER     = (int)ATTR.WATER,
			WOOD      = (int)ATTR.WOOD,
			LIGHT     = (int)ATTR.LIGHT,
			DARK      = (int)ATTR.DARK,

			/// <summary>
			/// Shares the value 2 with WATER, so the two cannot be told apart after a cast.
			/// </summary>
			POISON    = 2,	//毒ダメージは水に合わせてしまう.
		}
	
		/////////////////////////////////////////////////////////

		public const double ELEM_ATK_AFFINITY = 1.3;	//属性有利
		public const double ELEM_ATK_COMP     = 0.8;	//属性不利

		public const uint ATK_CNT = 1;		//連続攻撃はマスターデータが作られるまで固定値持たせる

		//設置できる最大カード数
		public const uint CARD_MAX = 6;

		//設置できるバフの数
		public const uint BUFF_CNT_MAX = 3;
	
		//カードタイプ
		public enum CARD : uint {
			TYPE_LEADER         = 1,
			TYPE_NORMAL         = 2,
			TYPE_FRIEND         = 3,
		};

		// 敵フレームサイズ.
		public enum ENEMY_FRAME_SIZE {
			SMALL  = 0,
			NORMAL,
			BIG,
		}

		public const double DRAG_MIN_LEN = 10.0;
		public const int MOUSE_DOWN_MIN_FRAME = 10;
		public const int CARD_MOVE_MIN_Y = 450;
	
		//線のID
		public enum LINE : uint {
			/// <summary>
			/// The line IDs run from 0 to 5, one for each of the CARD_MAX = 6 slots.
			/// </summary>
			ID_CARD1  =  0,
			ID_CARD2  =  1,
			ID_CARD3  =  2,
			ID_CARD4  =  3,
			ID_CARD5  =  4,
			ID_CARD6  =  5,
		};
	}
}
