/*
 * Singleton MonoBehaviour that loads quest and step tables. OnInitialize marks LOADING and starts
 * a coroutine that requests both JSON assets and yields each frame until both exist. Setup then
 * groups quest rows into QuestParamData keyed by questID, stores step rows keyed by stepID, and
 * marks COMPLETE. The static getters read the instance's dictionaries, which stay null until Setup
 * runs, so callers should wait for IsComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SolviVik;
using UnityEngine;


namespace Sollanex
{
    /// <summary>
    /// クエストパラメータデータマネージャー
    /// </summary>
    public class QuestDataManager : SingletonMonoBehaviour<QuestDataManager>
    {
        #region 定義（列挙型）
        /// <summary>
        /// ロードの状態
        /// </summary>
        private enum LOAD_STATE
        {
            /// <summary>
            /// WAIT is 0, the default of LoadState, so IsWaiting is true until OnInitialize runs.
            /// </summary>
            WAIT     ,
            LOADING  ,
            COMPLETE ,
        }
        #endregion // 定義（列挙型）

        #region プロパティ
        /// <summary>
        /// Null until Setup runs. Getters called before then dereference null.
        /// </summary>
        private Dictionary<QuestID.ID, QuestParamData> questParam { get; set; }

        private Dictionary<string,     QuestStepParamData> questStepParam { get; set; }
		#endregion // プロパティ


		#region フィールド
		private const string QUEST_PARAM      = "json/questParam"     ;
		private const string QUEST_STEP_PARAM = "json/questStepParam" ;
		private LOAD_STATE LoadState; // ロード状態を格納
		#endregion // フィールド


		#region 関数
		/// <summary>
		/// パラメータ格納
		/// </summary>
		private void Setup()
		{
            // The dictionaries are recreated on each Setup, discarding any earlier data.
            questParam     = new Dictionary<QuestID.ID , QuestParamData>() ;
            questStepParam = new Dictionary<string     , QuestStepParamData>() ;
            Load_For<QuestBaseParamData  >(QUEST_PARAM     );
            Load_For<QuestStepParamData >(QUEST_STEP_PARAM );
            // COMPLETE is set only after both tables have been parsed synchronously.
            LoadState = LOAD_STATE.COMPLETE;
		}


		/// <summary>
		/// Type別でのロード
		/// </summary>
		/// <typeparam name="Type">格納したいパラメータの型</typeparam>
        /// <param name="_url">       ロード先</param>
        private void Load_For<Type>(string _url)
        {
            string _text = ResourceManager.GetResTextAsset(_url).text;
            JsonData json = new JsonData(_text);


            // _key persists across rows, so a row without a questID is applied to the most recent
            // quest. With rows Q1 TYPE_PARAM, unnamed TYPE_REWARD, Q2 TYPE_PARAM, the reward goes
            // to Q1. If the first row has no questID, the indexer below looks up QUEST_ID_NULL and
            // throws KeyNotFoundException unless that key exists.
            QuestID.ID _key = QuestID.ID.QUEST_ID_NULL;
            foreach ( var _data in json.jsonList )
            {
                // クエスト用
                if (typeof(Type) == typeof(QuestBaseParamData))
                {
                    QuestBaseParamData _dataPool = new QuestBaseParamData();
                    _dataPool.SetByObject(_data as Dictionary<string,object>);
                    
                    // 名称IDがある場合は それを取得しておく
                    if (_dataPool.questID != QuestID.ID.QUEST_ID_NULL)
                    {
                        _key = _dataPool.questID;
                        QuestParamData _questData = new QuestParamData();
                        // Offers a fresh QuestParamData for this questID before the row itself is
                        // applied to the entry stored under that key.
                        _dataPool.SafeAddDictionary(questParam,_dataPool.questID,_questData);
                    }

                    // 基本クエストデータを作成
                    questParam[_key].SetData(_dataPool);
                }

                // クエストステップ用
                if (typeof(Type) == typeof(QuestStepParamData))
                {
                    QuestStepParamData _dataPool = new QuestStepParamData();
                    _dataPool.SetByObject(_data as Dictionary<string,object>);
                    // Step rows are stored whole, keyed by stepID. Nothing groups them the way
                    // quest rows are grouped.
                    _dataPool.SafeAddDictionary(questStepParam,_dataPool.stepID,_dataPool);
                }


            }

            
        }
		#endregion // 関数

        #region static関数（取得系）
        /// <summary>
		/// ロード済みかどうか
		/// </summary>
		public static bool IsComplete()
		{
			var instance = QuestDataManager.instance;
			if (instance == null) return false;
            return instance.LoadState == LOAD_STATE.COMPLETE;
		}

        /// <summary>
		/// ロード待ちかどうか
		/// </summary>
		public static bool IsWaiting()
		{
			var instance = QuestDataManager.instance;
			if (instance == null) return false;
            return instance.LoadState == LOAD_STATE.WAIT;
		}

        /// <summary>
		/// クエストのリストを取得する
		/// </summary>
        public static List<QuestParamData> GetQuestList(List<QuestID.ID> _idList)
        {
            var instance = QuestDataManager.instance;
            if (instance == null) return null;

            List<QuestParamData> _paramList = new List<QuestParamData>();
           
            foreach (var _id in _idList)
            {
                // The indexer throws KeyNotFoundException for an ID that was never loaded, unlike
                // GetQuestData.
                _paramList.Add(instance.questParam[_id]);
            }
        
            return _paramList;
        }

        /// <summary>
		/// クエストデータを取得する
		/// </summary>
        public static QuestParamData GetQuestData(QuestID.ID _questID)
        {
            var instance = QuestDataManager.instance;
            // With no instance this returns an empty object, but with an instance and an unknown
            // ID it returns null.
            if (instance == null) return new QuestParamData();

            QuestParamData _quest = null;
            instance.questParam.TryGetValue(_questID, out _quest);
        
            return _quest;
        }

        /// <summary>
		/// クエストのステップを取得する
		/// </summary>
        public static QuestStepParamData GetStepData(string _stepID)
        {
            var instance = QuestDataManager.instance;
            if (instance == null) return new QuestStepParamData();

            QuestStepParamData _step = null;
            instance.questStepParam.TryGetValue(_stepID, out _step);
        
            return _step;
        }


        /// <summary>
		/// クエストの情報アイテムを取得する
		/// </summary>
        public static List<ItemData> GetQuestInfoList(QuestID.ID _questID)
        {
            var instance = QuestDataManager.instance;
            if (instance == null) return new List<ItemData>();

            // For an ID that is not loaded, GetQuestData returns null, and reading infoList from
            // it throws NullReferenceException.
            return GetQuestData(_questID).infoList;
        }


        /// <summary>
		/// 全てのクエストIDのリストを取得する
		/// </summary>
        public static List<QuestID.ID> GetAllQuestID()
        {
            List<QuestID.ID> idList = new List<QuestID.ID>();

            // Collects every loaded quest ID in the dictionary's enumeration order.
            foreach (var _key in SingletonMonoBehaviour<QuestDataManager>.instance.questParam.Keys)
            {
                idList.Add( _key );
            }
        
            return idList;
        }
		#endregion // static関数（取得系）



		#region コルーチン
		#region 関数
		public override void OnInitialize()
		{
			// LOADING is set before the coroutine starts, so IsWaiting turns false at once.
			LoadState = LOAD_STATE.LOADING;
			StartCoroutine( InitCoroutine() );
		}


		/// <summary>
		/// 初期化
		/// </summary>
        private IEnumerator InitCoroutine()
        {      
			// Both loads are requested before waiting so that they can progress together. Each
			// yield waits one frame.
			ResourceManager.Load ( QUEST_PARAM      );
			ResourceManager.Load ( QUEST_STEP_PARAM );

            while (!ResourceManager.IsExist(QUEST_PARAM     )){ yield return 0; }
            while (!ResourceManager.IsExist(QUEST_STEP_PARAM)){ yield return 0; }
            Setup();
        }
		#endregion // 関数
		#endregion // コルーチン
	}
}
