using System;

using UnityEngine;

namespace Sollanex
{
	[Serializable]
	/// <summary>
	/// 経験値・ランクを管理
	/// </summary>
	public class ExpWork
	{
		[SerializeField]
		private int		exp_;
		[SerializeField]
		private int		expMax_;

		[SerializeField]
		private int		rank_;
		[SerializeField]
		private int		rankMax_;

		public ExpWork()
		{
			rankMax_	= 0;
			expMax_		= 0;

			// If game data is not loaded yet, both maxima stay 0, so SetExp clamps all experience
			// to 0.
			if ( GameDataManager.IsComplete() ){
				rankMax_	= GameDataManager.GetRankMax();
				expMax_		= GameDataManager.GetRankNeedExp(rankMax_);
			}

			Init();
		}
		public void Init()
		{
			SetExp(0);
		}

		/// <summary>
		/// 現在の経験値
		/// </summary>
		/// <value>The exp.</value>
		public int exp
		{
			get {
				return exp_;
			}
		}
		/// <summary>
		/// 最大ランクに必要な経験値
		/// </summary>
		/// <value>The exp max.</value>
		public int expMax
		{
			get {
				return expMax_;
			}
		}
		/// <summary>
		/// 現在のランクアップに必要な経験値
		/// </summary>
		/// <value>The now rank need exp.</value>
		public int nowRankNeedExp
		{
			get {
				return GameDataManager.IsComplete() ? GameDataManager.GetRankNeedExp(rank) : 0;
			}
		}
		/// <summary>
		/// 次のランクアップに必要な経験値
		/// </summary>
		/// <value>The next rank need exp.</value>
		public int nextRankNeedExp
		{
			get {
				return GameDataManager.IsComplete() ? GameDataManager.GetRankNeedExp(this.isRankMax ? rank : rank+1) : 0;
			}
		}
		/// <summary>
		/// 現在の経験値量から、次のランクアップに必要な経験値量を求める
		/// </summary>
		/// <value>The next rank remain exp.</value>
		public int nextRankRemainExp
		{
			get {
				int		val	= nextRankNeedExp - exp;
				if ( 0 > val ){ val = 0; }

				return val;
			}
		}
		/// <summary>
		/// 現在のランク
		/// </summary>
		/// <value>The rank.</value>
		public int rank
		{
			get {
				return rank_;
			}
		}
		/// <summary>
		/// 最大ランク
		/// </summary>
		/// <value>The rank max.</value>
		public int rankMax
		{
			get {
				return rankMax_;
			}
		}
		/// <summary>
		/// ランクがマックスか判定
		/// </summary>
		/// <value><c>true</c> if this instance is rank max; otherwise, <c>false</c>.</value>
		public bool isRankMax
		{
			get {
				return (rank == rankMax);
			}
		}

		public void SetExp(int _exp)
		{
			if ( 0 > _exp ){ _exp = 0; }
			else if ( _exp > expMax_){ _exp = expMax_; } 

			exp_	= _exp;
			rank_	= GetRank(_exp);
		}

		/// <summary>
		/// Searches from the top rank down and returns the highest rank whose requirement is met.
		/// Returns at least 1.
		/// </summary>
		public int GetRank(int _exp)
		{	
			for ( int i = rankMax_; i >= 1; --i ){
				int		needExp	= GameDataManager.GetRankNeedExp(i);
				if ( needExp <= _exp ){
					return i;
				}
			}

			return 1;
		}


		/// <summary>
		/// 計算したあとのランクを調べる
		/// </summary>
		/// <returns>The rank calc after.</returns>
		/// <param name="_calc">Calc.</param>
		public int GetRankCalcAfter(int _calc)
		{
			return GetRank(exp + _calc);
		}

		/// <summary>
		/// 計算したあとに、ランクアップするか調べる
		/// </summary>
		/// <returns><c>true</c>, if rank was upped calced, <c>false</c> otherwise.</returns>
		/// <param name="_calc">Calc.</param>
		public bool IsRankUpCalcAfter(int _calc)
		{
			return (rank < GetRankCalcAfter(_calc));
		}

		/// <summary>
		/// 指定した計算ができるかどうか調べる
		/// </summary>
		/// <returns><c>true</c>, if was calced, <c>false</c> otherwise.</returns>
		/// <param name="_calc">Calc.</param>
		public bool IsCalc(int _calc)
		{
			int		sum	= exp + _calc;

			if ( 0 <= sum && sum <= expMax ){
				return true;
			}

			return false;
		}
		/// <summary>
		/// 指定した計算ができれば、計算を行う
		/// </summary>
		/// <returns><c>true</c>, if was calced, <c>false</c> otherwise.</returns>
		/// <param name="_calc">Calc.</param>
		public bool Calc(int _calc)
		{
			int		rankBase	= rank;

			// Gains are always applied, capped at expMax. Losses are applied only if the result
			// stays within range.
			if ( (IsCalc(_calc) && 0 > _calc) || 0 <= _calc ){
				int		sum	= exp + _calc;
				if ( sum > expMax ){
					sum	= expMax;
				}

				SetExp(sum);
			}

			// True only when the rank went up.
			return (rankBase < rank);
		}
	}
}
