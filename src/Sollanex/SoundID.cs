/*
 * Gives each sound a numeric ID in an enum grouped by value range, with BGM below 100 and SE from
 * 100 up. A parallel string table lists the same names in declaration order. Conversions go
 * through the name: an ID becomes its name by ToString, the name's position in the table is its
 * index, and an index goes back to an ID by looking up that name. Index and enum value therefore
 * differ wherever the enum skips numbers. Any member added to the enum needs its name in the table
 * at the matching position.
 */
using System;

namespace Sollanex
{
	/// <summary>
	/// サウンドIDの定義
	/// </summary>
	public static class SoundID
	{
		/// <summary>
		/// enumと文字列変換用データ
		/// サウンドID
		/// </summary>
		public enum ID
		{
			SOUND_ID_NULL = 0,								//隙間のIDはドンドン使用してください

			//▽BGM(100未満)
			BGM_TITLE_01	= 1,

			BGM_BATTLE_TUTORRIAL	= 10,					//バトル用
			BGM_BATTLE_NORMAL_01,
			BGM_BATTLE_NORMAL_02,
			BGM_BATTLE_TUTORRIAL_BOSS,
			BGM_BATTLE_MEDIUM_BOSS,
			BGM_BATTLE_AREA_BOSS,

			BGM_QUEST_01			= 20,					//クエスト用
			BGM_SUMMON_01			= 40,					//合成用


			//▽SE(100以上)
			//どこでもボタン音は100
			SE_CLICK	= 100,								//ボタン音系
			/// <summary>
			/// SE_CLICK_WELCOME is 102 as an enum value but 11 as a table index, because only the
			/// eleven names declared before it take table slots.
			/// </summary>
			SE_CLICK_WELCOME		= 102,
			SE_LEVEL_UP				= 103,
			SE_RANK_UP_FX			= 107,
			SE_CLICK_MESSAGE		= 108,
			SE_CARD_SET_MATERIAL_01	= 112,
			SE_CARD_LVUP_END		= 113,
			SE_CARD_GAUGE_UP		= 114,
			SE_SELECT_CARD			= 118,
			SE_CHANGE_CARD_INDEX	= 120,

			//ページ効果
			SE_OPEN_DEMO_MESSAGE_WINDOW	= 201,				//メッセージ送りウインドウ展開用
			SE_STAMINA_RECOVER			= 203,
			SE_OPEN_LOGIN_WINDOW		= 204,				//ログインウインドウ
			SE_DECIDE					= 206,
			SE_TOUCH					= 207,

			//▽バトルSE
			//attack
			SE_ATK_CUT				= 1000,
			/// <summary>
			/// Members from here count up by one from 1000 without explicit values, which puts
			/// SE_D_CHARGE on 1011, just below the explicit SE_ENEMY_CARD_OUT = 1012. Inserting a
			/// member into this run would push SE_D_CHARGE onto 1012 and give two names the same
			/// value.
			/// </summary>
			SE_ATK_BEAT,
			SE_ATK_STRIKE,
			SE_ATK_BITE,
			SE_ATK_SCRACH,
			SE_ATK_FORCE,
			SE_ATK_GUN,
			SE_ATTACK,
			//damage
			SE_PLAYER_DAMAGE,
			SE_PLAYER_DAMAGE_02,

			SE_PLAYER_DAMAGE_03,

			//スキルチャージ
			SE_D_CHARGE,
			//敵の召喚カード退場
			SE_ENEMY_CARD_OUT		= 1012,
			// スキルエフェクト
			SE_SKILL_00				= 1013,
			SE_SKILL_01,
			SE_SKILL_02,
			SE_SKILL_03,
			SE_SKILL_04,
			SE_SKILL_05,
			SE_SKILL_06,
			SE_SKILL_07,
			SE_SKILL_08,
			SE_SKILL_09,
			SE_SKILL_10,
			SE_SKILL_11,
			SE_SKILL_12,
			//属性別　技単発攻撃
			SE_SKILL_FIRE_01		= 1026,
			SE_SKILL_WATER_01,
			SE_SKILL_WOOD_01,
			SE_SKILL_LIGHT_01,
			SE_SKILL_LIGHT_02,

			SE_SKILL_DARK_01,
			//属性別　技「継続」単発攻撃
			SE_SKILL_FIRE_02,
			SE_SKILL_WATER_02,
			SE_SKILL_WOOD_02,
			SE_SKILL_DARK_02,
			//属性別　技　特殊攻撃
			SE_SKILL_FIRE_S_01,
			SE_SKILL_WATER_S_01,
			SE_SKILL_WOOD_S_01,
			SE_SKILL_LIGHT_S_01,
			SE_SKILL_DARK_S_01,

			//winloseSE
			SE_WIN,
			SE_LOSE,

			SE_ENEMY_APPER,

			//敵の召喚カードが攻撃対象になる時
			SE_ENEMY_CARD_TARGET,
			//神顕現スキル
			SE_SKILL_DIVINE,

			//属性別投げ物
			SE_THROW_STAR_2,

			//ブレス？おーら？突進？よくわからない音
			SE_SINEN_02,

			//敵のカードが退場
			SE_ENEMY_CARD_OUT_0,
			SE_ENEMY_CARD_OUT_1,
			SE_ENEMY_CARD_OUT_3,
			SE_ENEMY_CARD_OUT_4,	// ver3.9.0 追加

			//▽クエストSE
			SE_TAKARA_IN_01			= 1052,
			SE_BATTLE_TAP_START,						//タップして進む
			SE_QUEST_ENCOUNTERED_01	= 3000,
			SE_QUEST_ENCOUNTERED_BOSS_01,
			SE_QUEST_TREASURE_GET_REWARD = 3005,
			SE_QUEST_FOOTSTEP_01,
			SE_QUEST_CLEAR_GET_CARD_01	= 3010,
			SE_QUEST_CLEAR_NUM_COUNT,
			//罠
			SE_QUEST_TREASURE_TRAP_DMG  = 3017,

			//▽合成(シャッフルもこっちかな)
			SE_SUMMON_CREATE_01			= 4000,				//カード合成時
			SE_SUMMON_CREATE_APPEAR_CARD_01,				//合成結果カード登場時
			SE_SUMMON_CREATE_CARD_FLIP_01,					//合成結果カードタップ時
			SE_SUMMON_GET_CARD_01,							//獲得カード表示時

			SE_DEMO_OPENING_APPEAR_LEADER_CARD = 5000,
			SE_DEMO_OPENING_CARD_INTO_DECK,					//プレイヤーデッキにカード吸い込まれる音

			//▽クエストSELECT
			SE_QUEST_SELECT_FX_QUEST_ACHIEVE_02 = 6001,
			SE_QUEST_SELECT_FX_QUEST_ACHIEVE_03,

			//環境音
			SE_ENV_SUMMON_01			= 10000,
		}

		//文字列テーブル
		public static readonly string[] IDX_TO_NAME_TBL =
		{
			"SOUND_ID_NULL",
			"BGM_TITLE_01",
			"BGM_BATTLE_TUTORRIAL",		//バトル用
			"BGM_BATTLE_NORMAL_01",
			"BGM_BATTLE_NORMAL_02",
			"BGM_BATTLE_TUTORRIAL_BOSS",
			"BGM_BATTLE_MEDIUM_BOSS",
			"BGM_BATTLE_AREA_BOSS",
			"BGM_QUEST_01",				//クエスト用
			"BGM_SUMMON_01",			//合成用
			"SE_CLICK",									//ボタン音系
			"SE_CLICK_WELCOME",
			"SE_LEVEL_UP",
			"SE_RANK_UP_FX",
			"SE_CLICK_MESSAGE",
			"SE_CARD_SET_MATERIAL_01",
			"SE_CARD_LVUP_END",
			"SE_CARD_GAUGE_UP",
			"SE_SELECT_CARD",
			"SE_CHANGE_CARD_INDEX",
			"SE_OPEN_DEMO_MESSAGE_WINDOW",				//メッセージ送りウインドウ展開用
			"SE_STAMINA_RECOVER",
			"SE_OPEN_LOGIN_WINDOW",						//ログインウインドウ
			"SE_DECIDE",
			"SE_TOUCH",
			"SE_ATK_CUT",								//▽バトルSE attack
			"SE_ATK_BEAT",
			"SE_ATK_STRIKE",
			"SE_ATK_BITE",
			"SE_ATK_SCRACH",
			"SE_ATK_FORCE",
			"SE_ATK_GUN",
			"SE_ATTACK",
			"SE_PLAYER_DAMAGE",							//damage
			"SE_PLAYER_DAMAGE_02",
			"SE_PLAYER_DAMAGE_03",
			"SE_D_CHARGE",								//スキルチャージ
			"SE_ENEMY_CARD_OUT",						//敵の召喚カード退場
			"SE_SKILL_00",								// スキルエフェクト
			"SE_SKILL_01",
			"SE_SKILL_02",
			"SE_SKILL_03",
			"SE_SKILL_04",
			"SE_SKILL_05",
			"SE_SKILL_06",
			"SE_SKILL_07",
			"SE_SKILL_08",
			"SE_SKILL_09",
			"SE_SKILL_10",
			"SE_SKILL_11",
			"SE_SKILL_12",
			"SE_SKILL_FIRE_01",							//属性別　技単発攻撃
			"SE_SKILL_WATER_01",
			"SE_SKILL_WOOD_01",
			"SE_SKILL_LIGHT_01",
			"SE_SKILL_LIGHT_02",
			"SE_SKILL_DARK_01",
			"SE_SKILL_FIRE_02",							//属性別　技「継続」単発攻撃
			"SE_SKILL_WATER_02",
			"SE_SKILL_WOOD_02",
			"SE_SKILL_DARK_02",
			"SE_SKILL_FIRE_S_01",						//属性別　技　特殊攻撃
			"SE_SKILL_WATER_S_01",
			"SE_SKILL_WOOD_S_01",
			"SE_SKILL_LIGHT_S_01",
			"SE_SKILL_DARK_S_01",
			"SE_WIN",									//winloseSE
			"SE_LOSE",
			"SE_ENEMY_APPER",
			"SE_ENEMY_CARD_TARGET",						//敵の召喚カードが攻撃対象になる時
			"SE_SKILL_DIVINE",							//神顕現スキル
			"SE_THROW_STAR_2",							//属性別投げ物
			"SE_SINEN_02",								//ブレス？おーら？突進？よくわからない音
			"SE_ENEMY_CARD_OUT_0",						//敵のカードが退場
			"SE_ENEMY_CARD_OUT_1",
			"SE_ENEMY_CARD_OUT_3",
			"SE_ENEMY_CARD_OUT_4",
			"SE_TAKARA_IN_01",							//▽クエストSE
			"SE_BATTLE_TAP_START",						//タップして進む
			"SE_QUEST_ENCOUNTERED_01",
			"SE_QUEST_ENCOUNTERED_BOSS_01",
			"SE_QUEST_TREASURE_GET_REWARD",
			"SE_QUEST_FOOTSTEP_01",
			"SE_QUEST_CLEAR_GET_CARD_01",
			"SE_QUEST_CLEAR_NUM_COUNT",
			"SE_QUEST_TREASURE_TRAP_DMG",				//罠
			"SE_SUMMON_CREATE_01",						//▽合成 カード合成時
			"SE_SUMMON_CREATE_APPEAR_CARD_01",			//合成結果カード登場時
			"SE_SUMMON_CREATE_CARD_FLIP_01",			//合成結果カードタップ時
			"SE_SUMMON_GET_CARD_01",					//獲得カード表示時
			"SE_DEMO_OPENING_APPEAR_LEADER_CARD",
			"SE_DEMO_OPENING_CARD_INTO_DECK",			//プレイヤーデッキにカード吸い込まれる音
			"SE_QUEST_SELECT_FX_QUEST_ACHIEVE_02",		//▽クエストSELECT
			"SE_QUEST_SELECT_FX_QUEST_ACHIEVE_03",
			"SE_ENV_SUMMON_01",							//環境音
		};

		/// <summary>
		/// Enum.ToString gives the member name for a defined value, but an undefined value such as
		/// (SoundID.ID)2 yields "2", which matches no table entry.
		/// </summary>
		public static string ID_TO_NAME(SoundID.ID _id)
		{
			return _id.ToString();
		}

		public static int ID_TO_IDX(SoundID.ID _id)
		{
			// Goes through the name, so the result is a table position rather than the enum value:
			// BGM_BATTLE_TUTORRIAL, value 10, returns 2, and an undefined value returns -1.
			return NAME_TO_IDX( ID_TO_NAME(_id) );
		}

		public static int NAME_TO_IDX(string _name)
		{
			// Array.IndexOf compares with ordinary case-sensitive string equality and returns -1
			// when the name is absent, including for null, since the table holds no null entry.
			return System.Array.IndexOf(IDX_TO_NAME_TBL, _name);
		}

		public static SoundID.ID NAME_TO_ID(string _name)
		{
			int idx = NAME_TO_IDX(_name);
			// The table check runs first, so a name missing from the table gives SOUND_ID_NULL
			// without calling EnumUtil. SOUND_ID_NULL is also passed to NameToEnum as its second
			// argument.
			return (0<=idx) ? SolviVik.EnumUtil.NameToEnum<SoundID.ID>(_name, ID.SOUND_ID_NULL) : ID.SOUND_ID_NULL;
		}

		public static string IDX_TO_NAME(int _idx)
		{
			// An index outside 0 to Length-1, such as -1 or the table length itself, gives null
			// instead of throwing.
			return ((0<=_idx) && (_idx<IDX_TO_NAME_TBL.Length)) ? IDX_TO_NAME_TBL[_idx] : null;
		}

		public static SoundID.ID IDX_TO_ID(int _idx)
		{
			// Index 10 yields SE_CLICK. An out-of-range index gives a null name, which NAME_TO_IDX
			// reports as -1, so NAME_TO_ID returns SOUND_ID_NULL.
			return NAME_TO_ID( IDX_TO_NAME(_idx) );
		}
	}
}
