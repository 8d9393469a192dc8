/*
 * Loads the game-parameter JSON table through ResourceManager and exposes its values through
 * static getters on a singleton. OnInitialize marks the manager as loading and starts a coroutine.
 * The coroutine requests the asset, polls each frame until it exists, then runs Setup. Setup
 * parses every row into a GameParamData keyed by GameType.ID and only then sets the state to
 * complete. Types whose ID_TO_ISSUM string is empty hold one scalar in param, while other types
 * gather several rows into a table keyed by each row's param1. The dictionary is unset until Setup
 * runs, so the getters depend on IsComplete being true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace Sollanex
{
    public class GameDataManager : SolviVik.SingletonMonoBehaviour<GameDataManager>
    {
        // state
        private enum LOAD_STATE
        {
            /// <summary>
            /// WAIT is value 0, which is also the field's default, so a manager that exists but has
            /// not had OnInitialize called reports IsWaiting as true.
            /// </summary>
            WAIT = 0,
            LOADING,
            COMPLETE,
        }
        // path
        const string GAME_PARAM = "json/gameParam";

        // data
        private LOAD_STATE LoadState;
        /// <summary>
        /// Keyed by parameter type. Each value holds either a scalar in param or a row table in
        /// paramDic, depending on the type's ID_TO_ISSUM string.
        /// </summary>
        Dictionary<GameType.ID, GameParamData> gameParam { get; set; }

        // json変換
        void Setup()
        {
			// The dictionary is rebuilt from scratch here, so any earlier contents are dropped,
			// and it stays null until this method runs.
			gameParam = new Dictionary<GameType.ID, GameParamData>();
			string jsonText = ResourceManager.GetResTextAsset(GAME_PARAM).text;
            JsonData jsonData = new JsonData(jsonText);
            foreach (object value in jsonData.jsonList)
            {
                GameParamData gameParamData = new GameParamData();
                // SetByObject fills only type and the scalar param from the row's type and param1
                // columns; the row table is filled by SetData in the branch below.
                gameParamData.SetByObject(value as Dictionary<string, object>);

				// An empty ID_TO_ISSUM string marks a one-row scalar parameter; any other value
				// marks a type that spans several rows merged into one table.
				if(GameType.ID_TO_ISSUM(gameParamData.type) == string.Empty)
				{
					gameParamData.SafeAddDictionary(
						gameParam,
						gameParamData.type,
						gameParamData
					);
				}
				else
				{
					// Rows of a table type are merged into the first GameParamData stored for that
					// type, and a later instance built above is discarded once its row is copied
					// in. For example, two TYPE_RANK rows with param1 1 and 2 give one entry whose
					// paramDic has a row for each rank.
					if(gameParam.ContainsKey(gameParamData.type))
					{
						gameParam[gameParamData.type].SetData(value as Dictionary<string, object>);
					}
					else
					{
						gameParamData.SetData(value as Dictionary<string, object>);
						gameParam.Add(
							gameParamData.type,
							gameParamData
						);
					}
				}
            }
            // Completion is set only after every row is stored, so IsComplete returning true means
            // the dictionary is fully built.
            LoadState = LOAD_STATE.COMPLETE;
        }

        // 終了しているか
        static public bool IsComplete()
        {
            // Returns false rather than throwing when no singleton instance exists.
            return (null != SingletonMonoBehaviour<GameDataManager>.instance) ? SingletonMonoBehaviour<GameDataManager>.instance.LoadState == LOAD_STATE.COMPLETE : false;
        }

        // ローディング中か
        static public bool IsWaiting()
        {
            return (null != SingletonMonoBehaviour<GameDataManager>.instance) ? SingletonMonoBehaviour<GameDataManager>.instance.LoadState == LOAD_STATE.WAIT : false;
        }

        // 初期化（非同期初期化用）
        public override void OnInitialize()
		{
			LoadState = LOAD_STATE.LOADING;
			// A Unity coroutine runs up to its first yield immediately, so if the asset is already
			// present Setup can finish before this method returns.
			StartCoroutine(InitCoroutine());
		}

        IEnumerator InitCoroutine()
        {
			ResourceManager.Load(GAME_PARAM);

            // Polls once per frame until the requested asset is available. There is no timeout, so
            // a load that never finishes leaves the state at LOADING.
            while (ResourceManager.IsExist(GAME_PARAM) == false)
            {
                yield return 0;
            }

            Setup();
        }

        // GameParam取得（Type指定）
        static public GameParamData GetGameParam(GameType.ID _type)
        {
            // This freshly built instance is what comes back when no manager exists; otherwise
            // TryGetValue assigns gpd from the dictionary.
            GameParamData gpd = new GameParamData();
            if (null != SingletonMonoBehaviour<GameDataManager>.instance)
            {
                SingletonMonoBehaviour<GameDataManager>.instance.gameParam.TryGetValue(_type, out gpd);
            }
            return gpd;
        }

        //TYPE_GET_FP_FROM_FRIEND
        static public int GetGetFPFromFriend()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_GET_FP_FROM_FRIEND);
            // Scalar getters return the row's param1 value through ImpOperator's explicit
            // conversion to int.
            return (int)param.param;
        }

        //TYPE_GET_FP_FROM_GUEST
        static public int GetGetFPFromGuest()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_GET_FP_FROM_GUEST);
            return (int)param.param;
        }

        //TYPE_FRIEND_MAX
        static public int GetFriendMax()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_FRIEND_MAX);
            return (int)param.param;
        }

        //TYPE_RANK_INIT
        static public int GetRankInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RANK_INIT);
            return (int)param.param;
        }

        //TYPE_RANK_MAX
        static public int GetRankMax()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RANK_MAX);
            return (int)param.param;
        }

        //TYPE_RANK
        static public int GetRankNeedExp(int _rank)
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RANK);
            // TYPE_RANK rows are keyed by rank (param1). Column 0 is param2, column 1 is param3,
            // and so on, so GetRankStaminaLimit(10) reads the list stored under "10" at index 1.
            return (int)param.GetParam(_rank, 0);
        }
        static public int GetRankStaminaLimit(int _rank)
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RANK);
            return (int)param.GetParam(_rank, 1);
        }
        static public int GetRankDeckCostLimit(int _rank)
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RANK);
            return (int)param.GetParam(_rank, 2);
        }
        static public int GetRankFriendLimit(int _rank)
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RANK);
            return (int)param.GetParam(_rank, 3);
        }

        //TYPE_CRYSTAL_INIT
        static public int GetCrystalInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CRYSTAL_INIT);
            return (int)param.param;
        }

        //TYPE_STAMINA_INIT
        static public int GetStaminaInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STAMINA_INIT);
            return (int)param.param;
        }

        //TYPE_STAMINA_MAX
        static public int GetStaminaMax()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STAMINA_MAX);
            return (int)param.param;
        }

        //TYPE_STAMINA_RECOVER_TIME
        static public long GetStaminaRecoverTime()
        {
            double timeMsec;
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STAMINA_RECOVER_TIME);
            // The product is formed in double and then truncated toward zero into a long, so the
            // two TimeUtil factors are applied without int arithmetic.
            timeMsec = (double)param.param *
                SolviVik.TimeUtil.MSEC_SECOND *
                SolviVik.TimeUtil.MSEC_TO_NSEC;
            return (long)timeMsec;

        }

        //TYPE_CORE_INIT
        static public int GetCoreInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CORE_INIT);
            return (int)param.param;
        }

        //TYPE_SILVER_CORE_INIT
        static public int GetSilverCoreInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_SILVER_CORE_INIT);
            return (int)param.param;
        }

        //TYPE_GUILD_POINT_INIT
        static public int GetGuildPointInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_GUILD_POINT_INIT);
            return (int)param.param;
        }

        //TYPE_RAID_POINT_INIT
        static public int GetRaidPointInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_RAID_POINT_INIT);
            return (int)param.param;
        }

        //TYPE_CARD_HAVE_LV_INIT
        static public int GetCardHaveLvInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CARD_HAVE_LV_INIT);
            return (int)param.param;
        }

        //TYPE_CARD_HAVE_LV_MAX
        static public int GetCardHaveLvMax()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CARD_HAVE_LV_MAX);
            return (int)param.param;
        }

        //TYPE_CARD_HAVE_LV
        static public int GetCardHaveLvHaveMax(int _cardHaveLv)
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CARD_HAVE_LV);
            // TYPE_CARD_HAVE_LV rows are keyed by level. Column 0 (param2) feeds this getter and
            // column 1 (param3) feeds GetCardHaveLvNeedCrystal.
            return (int)param.GetParam(_cardHaveLv, 0);
        }

        static public int GetCardHaveLvNeedCrystal(int _cardHaveLv)
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CARD_HAVE_LV);
            return (int)param.GetParam(_cardHaveLv, 1);
        }

        //TYPE_CARD_HAVE_INIT
        static public List<string> GetCardHaveInit()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_CARD_HAVE_INIT);
            List<string> list = new List<string>();
            // Reads the row whose key is "0"; the Dictionary indexer throws if that row is absent.
            // Each column of the row is a card ID, and empty cells are skipped so blank columns
            // add no entries.
            foreach (ImpOperator cardID in param.paramDic["0"])
            {
                if ((string)cardID == string.Empty) { continue; }
                list.Add((string)cardID);
            }
            return list;
        }


        //TYPE_SUPPORT_FRIEND_TIME
        static public float GetSupportFriendTime()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_SUPPORT_FRIEND_TIME);
            // Scales the stored value by 1000 * 60 = 60 000, so a stored 5 becomes 300 000. The
            // next four getters apply the same scaling.
            return (float)param.param * 1000 * 60;
        }

        //TYPE_INVITE_FRIEND_TIME
        static public float GetInviteFriendTime()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_INVITE_FRIEND_TIME);
            return (float)param.param * 1000 * 60;
        }

        //TYPE_SEND_GIFT_TIME
        static public float GetSendGiftTime()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_SEND_GIFT_TIME);
            return (float)param.param * 1000 * 60;
        }

        //TYPE_ADD_OPPONENT_TIME
        static public float GetAddOpponentTime()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_ADD_OPPONENT_TIME);
            return (float)param.param * 1000 * 60;
        }

        //TYPE_OPPONENT_TIME
        static public float GetOpponentTime()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_OPPONENT_TIME);
            return (float)param.param * 1000 * 60;
        }

        // 進化判定Lv
        static public int GetBreakLv()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_BREAK_LV);
            return (int)param.param;
        }

        // 進化回数上限
        static public int GetBreakCntMax()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_BREAK_CNT_MAX);
            return (int)param.param;
        }

        // 決着時の自分側の残りHP
        static public float GetPvpPlayerCompHp()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_PLAYER_COMP_HP);
            // The PvP and strength getters from here on return the raw scalar as a float, without
            // scaling.
            return (float)param.param;
        }

        // 決着時の相手側の残りHP（勝利時）
        static public float GetPvpOpponentCompHp1()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_COMP_HP_1);
            return (float)param.param;
        }

        // 決着時の相手側の残りHP（敗北時）
        static public float GetPvpOpponentCompHp2()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_COMP_HP_2);
            return (float)param.param;
        }

        // SPのカム用係数
	    static public float GetPvpPlayerCompSp()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_PLAYER_COMP_SP);
            return (float)param.param;
	    }

        // SPのカム用係数
	    static public float GetPvpOpponentCompSp()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_COMP_SP);
            return (float)param.param;
	    }

        // SPのカム用係数（無敗脱出時）
	    static public float GetPvpOpponentCompSpWithWinning()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_COMP_SP_WITH_WINNING);
            return (float)param.param;
	    }

        // SPの加算係数
	    static public float GetPvpOpponentAddSp()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_ADD_SP);
            return (float)param.param;
	    }

        // SPの加算係数（無敗脱出時）
	    static public float GetPvpOpponentAddSpWithWinning()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_ADD_SP_WITH_WINNING);
            return (float)param.param;
	    }

        // 魔法攻撃に対するダメージ軽減率（%）
        static public float GetPvpMagicDmgResist()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_MAGIC_DMG_RESIST);
            return (float)param.param;
        }

        // PvPでの対戦相手の物理DEF調整
	    static public float GetOpponentPhysicsDefRate()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_OPPONENT_PHYSICS_DEF_RATE);
            return (float)param.param;
	    }

        // PvPでの自キャラの物理DEF調整
	    static public float GetPlayerPhysicsDefRate()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_PLAYER_PHYSICS_DEF_RATE);
            return (float)param.param;
	    }

        // PvPでの自キャラの魔法DEF調整
        static public float GetPlayerMagicDefRate()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_PLAYER_MAGIC_DEF_RATE);
            return (float)param.param;
	    }

        // PvPでの勝利ボーナス値（自キャラ被ダメ増加率（%））
	    static public float GetPlayerReceiveAddDmgWithWinning()
	    {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_PVP_PLAYER_RECEIVE_ADD_DMG_WITH_WINNING);
            return (float)param.param;
	    }

        // 戦力計算式の倍率変更用（HP）
        static public float GetStrengthCoefHp()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STRENGTH_COEF_HP);
            return (float)param.param;
        }

        // 戦力計算式の倍率変更用（Atk）
        static public float GetStrengthCoefAtk()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STRENGTH_COEF_ATK);
            return (float)param.param;
        }

        // 戦力計算式の倍率変更用（Int）
        static public float GetStrengthCoefInt()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STRENGTH_COEF_INT);
            return (float)param.param;
        }

        // 戦力計算式の倍率変更用（Def）
        static public float GetStrengthCoefDef()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STRENGTH_COEF_DEF);
            return (float)param.param;
        }

        // 戦力計算式の倍率変更用（Sp）
        static public float GetStrengthCoefSp()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_STRENGTH_COEF_SP);
            return (float)param.param;
        }

        // PvPでのデッキ戦力差上限（%）
        static public int GetMaxStrengthDiffer()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_MAX_STRENGTH_DIFFER);
            return (int)param.param;
        }

        // PvPでの無双ボーナス取得上限
        static public int GetWinBonusMax()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_WIN_BONUS_MAX);
            return (int)param.param;
        }

        // facebook連携リワード取得
        static public ItemData GetLinkFacebookReward()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_LINK_FACEBOOK_REWARD);

			// Row 0 of the TYPE_LINK_FACEBOOK_REWARD table supplies the category name (param2),
			// item ID (param3) and amount (param4). ItemCategoryType.NAME_TO_ID maps the name to
			// its enum.
			ItemCategoryType.ID    cate    = ItemCategoryType.NAME_TO_ID((string)param.GetParam(0,0));
			string     itemID  = (string)param.GetParam(0,1);
			int        val     = (int)param.GetParam(0,2);

			return new ItemData( cate, itemID, val, 0, 0 );
        }

        // facebook連携リワード取得
        static public ItemData GetLinkFBPhantomChronicleReward()
        {
            GameParamData param = GameDataManager.GetGameParam(GameType.ID.TYPE_LINK_FACEBOOK_REWARD);

			// Uses the same table and column layout as GetLinkFacebookReward, but reads the row
			// keyed 1.
			ItemCategoryType.ID cate = ItemCategoryType.NAME_TO_ID((string)param.GetParam(1,0));
			string itemID  = (string)param.GetParam(1,1);
			int val = (int)param.GetParam(1,2);


			return new ItemData( cate , itemID, val , 0 , 0 );
        }

    }

    /// <summary>
    /// Holds one parameter type. type and the scalar param come from SetByObject, while paramDic
    /// collects one list per row added through SetData.
    /// </summary>
    public class GameParamData : ParamDataBase
    {
        // プロパティ
        public GameParamData()
        {
            type = GameType.ID.TYPE_NULL;
            paramDic = new Dictionary<object, List<ImpOperator>>();
        }

        // Jsonから変換
        public override void SetByObject(Dictionary<string, object> _obj)
        {
            base.dic = _obj;
            type = GetData<GameType.ID>("type", type);
			param = GetData("param1");
        }

        public void SetData(Dictionary<string, object> _obj)
        {
            base.dic = _obj;
            // The raw param1 object is the row key. GetParam looks rows up by a string, so this
            // key must compare equal to the string form of the index that callers pass.
            object key = dic["param1"];
            int paramCnt = 2;
            List<ImpOperator> listParam = new List<ImpOperator>();
            // Gathers param2, param3 and onward until the first missing key, so list index 0 is
            // param2. A row with only param1 stores an empty list.
            while (IsValidKey("param" + paramCnt))
            {
                listParam.Add(GetData("param" + paramCnt));
                paramCnt++;
            }
            // A repeated row key replaces the earlier row's list instead of throwing.
            if (paramDic.ContainsKey(key) == true)
            {
                paramDic[key] = listParam;
            }
            else
            {
                paramDic.Add(key, listParam);
            }
        }

		public ImpOperator GetParam(object _key , int _idx)
        {
            // _key is converted with ToString, so an int 3 looks up the row stored under "3". A
            // missing row or an out-of-range column throws from the Dictionary or List indexer.
            string key = _key.ToString();

            return paramDic[key][_idx];
        }

        public bool IsNull()
        {
			// True while type still holds the constructor's TYPE_NULL.
			return type == GameType.ID.TYPE_NULL;
        }

        // table data
        public GameType.ID type { get; private set; }
        public ImpOperator param { get; private set; }
        public Dictionary<object, List<ImpOperator>> paramDic { get; private set; }
    }

}
