/*
 * Loads enemy AI parameters and five enemy area JSON files, then indexes them for static lookup.
 * OnInitialize marks the load as running and starts InitCoroutine. The coroutine requests each
 * resource, yields every frame until it exists, then calls Setup, which parses the texts into
 * aiParam and enemyParam and marks the load complete. Each area file is a flat row list: a
 * formation row opens a bundle, and the card rows after it fill that bundle. The static getters
 * reach the data through the singleton and return fresh empty objects when it or the key is
 * missing.
 */
using System.Collections;
using System.Collections.Generic;
using SolviVik;
namespace Sollanex
{
	public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
	{
		private const string AI_PARAM = "json/enemyAIParam";
		private const string AREA_1_5 = "json/areaEnemy1-5";
		private const string AREA_6_10 = "json/areaEnemy6-10";
		private const string AREA_11_15 = "json/areaEnemy11-15";

		//内部定義
		enum LOAD_STATE
		{
			WAIT = 0,		///<ロード待ち
			LOADING,		///<ロード中
			COMPLETE,		///<ロード完了
		}

		private Dictionary<string, EnemyBundle> enemyParam { get; set; }
		private Dictionary<string, EnemyAIParam> aiParam { get; set; }
		/// <summary>
		/// Starts at WAIT, the enum's zero value, until OnInitialize sets LOADING; Setup sets
		/// COMPLETE.
		/// </summary>
		LOAD_STATE LoadState;

		EnemyBundle workBundle = new EnemyBundle();
		EnemyParamData workEnemyData = new EnemyParamData();

		private void Setup()
		{
			this.aiParam = new Dictionary<string, EnemyAIParam>();
			this.enemyParam = new Dictionary<string, EnemyBundle>();
			// Both dictionaries are created only here, so the lookup methods should be used after
			// IsComplete turns true.
			this.Load_For<EnemyAIParam>(EnemyManager.AI_PARAM);
			for (int i = 0; i < 5; i++)
			{
				CreateDictionary(EnemyJsonPath.IDX_TO_FILE(i));
			}
			this.LoadState = EnemyManager.LOAD_STATE.COMPLETE;
		}

		private void CreateDictionary(string _url)
		{
			string jsonText = ResourceManager.GetResTextAsset(_url).text;
			JsonData jsonData = new JsonData(jsonText);
			List<object> jList = jsonData.jsonList;
			// Resetting the scratch objects for each file keeps a bundle from spanning two files.
			this.workBundle = new EnemyBundle();
			this.workEnemyData = new EnemyParamData();
			if (jList.Count > 0)
			{
				// The first row is loaded ahead of the loop, and each branch loads row i+1 through
				// SetNextData, so each processed pass finds row i in workEnemyData.
				this.workEnemyData.SetByObject(jList[0] as Dictionary<string, object>);
				//編成と敵データ生成
				for (int i = 0; i < jList.Count; i++)
				{
					// Example for rows F(A), C1, C2, F(B), C3: row 0 names bundle A, and C1 and C2
					// are added to it. Once F(B) is read after C2, bundle A is stored and a new
					// bundle is started. F(B) names the new bundle B, and C3, as the last row,
					// stores bundle B.
					if (this.workEnemyData.type == EnemyParamData.TYPE_FORMATION||
					    this.workEnemyData.type==string.Empty)
					{
						FormationProcess(i, jList);
					}
					else if (this.workEnemyData.type == EnemyParamData.TYPE_CARD ||
					           this.workEnemyData.type == EnemyParamData.TYPE_RAD_CARD)
					{
						CardParamProcess(i, jList);
					}
				}
			}

		}

		private void Load_For<Type>(string _url)
		{
			string jsonText = ResourceManager.GetResTextAsset(_url).text;
			JsonData jsonData = new JsonData(jsonText);
			foreach (object dics in jsonData.jsonList)
			{

				if (typeof(Type) == typeof(EnemyAIParam))
				{
					EnemyAIParam param = new EnemyAIParam();
					param.SetByObject(dics as Dictionary<string, object>);
					// Keyed by enemyAIIDName, the value SetByObject read from enemyAIID.
					param.SafeAddDictionary(this.aiParam, param.enemyAIIDName, param);
				}
			}
		}

		/// <summary>
		/// 次のインデックスデータを準備
		/// </summary>
		private bool SetNextData(int _index,List<object> _jList) 
		{
			bool ret = false;
			if (_index + 1 < _jList.Count)
			{
				ret = true;
				workEnemyData.SetByObject(_jList[_index + 1] as Dictionary<string, object>);
			}
			return ret;
		}
		
		/// <summary>
		/// 編成パラメータ処理
		/// </summary>
		private void FormationProcess(int _index, List<object> _jList)
		{
			// Every bundle gets FORMATION_6 whatever the row holds; the formation row's enemyID
			// becomes the bundle key.
			workBundle.formation = (int)EnemyFormationType.ID.FORMATION_6;
			workBundle.enemyIDName = workEnemyData.enemyID;
			SetNextData(_index, _jList);
		}

		/// <summary>
		/// カードパラメータ処理
		/// </summary>
		private void CardParamProcess(int _index,List<object> _jList)
		{
			workBundle.enemyList.Add(workEnemyData);
			// A new object is created before SetNextData so that loading the next row does not
			// overwrite the card just added to the list.
			workEnemyData = new EnemyParamData();
			if (SetNextData(_index, _jList))
			{
				if (workEnemyData.type == EnemyParamData.TYPE_FORMATION ||
				    workEnemyData.type == string.Empty)
				{
					// The bundle is stored when the next row starts a new formation or, below,
					// when the file ends. Dictionary.Add throws on a repeated enemyIDName, so
					// formation IDs must be unique across all files.
					enemyParam.Add(workBundle.enemyIDName, workBundle);
					workBundle = new EnemyBundle();
				}
			}
			else
			{
				enemyParam.Add(workBundle.enemyIDName, workBundle);
			}
		}

		#region 静的関数

		/// <summary>
		/// 完了確認
		/// </summary>
		public static bool IsComplete()
		{
			EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
			if (instance == null)
			{
				return false;
			}
			return instance.LoadState == EnemyManager.LOAD_STATE.COMPLETE;
		}

		public static bool IsWaiting()
		{
			EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
			if (instance == null)
			{
				return false;
			}
			return instance.LoadState == EnemyManager.LOAD_STATE.WAIT;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public override void OnInitialize()
		{
			this.LoadState = EnemyManager.LOAD_STATE.LOADING;

			this.StartCoroutine(InitCoroutine());
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private IEnumerator InitCoroutine()
		{
			ResourceManager.Load(EnemyManager.AI_PARAM);
			// Resources are requested one at a time, each loop waiting a frame until
			// ResourceManager reports the asset present; Setup reads their text directly, so it
			// needs all of them.
			while (!ResourceManager.IsExist(EnemyManager.AI_PARAM))
			{
				yield return 0;
			}
			for (int i = 0; i < 5; i++)
			{
				ResourceManager.Load(EnemyJsonPath.IDX_TO_FILE(i));	
				while (!ResourceManager.IsExist(EnemyJsonPath.IDX_TO_FILE(i)))
				{
					yield return 0;
				}
			}

			this.Setup();
		}

		/// <summary>
		/// 敵
		/// </summary>
		/// <param name="_enemyID">基点となる敵のID</param>
		public static EnemyBundle GetEnemyBundle(string _enemyID)
		{
            EnemyBundle _bundle = new EnemyBundle();

			EnemyManager.GetEnemyBundle(_enemyID,ref _bundle);
            return _bundle;
		}

        /// <summary>
        /// 敵
        /// </summary>
        /// <param name="_enemyID">基点となる敵のID</param>
        public static bool GetEnemyBundle(string _enemyID,ref EnemyBundle _ret)
        {
            EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
            if (instance == null)
            {
                _ret = new EnemyBundle();
                return false;
            }

            // TryGetValue sets _ret to null on a miss, so it is replaced with an empty bundle.
            if (!instance.enemyParam.TryGetValue(_enemyID, out _ret))
            {
                _ret = new EnemyBundle();
                return false;
            }
            return true;

        }
		/// <summary>
		/// AIパラメータ取得
		/// </summary>
		public static EnemyAIParam GetEnemyAIParam(string _aiID)
		{
            EnemyAIParam _param = new EnemyAIParam();
			EnemyManager.GetEnemyAIParam(_aiID, ref _param);
            return _param;
		}

        /// <summary>
        /// AIパラメータ取得
        /// </summary>
        public static bool GetEnemyAIParam(string _aiID,ref EnemyAIParam _ret)
        {
            EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
            if (instance == null)
            {
                _ret = new EnemyAIParam();
                return false;
            }
            if (!instance.aiParam.TryGetValue(_aiID, out _ret))
            {
                _ret = new EnemyAIParam();
                return false;
            }
            return true;

        }
		
		/// <summary>
		/// EnemyAIオブジェクト取得
		/// </summary>
		public static AI_Base GetAIObject(string _idName)
		{
			EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
			if (instance == null)
			{
				return new AI_Base();
			}
			
			// An empty ID falls back to ENEMY_AI_ID_0; an unknown ID yields an empty EnemyAIParam
			// whose genre is NULL.
			if(_idName==string.Empty){
				_idName = "ENEMY_AI_ID_0";
			}
			
			EnemyAIParam _param = EnemyManager.GetEnemyAIParam(_idName);
			return EnemyManager.GetAIObject(_param);
		}

        /// <summary>
        /// EnemyAIオブジェクト取得
        /// </summary>
        public static AI_Base GetAIObject(EnemyAIParam _param)
        {
            EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
            if (instance == null)
            {
                return new AI_Base();
            }

            AI_Base ai = null;

            // The genre is mapped to a class name and resolved by reflection inside the Sollanex
            // namespace. With no assembly name given, Type.GetType searches only the calling
            // assembly and the core library.
            string clsName = EnemyAIType.ID_TO_CLSNAME(_param.genre);
            System.Type type = System.Type.GetType("Sollanex." + clsName);
            if (type == null)
            {
                // An unresolved class falls back to the AI built for ENEMY_AI_ID_0.
                return EnemyManager.GetAIObject("ENEMY_AI_ID_0");
            }

            ai = System.Activator.CreateInstance(type) as AI_Base;
            ai.param = _param;
            return ai;
        }

		/// <summary>
		/// EnemyBundleを全取得
		/// </summary>
		public static EnemyBundle[] EnemyBundleValues()
		{
			EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
			if (instance == null)
			{
				return null;
			}
			// Returns a copied array, so changes to it do not alter the dictionary; a missing
			// instance gives null rather than an empty array.
			EnemyBundle[] values = new EnemyBundle[instance.enemyParam.Values.Count];
			instance.enemyParam.Values.CopyTo(values, 0);
			return values;
		}

		/// <summary>
		/// EnemyAIParamを全取得
		/// </summary>
		public static EnemyAIParam[] EnemyAIParamValues()
		{
			EnemyManager instance = SingletonMonoBehaviour<EnemyManager>.instance;
			if (instance == null)
			{
				return null;
			}
			EnemyAIParam[] values = new EnemyAIParam[instance.aiParam.Values.Count];
			instance.aiParam.Values.CopyTo(values, 0);
			return values;
		}

		#endregion

	}
}
