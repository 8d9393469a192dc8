using System.Collections.Generic;
using MiniJSON;

namespace SolviVik
{
	/// <summary>
	/// クエストログ: what happened in each step of a quest, sent inside the QUEST_END "log" as
	/// "questLog", a JSON text {steps: [{step: int, enemies: [EnemyDataConverter objects]}]}.
	/// </summary>
	public class QuestLogConverter
	{
		private List<int> stepList_ = new List<int>();
		private Dictionary<int, List<EnemyDataConverter>> enemyDic_ = new Dictionary<int, List<EnemyDataConverter>>();

		public QuestLogConverter()
		{
		}

		public void AddStep(int _step)
		{
			if (stepList_.Contains(_step)) { return; }
			stepList_.Add(_step);
			enemyDic_.Add(_step, new List<EnemyDataConverter>());
		}

		public void AddEnemy(int _step, string _enemyID, string _cardID, string _dropID, int _lv)
		{
			AddStep(_step);
			enemyDic_[_step].Add(new EnemyDataConverter(_enemyID, _cardID, _dropID, _lv));
		}

		/// <summary>
		/// Updates the first enemy of the step with that ID whose status is still APPEARED; an
		/// enemy not logged is ignored.
		/// </summary>
		public void UpdateEnemy(int _step, string _enemyID, int _randVal, EnemyDataConverter.Status _status)
		{
			if (!enemyDic_.ContainsKey(_step)) { return; }
			foreach (EnemyDataConverter enemy in enemyDic_[_step])
			{
				if (enemy.enemyID == _enemyID && enemy.status == EnemyDataConverter.Status.APPEARED)
				{
					enemy.randVal = _randVal;
					enemy.status = _status;
					return;
				}
			}
		}

		public string GetJSON()
		{
			List<object> steps = new List<object>();
			foreach (int step in stepList_)
			{
				List<object> enemies = new List<object>();
				foreach (EnemyDataConverter enemy in enemyDic_[step])
				{
					enemies.Add(enemy.GetDic());
				}
				Dictionary<string, object> stepDic = new Dictionary<string, object>();
				stepDic.Add("step", step);
				stepDic.Add("enemies", enemies);
				steps.Add(stepDic);
			}
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("steps", steps);
			return Json.Serialize(dic);
		}
	}
}
