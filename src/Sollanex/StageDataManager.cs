/*
 * Loads the stage, battle evaluation and evaluation rank tables from three JSON resources, and
 * answers static lookups on them through the singleton instance. OnInitialize sets the load state
 * to LOADING and starts a coroutine. The coroutine requests all three resources, waits a frame at
 * a time until each one exists, and then runs Setup, which parses the tables and marks the state
 * COMPLETE. Setup builds the evaluation table before the stage table, because TYPE_EVAL stage rows
 * look up evaluation entries through GetEvalParam while they are parsed. The lookup methods read
 * instance directly, so they expect IsComplete to be true.
 */
namespace Sollanex
{
	public class StageDataManager : SolviVik.SingletonMonoBehaviour< StageDataManager >
	{
		#region public
		public const string EVALUATE_VERSION = "VER_1";
		/// <summary>
		/// NULL marks a point or value with no rank. The other numbers are exactly the values
		/// ValueToRank accepts.
		/// </summary>
		public enum EVAL_RANK
		{
			NULL = -1,
			BRONZE = 0,
			SILVER = 1,
			GOLD = 2,
			PLATINUM = 3
		};

		public StageDataManager ( )
		{
		}

		private void Setup ( )
		{
			//バトル評価パラメータの取得
			evalParam = new System.Collections.Generic.Dictionary< string , EvaluateParamData >();
			evalRankParam = new System.Collections.Generic.Dictionary< string , EvaluateRankParamData >();
			string text = SolviVik.ResourceManager.GetResTextAsset( EVAL_PARAM ).text;
			SolviVik.JsonData jsonData = new SolviVik.JsonData( text );
			
			foreach( object o in jsonData.jsonList )
			{
				EvaluateParamData param = new EvaluateParamData();
				param.SetByObject( o as System.Collections.Generic.Dictionary< string, object > );

				// currentEvalKey carries the last registered ID across iterations. If the first
				// row has no ID, the merge branch indexes the empty key, which is never added, and
				// the indexer throws KeyNotFoundException.
				if( param.evalID != string.Empty )
				{
					currentEvalKey = param.evalID;
					param.SafeAddDictionary( evalParam , currentEvalKey , param );
				}
				else
				{
					//評価IDが入っていない時は直前に登録したデータに追加で登録
					evalParam[ currentEvalKey ].SetByObject( o as System.Collections.Generic.Dictionary< string, object > );
				}
			}

			//バトル評価パラメータ（ランク）の取得

			text = SolviVik.ResourceManager.GetResTextAsset( EVAL_RANK_PARAM ).text;
			jsonData = new SolviVik.JsonData( text );
			
			foreach( object o in jsonData.jsonList )
			{
				EvaluateRankParamData param = new EvaluateRankParamData();
				param.SetByObject( o as System.Collections.Generic.Dictionary< string, object > );

				// Rank rows stand alone, and each is keyed by its own rank ID.
				param.SafeAddDictionary( evalRankParam , param.evalRankID , param );
			}

			//ステージパラメータの取得
			stageParam = new System.Collections.Generic.Dictionary< StageID.ID , StageParamData >();
			text = SolviVik.ResourceManager.GetResTextAsset( STAGE_PARAM ).text;
			jsonData = new SolviVik.JsonData( text );
			
			foreach( object o in jsonData.jsonList )
			{
				StageParamData param = new StageParamData();
				param.SetByObject( o as System.Collections.Generic.Dictionary< string, object > );

				// Only a TYPE_PARAM row sets stageID, so each stage begins with such a row. The
				// quest, eval, bonus and reward rows that follow it are fed to the same
				// StageParamData.
				if( param.stageID != StageID.ID.STAGE_ID_NULL )
				{
					currentKey = param.stageID;
					param.SafeAddDictionary( stageParam , currentKey , param  );
				}
				else
				{
					//ステージIDが入っていない時は直前に登録したデータに追加で登録
					stageParam[ currentKey ].SetByObject( o as System.Collections.Generic.Dictionary< string, object > );
				}
			}

			LoadState = LOAD_STATE.COMPLETE;
		}

		public static bool IsComplete ( )
		{
			if ( null != instance )
			{
				return instance.LoadState == LOAD_STATE.COMPLETE;
			}

			return false;
		}

		public static bool IsWaiting ( )
		{
			if ( null != instance )
			{
				// Returns false while LOADING as well as after COMPLETE, and also when no instance
				// exists.
				return instance.LoadState == LOAD_STATE.WAIT;
			}

			return false;
		}

		public override void OnInitialize ( )
		{
			LoadState = LOAD_STATE.LOADING;
			StartCoroutine( InitCoroutine() );
		}
		#endregion

		#region private
		private enum LOAD_STATE
		{
			WAIT,
			LOADING,
			COMPLETE,
		};
		
		//ステージパラメータ
		const string STAGE_PARAM = "json/stageParam";
		const string EVAL_PARAM = "json/battleEvaluateParam";
		const string EVAL_RANK_PARAM = "json/battleEvalRankParam";
		
		LOAD_STATE LoadState = LOAD_STATE.WAIT;
		
		System.Collections.Generic.Dictionary< StageID.ID , StageParamData > stageParam
		{
			get;
			set;
		}

		private StageID.ID currentKey = StageID.ID.STAGE_ID_NULL;

		System.Collections.Generic.Dictionary< string , EvaluateParamData > evalParam
		{
			get;
			set;
		}
		System.Collections.Generic.Dictionary< string , EvaluateRankParamData > evalRankParam
		{
			get;
			set;
		}
		private string currentEvalKey = string.Empty;
		
		private System.Collections.IEnumerator InitCoroutine()
		{
			SolviVik.ResourceManager.Load( STAGE_PARAM );
			SolviVik.ResourceManager.Load( EVAL_PARAM );
			SolviVik.ResourceManager.Load( EVAL_RANK_PARAM );

			// yield return 0 waits one frame per check. The three waits run in sequence, and Setup
			// runs only after all three resources exist.
			while( true != SolviVik.ResourceManager.IsExist( STAGE_PARAM ) )
			{
				yield return 0;
			}

			while( true != SolviVik.ResourceManager.IsExist( EVAL_PARAM ) )
			{
				yield return 0;
			}

			while( true != SolviVik.ResourceManager.IsExist( EVAL_RANK_PARAM ) )
			{
				yield return 0;
			}

			Setup();
		}
		#endregion

		#region パラメータデータ取得

		//ステージIDでステージパラメーター取得
		public static StageParamData GetStageParam( StageID.ID _stageID )
		{
			StageParamData data = new StageParamData();
			instance.stageParam.TryGetValue( _stageID , out data );

			return data;
		}

		/// <summary>
		/// Returns the area's first stage with a TYPE_TERMINAL row, in dictionary order; when none
		/// has one, an empty StageParamData whose IsNull is true.
		/// </summary>
		public static StageParamData GetTerminalStageData(AreaParamData _area)
		{
			foreach (StageParamData data in instance.stageParam.Values)
			{
				if (data.nextAreaID != AreaID.ID.AREA_ID_NULL && _area.stageList.Contains(data.stageID))
				{
					return data;
				}
			}

			return new StageParamData();
		}

		//ステージIDリストの取得
		public static System.Collections.Generic.List< StageID.ID > GetAllStageID( )
		{
			System.Collections.Generic.List< StageID.ID > AllStageID = new System.Collections.Generic.List<StageID.ID>();

			// Returns a fresh list in dictionary enumeration order, so callers can change it
			// without touching the table.
			foreach( StageID.ID id in instance.stageParam.Keys )
			{
				AllStageID.Add( id );
			}

			return AllStageID;
		}

		//評価IDでパラメーター取得
		public static EvaluateParamData GetEvalParam( string _evalID )
		{
			EvaluateParamData data = new EvaluateParamData();
			instance.evalParam.TryGetValue( _evalID , out data );

			return data;
		}

		//ポイントから値に変換
		public static int PointToValue( int _point )
		{
			// Rank rows are tried in dictionary enumeration order, and the first one whose
			// IsFromMinToMax accepts the point wins. A result of -1 means no row matched.
			foreach( var data in instance.evalRankParam.Values )
			{
				if( data.IsFromMinToMax( _point ) )
				{
					return data.value;
				}
			}

			return -1;
		}

		//ポイントからランクに変換
		public static EVAL_RANK PointToRank( int _point )
		{
			foreach( var data in instance.evalRankParam.Values )
			{
				if( data.IsFromMinToMax( _point ) )
				{
					// Goes through ValueToRank, so a matched row whose value is outside 0 to 3
					// still yields NULL.
					return ValueToRank( data.value );
				}
			}

			return EVAL_RANK.NULL;
		}
        
		//値からランクの取得
		public static EVAL_RANK ValueToRank( int _value )
		{
			// Example: a value of 2 returns GOLD, while 4 or -1 returns NULL.
			if( _value == 0 )
			{
				return EVAL_RANK.BRONZE;
			}
			else if( _value == 1 )
			{
				return EVAL_RANK.SILVER;
			}
			else if( _value == 2 )
			{
				return EVAL_RANK.GOLD;
			}
			else if( _value == 3 )
			{
				return EVAL_RANK.PLATINUM;
			}
			else
			{
				return EVAL_RANK.NULL;
			}
		}

		#endregion

	}
}
