/*
 * Holds one trophy's progress as two plain values that TrophyWorkBundle writes through Set, and
 * looks up the trophy's master row on every access, so IsClear always tests against the current
 * table.
 */
namespace Sollanex
{	// ---------------------------------------
	// トロフィー(実績)ワーク
	//	1つのトロフィーの達成状況. 条件回数はそのルートの回数, 受取済かはルートの進捗から
	//	TrophyWorkBundle が設定する.
	[System.Serializable]
	public class TrophyWork
	{
		[UnityEngine.SerializeField]
		private string trophyID_;
		[UnityEngine.SerializeField]
		private int condCnt_;		// ルートの条件回数
		[UnityEngine.SerializeField]
		private bool isMine_;		// 報酬受取済

		public TrophyWork(string _trophyID)
		{
			// A null ID is stored as empty, so trophyParam is never looked up with null.
			trophyID_ = (null != _trophyID) ? _trophyID : string.Empty;
			Set(0, false);
		}

		public void Set(int _condCnt, bool _isMine)
		{
			condCnt_ = _condCnt;
			isMine_ = _isMine;
		}

		// マスターデータ (読み直されても ID から引き直す)
		public TrophyParamData	trophyParam		{ get { return TrophyDataManager.GetTrophyParam(trophyID_); } }
		// 次のトロフィーID (空 = 連鎖の終わり)
		public string			nextTrophyID	{ get { return trophyParam.nextTrophyID; } }
		// ルートの条件回数
		public int				condCnt			{ get { return condCnt_; } }

		// 達成したか (条件回数がしきい値に届いた)
		public bool IsClear()
		{
			TrophyParamData param = trophyParam;
			// A null master row is never clear; otherwise a threshold of 10 is met once the count
			// reaches 10.
			return !param.IsNull() && param.condCnt <= condCnt_;
		}

		// 報酬を受け取ったか
		public bool IsMine()
		{
			return isMine_;
		}
	}
}
