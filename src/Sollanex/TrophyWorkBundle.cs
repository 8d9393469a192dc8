/*
 * Stores progress per achievement root and copies it onto TrophyWork objects, which are built on
 * first use from the master table. Every change to a root goes through Reflect_, which resets the
 * count of each trophy in that root and then walks the root's chain to mark rewards as taken.
 * Setup_ builds the works once the table is loaded and replays every stored root, so progress
 * received earlier is kept.
 */
using System.Collections.Generic;

namespace Sollanex
{
	//==============================================================================
	// 概要:
	//	トロフィー(実績)ワーク一式
	//	サーバーの実績データはアチーブメントルートごとの進捗 (条件回数, 今いるトロフィー, その
	//	報酬を受け取ったか). ルートのトロフィーは firstTrophyID から nextTrophyID で連なり,
	//	今いるトロフィーより前は受取済, 後ろは未受取.
	//	トロフィーのワークはマスターデータ(TrophyDataManager)の読込後に作る.
	//==============================================================================
	[System.Serializable]
	public class TrophyWorkBundle
	{
		// ルートの進捗
		[System.Serializable]
		private class RootState
		{
			public int		count		= 0;			// 条件回数
			public string	dataID		= string.Empty;	// 今いるトロフィー
			public bool		received	= false;		// dataID の報酬を受取済
		}

		private Dictionary<string, RootState>	dicRoot_;		// ルートID -> 進捗
		private Dictionary<string, TrophyWork>	dicTrophy_;		// トロフィーID -> ワーク
		private List<TrophyWork>				listTrophy_;	// テーブル順

		public TrophyWorkBundle()
		{
			dicRoot_ = new Dictionary<string, RootState>();
			dicTrophy_ = new Dictionary<string, TrophyWork>();
			listTrophy_ = new List<TrophyWork>();
			Init();
		}

		public void Init()
		{
			dicRoot_.Clear();
			dicTrophy_.Clear();
			listTrophy_.Clear();
		}

		//------------------------------------------------------------
		// 進捗の設定
		//------------------------------------------------------------
		// サーバーの実績データ(1ルート分)を取り込む
		public void FromRecvParam(SolviVik.AchievementDataConverter _adc)
		{
			// A null reply, or one without a root ID, is ignored and stored progress stays as it
			// was.
			if (null == _adc || string.IsNullOrEmpty(_adc.rootID)) { return; }

			RootState root = GetRoot_(_adc.rootID);
			root.count = _adc.count;
			// A null current trophy becomes empty, which Reflect_ reads as no chain position, so
			// no reward is marked as taken.
			root.dataID = (null != _adc.dataID) ? _adc.dataID : string.Empty;
			root.received = _adc.received;

			Reflect_(_adc.rootID);
		}

		// 条件回数を足す (TYPE_MAXIMUM のルートは最大値を残す)
		public void AddCondCount(string _rootID, int _num)
		{
			if (string.IsNullOrEmpty(_rootID)) { return; }

			RootState root = GetRoot_(_rootID);
			// For a maximum-type root the count only grows: stored 5 given 3 stays 5, and given 8
			// becomes 8; other roots add, so 5 plus 3 gives 8.
			if (AcvCheckType.ID.TYPE_MAXIMUM == TrophyDataManager.GetAcvRootParam(_rootID).checkType) {
				if (root.count < _num) { root.count = _num; }
			} else {
				root.count += _num;
			}

			Reflect_(_rootID);
		}

		//------------------------------------------------------------
		// 取得
		//------------------------------------------------------------
		// チュートリアルのトロフィーを全部受け取ったか
		public bool IsMineTutorial()
		{
			foreach (TrophyWork tw in GetAllTutorialTrophyWork()) {
				if (!tw.IsMine()) { return false; }
			}
			return true;
		}

		// チュートリアルのトロフィー (優先度順, 同じならテーブル順)
		public List<TrophyWork> GetAllTutorialTrophyWork()
		{
			List<TrophyWork> ret = new List<TrophyWork>();
			if (!Setup_()) { return ret; }

			foreach (TrophyWork tw in listTrophy_) {
				if (tw.trophyParam.isTutor) { ret.Add(tw); }
			}
			// 安定ソート
			List<TrophyWork> sorted = new List<TrophyWork>();
			foreach (TrophyWork tw in ret) {
				// Each trophy goes before the first one already placed that has a higher priority,
				// so equal priorities keep table order; priorities 2, 1, 2 give 1, 2, 2, with the
				// two 2s in their table order.
				int idx = sorted.FindIndex(s => s.trophyParam.priority > tw.trophyParam.priority);
				if (0 > idx) { sorted.Add(tw); } else { sorted.Insert(idx, tw); }
			}
			return sorted;
		}

		// 各ルートの最初のトロフィー (ルートのテーブル順)
		public List<TrophyWork> GetTrophyWorkFirst()
		{
			List<TrophyWork> ret = new List<TrophyWork>();
			if (!Setup_()) { return ret; }

			foreach (AcvRootParamData root in TrophyDataManager.GetAllAcvRootParam()) {
				TrophyWork tw;
				if (null != root.firstTrophyID && dicTrophy_.TryGetValue(root.firstTrophyID, out tw)) {
					ret.Add(tw);
				}
			}
			return ret;
		}

		// 無い ID は空のワーク (達成も受取もしていない, 次も無い)
		public TrophyWork GetTrophyWork(string _trophyID)
		{
			TrophyWork tw;
			if (Setup_() && null != _trophyID && dicTrophy_.TryGetValue(_trophyID, out tw)) {
				return tw;
			}
			// An unknown or null ID gets a new blank work on each call, and it is not stored, so
			// calling Set on it changes nothing kept here.
			return new TrophyWork(string.Empty);
		}

		// 全トロフィー (テーブル順, 新しいリスト)
		public List<TrophyWork> GetAllTrophyWork()
		{
			Setup_();
			return new List<TrophyWork>(listTrophy_);
		}

		//------------------------------------------------------------
		// private
		//------------------------------------------------------------
		private RootState GetRoot_(string _rootID)
		{
			RootState root;
			if (!dicRoot_.TryGetValue(_rootID, out root)) {
				root = new RootState();
				dicRoot_.Add(_rootID, root);
			}
			return root;
		}

		// マスターデータからワークを作る (読込前は false)
		private bool Setup_()
		{
			// A non-empty list means the works are already built; a table that yields no works
			// leaves the list empty, so each later call tries again and returns false.
			if (0 < listTrophy_.Count) { return true; }
			if (!TrophyDataManager.IsComplete()) { return false; }

			foreach (TrophyParamData param in TrophyDataManager.GetAllTrophyParam()) {
				if (param.IsNull() || dicTrophy_.ContainsKey(param.trophyID)) { continue; }
				TrophyWork tw = new TrophyWork(param.trophyID);
				dicTrophy_.Add(param.trophyID, tw);
				listTrophy_.Add(tw);
			}
			foreach (string rootID in TrophyDataManager.GetAllAcvRootID()) {
				Reflect_(rootID);
			}
			return 0 < listTrophy_.Count;
		}

		// ルートの進捗をそのトロフィーへ反映
		private void Reflect_(string _rootID)
		{
			if (0 == listTrophy_.Count) { return; }		// ワークを作る時に反映する

			RootState root;
			// A root with no stored progress is reflected as a count of zero with nothing taken,
			// and it is not stored.
			if (!dicRoot_.TryGetValue(_rootID, out root)) { root = new RootState(); }

			foreach (TrophyWork tw in listTrophy_) {
				if (tw.trophyParam.cond == _rootID) { tw.Set(root.count, false); }
			}

			if (string.IsNullOrEmpty(root.dataID)) { return; }

			// 連鎖を辿る: dataID より前は受取済, dataID は received
			List<TrophyWork> chain = new List<TrophyWork>();
			string id = TrophyDataManager.GetAcvRootParam(_rootID).firstTrophyID;
			// The walk stops at an empty or unknown ID, or at a trophy already visited, so a chain
			// that loops back on itself still ends.
			while (!string.IsNullOrEmpty(id) && dicTrophy_.ContainsKey(id) && !chain.Contains(dicTrophy_[id])) {
				chain.Add(dicTrophy_[id]);
				id = dicTrophy_[id].nextTrophyID;
			}
			// Example: for a chain A, B, C with dataID B and received false, A is marked taken and
			// B and C are not; if dataID is not in the chain, the index is -1 and nothing is
			// marked.
			int dataIdx = chain.FindIndex(tw => tw.trophyParam.trophyID == root.dataID);
			for (int i = 0; i < dataIdx; i++) {
				chain[i].Set(root.count, true);
			}
			if (0 <= dataIdx) {
				chain[dataIdx].Set(root.count, root.received);
			}
		}
	}
}
