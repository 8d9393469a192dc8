/*
 * Holds one stage assembled from a run of JSON rows. StageDataManager passes every row of the run
 * to SetByObject, which reads the row's type cell and fills only the fields that type owns. The
 * constructor's values stay in place for any type a stage never receives, and they serve as
 * fallbacks for the enum reads. Quest, evaluation and bonus rows append to their lists. Parameter,
 * priority, terminal, junction, reward and bonus-complete rows overwrite their fields, so the last
 * such row wins.
 */
namespace Sollanex
{
	public class StageParamData : ParamDataBase
	{
		#region パブリック
		//StageParamData作成
		public StageParamData()
		{
			// A fresh instance has IsNull true, which is what GetTerminalStageData returns when no
			// stage matches.
			stagePriority = 0;
			stageID = StageID.ID.STAGE_ID_NULL;
			stageType = StageType.ID.TYPE_NULL;
			
			stageName_ = string.Empty;
			stagePrefabName = string.Empty;
			routePrefabName = string.Empty;
			stageIcon = StageIconType.ID.TYPE_NULL;
			
			paramList = new System.Collections.Generic.List< StageNoteParamData >();
			bonusList = new System.Collections.Generic.List< QuestBonusParamData >();

			rewardDropID = string.Empty;
			rewardIcon = StageRewardIconType.ID.TYPE_E_CRYSTAL;
			rewardTerm = StageRewardTermType.ID.TYPE_NULL;
			rewardTermParamList = new System.Collections.Generic.List< object >();
			
			evalList = new System.Collections.Generic.List< EvaluateParamData >();

			nextAreaID = AreaID.ID.AREA_ID_NULL;
			nextAreaRoutePrefabName = string.Empty;
			afterStageIcon = StageIconType.ID.TYPE_NULL;
		}
		//ステージ優先度の参照
		public int stagePriority
		{
			get;
			private set;
		}
		//ステージIDの参照
		public StageID.ID stageID
		{
			get;
			private set;
		}
		//ステージタイプの参照
		public StageType.ID stageType
		{
			get;
			private set;
		}
		//ステージ名の参照
		public string stageName_
		{
			get;
			private set;
		}
		//ステージ名の参照
		public string stageName
		{
			get
			{
				// stageName_ holds the message ID, and the text is looked up under the quest
				// message type on each read.
				return SolviVik.MsgManager.GetText( stageName_ , MsgType.ID.MSG_TYPE_QUEST );
			}
		}
		//ステージプレハブ名の参照
		public string stagePrefabName
		{
			get;
			private set;
		}
		//ルートプレハブ名の参照
		public string routePrefabName
		{
			get;
			private set;
		}
		//ステージアイコン
		public StageIconType.ID stageIcon
		{
			get;
			private set;
		}
		//ドロップIDの参照
		public string rewardDropID
		{
			get;
			private set;
		}
		//ドロップ報酬アイコンの参照
		public StageRewardIconType.ID rewardIcon
		{
			get;
			private set;
		}
		//ドロップ報酬条件の参照
		public StageRewardTermType.ID rewardTerm
		{
			get;
			private set;
		}
		//ドロップ報酬条件パラメータの参照
		public System.Collections.Generic.List< object > rewardTermParamList
		{
			get;
			private set;
		}
		//ステージ最終地だった場合に着弾する戦場IDの参照
		public AreaID.ID nextAreaID
		{
			get;
			private set;
		}
		//ステージ最終地だった場合に着弾する戦場ルート用プレハブ名の参照
		public string nextAreaRoutePrefabName
		{
			get;
			private set;
		}
		//ステージ最終地だった場合に着弾する戦場クリア後ステージアイコン
		public StageIconType.ID afterStageIcon
		{
			get;
			private set;
		}
		/// <summary>
		/// Not set in the constructor, so it stays null until a TYPE_JUNCTION row arrives.
		/// bonusCompleteRewardData likewise stays null without a TYPE_BONUS_COMPLETE row.
		/// </summary>
		public string junctionID
		{
			get;
			private set;
		}
		//評価パラメータのリスト
		public System.Collections.Generic.List< EvaluateParamData > evalList
		{
			get;
			private set;
		}
		//ボーナス達成時の報酬データ
		public ItemData bonusCompleteRewardData
		{
			get;
			private set;
		}
		//ボーナスパラメータリストの参照
		public System.Collections.Generic.List< QuestBonusParamData > bonusList
		{
			get;
			private set;
		}
		//戦場データリストの参照
		public System.Collections.Generic.List< StageNoteParamData > paramList
		{
			get;
			private set;
		}

		//クエストパラメータセット
		public override void SetByObject(System.Collections.Generic.Dictionary< string, object > _obj )
		{
			dic = _obj;
			// Rows with an unlisted type fall to default and change nothing.
			string typeData = (string)GetData( "type" );
			switch ( typeData )
			{
				case "TYPE_PARAM":
				{
					// This is the only place stageID is written, which is why StageDataManager
					// treats a TYPE_PARAM row as the start of a stage.
					stageID = GetData<StageID.ID>( "stageID" ,  stageID );
					stageType = GetData<StageType.ID>( "param1" ,  stageType );

					stageName_ = (string)GetData( "param2" );
					stagePrefabName = (string)GetData( "param3" );
					routePrefabName = (string)GetData( "param4" );
					stageIcon = GetData<StageIconType.ID>( "param5" ,  stageIcon );
				}
				break;
			
				case "TYPE_PRIORITY":
				{
					stagePriority = (int)GetData( "param1" );
				}
				break;
			
				case "TYPE_QUEST":
				{
					StageNoteParamData noteData = new StageNoteParamData();
					// The note reads the same row, taking param1 as its quest ID rather than as
					// this stage's type.
					noteData.SetByObject( _obj );
					paramList.Add( noteData );
				}
				break;

				case "TYPE_EVAL":
				{
					System.Collections.Generic.List< string > evalIdList = new System.Collections.Generic.List< string >();
					// Reads param1 to param4, so each TYPE_EVAL row appends exactly four entries,
					// one per cell. The lookups go through StageDataManager's evaluation table,
					// which must already be built.
					for( int i = 1 ; i < 5 ; ++i )
					{
						SolviVik.ImpOperator idData = GetData( "param" + i );

						EvaluateParamData data = StageDataManager.GetEvalParam( (string)idData );

						evalList.Add( data );
					}
				}
				break;

				case "TYPE_BONUS":
				{
					QuestBonusParamData data = new QuestBonusParamData();

					QuestBonusType.ID type = GetData<QuestBonusType.ID>( "param1" , QuestBonusType.ID.QUEST_BONUS_TYPE_NULL );
					ItemCategoryType.ID itemCateType = GetData<ItemCategoryType.ID>( "param2" , ItemCategoryType.ID.CATE_NULL );
                    string itemIDName = (string)GetData( "param3" );
					int itemNum = (int)GetData( "param4" );
					
					int param = 5;
					System.Collections.Generic.List<string> termParam = new System.Collections.Generic.List<string>();
					// Term parameters run from param5 up to the first missing key. For example,
					// with param5 and param6 present and param7 absent, termParam holds two
					// strings.
					for( ; IsValidKey( "param" + param.ToString() ) ; param++ )
					{
						termParam.Add( (string)GetData( "param" + param.ToString() ) );
					}

					data.SetData( type, new ItemData( itemCateType, itemIDName, itemNum, 0, 0 ), termParam );

					bonusList.Add( data );
                }
				break;

				case "TYPE_BONUS_COMPLETE":
				{
					//ステージトライボーナス達成報酬はグレードは0固定とする
					ItemCategoryType.ID itemCateType = GetData<ItemCategoryType.ID>( "param1" , ItemCategoryType.ID.CATE_NULL );
                    string itemIDName = (string)GetData( "param2" );
					int itemNum = (int)GetData( "param3" );

					bonusCompleteRewardData = new ItemData( itemCateType, itemIDName, itemNum, 0, 0 );
				}
				break;

				case "TYPE_TERMINAL":
				{
					nextAreaID = GetData< AreaID.ID >( "param1" , nextAreaID );
					nextAreaRoutePrefabName = (string)GetData( "param2" );
					// The fallback passed is the stage's own stageIcon from an earlier TYPE_PARAM
					// row, not TYPE_NULL.
					afterStageIcon = GetData<StageIconType.ID>( "param3" ,  stageIcon );
				}
				break;

				case "TYPE_JUNCTION":
				{
					junctionID = (string)GetData( "param1" );
                }
				break;
			
				case "TYPE_REWARD":
				{
					rewardIcon = GetData<StageRewardIconType.ID>( "param1" ,  rewardIcon );
					rewardDropID = (string)GetData( "param2" );
					rewardTerm = GetData<StageRewardTermType.ID>( "param3" ,  rewardTerm );
					
					int param = 4;
					// The list is replaced, so only the last TYPE_REWARD row's parameters remain.
					// Cells from param4 on are kept as the raw GetData results.
					rewardTermParamList = new System.Collections.Generic.List< object >();
					for( ; IsValidKey( "param" + param.ToString() ) ; param++ )
					{
						rewardTermParamList.Add( GetData( "param" + param.ToString() ) );
					}
				}
				break;

				default:
				{
				}
				break;
			}
		}
		//存在するクエストIDのリストを返す
		public System.Collections.Generic.List<QuestID.ID> GetAllQuestID()
		{
			System.Collections.Generic.List<QuestID.ID>	allID = new System.Collections.Generic.List< QuestID.ID >();

			// Adds one entry per TYPE_QUEST row, in row order, with duplicates included.
			foreach( StageNoteParamData noteParam in paramList )
			{
				allID.Add( noteParam.questID );
			}

			return allID;
		}
		//Null判定
		public bool IsNull()
		{
			return stageID == StageID.ID.STAGE_ID_NULL;
		}
		#endregion
	}
}
