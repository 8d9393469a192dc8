/*
 * Holds one quest entry of a stage, built from a TYPE_QUEST row. param1 gives the quest ID, param2
 * the term type, and param3 onward the string parameters, the first of which is read as a target
 * stage name.
 */
namespace Sollanex
{
	public class StageNoteParamData : ParamDataBase
	{
		#region パブリック
		//StageNoteParamData作成
		public StageNoteParamData()
		{
			questID = QuestID.ID.QUEST_ID_NULL;
			termID = StageTermType.ID.TYPE_NULL;
			paramList = new System.Collections.Generic.List<string>();
		}

		//クエストパラメータセット
		public override void SetByObject(System.Collections.Generic.Dictionary< string, object > _obj )
		{
			dic = _obj;
			questID = GetData<QuestID.ID>( "param1" ,  questID );
			termID = GetData<StageTermType.ID>( "param2" ,  termID );
		
			// Reads param3, param4 and so on until the first missing key. paramList is not
			// cleared, so a second call appends to it.
			for( int i = 3 ; IsValidKey( "param" + i.ToString() ) ; i++ )
			{
				paramList.Add( (string)GetData( "param" + i.ToString() ) );
			}
		}
		//クエストIDの参照
		public QuestID.ID questID
		{
			get;
			private set;
		}

		public StageTermType.ID termID
		{
			get;
			private set;
		}
		//クエストパラメータリストの参照
		public System.Collections.Generic.List<string> paramList
		{
			get;
			private set;
		}
		//目標ステージIDの参照
		public StageID.ID targetStageID
		{
			get
			{
				// Throws ArgumentOutOfRangeException when the row had no param3.
				return StageID.NAME_TO_ID( paramList[ 0 ] );
			}
		}
		//Null判定
		public bool IsNull()
		{
			return questID == QuestID.ID.QUEST_ID_NULL;
		}
		#endregion
	}
}
