using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// 敵ログ: one enemy met in a quest step. JSON {enemyID, cardID, dropID (strings), lv: int,
	/// randVal: int (the drop roll, -1 = none), status: Status value}.
	/// </summary>
	public class EnemyDataConverter
	{
		public enum Status
		{
			APPEARED	= 0,	//出現.
			BEATED		= 1,	//撃破.
			ESCAPED		= 2,	//逃走.
		}

		public string enemyID { get; private set; }
		public string cardID { get; private set; }
		public string dropID { get; private set; }
		public int lv { get; private set; }
		public int randVal { get; set; }
		public Status status { get; set; }

		public EnemyDataConverter(string _enemyID, string _cardID, string _dropID, int _lv)
		{
			enemyID = _enemyID;
			cardID = _cardID;
			dropID = _dropID;
			lv = _lv;
			randVal = -1;
			status = Status.APPEARED;
		}

		public Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("enemyID", enemyID);
			dic.Add("cardID", cardID);
			dic.Add("dropID", dropID);
			dic.Add("lv", lv);
			dic.Add("randVal", randVal);
			dic.Add("status", (int)status);
			return dic;
		}
	}
}
