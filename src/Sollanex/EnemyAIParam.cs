/*
 * Holds one enemy AI entry read from a JSON row. SetByObject keeps the row, collects the numbered
 * param and skill values into lists, then reads the genre and the AI ID name.
 */
using System.Collections.Generic;
namespace Sollanex
{
	public class EnemyAIParam : ParamDataBase
	{

		public EnemyAIType.ID genre
		{
			get;
			private set;
		}
		
		public string enemyAIIDName
		{
			get;
			private set;
		}

		public List<string> skillID
		{
			get;
			private set;
		}

		public List<string> param
		{
			get;
			private set;
		}

		public EnemyAIParam()
		{
			this.skillID = new List<string>();
			this.param = new List<string>();
			this.genre = EnemyAIType.ID.NULL;
			this.enemyAIIDName = string.Empty;
		}

		public override void SetByObject(Dictionary<string, object> _obj)
		{
			this.dic = _obj;
			this.SetParam();
			this.SetSkillID();
			this.genre = base.GetData<EnemyAIType.ID>("genre", EnemyAIType.ID.NULL);
			this.enemyAIIDName = (string)GetData("enemyAIID");
		}

		private void SetParam()
		{
			// Reads param1, param2 and so on, stopping at the first value that reads as an empty
			// string, so a gap in the numbering ends the list. Values are appended to the list
			// built in the constructor.
			for (int i = 1; (string)GetData("param" + i) != string.Empty; i++)
			{
				this.param.Add((string)GetData("param" + i));
			}
		}

		private void SetSkillID()
		{
			for (int i = 1; (string)GetData("skill" + i) != string.Empty; i++)
			{
				this.skillID.Add((string)GetData("skill" + i));
			}
		}
	}
}
