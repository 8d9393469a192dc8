using System;

using UnityEngine;

namespace Sollanex
{
	// ---------------------------------------
	// スタミナワーク
	/// <summary>
	/// Stamina: the stack of ITEM_ID_100007_00. The rank sets the limit it recovers up to; below
	/// the limit it gains one every GameDataManager.GetStaminaRecoverTime() ticks of GameTime.
	/// </summary>
	[Serializable]
	public class StaminaWork : StackWorkBase
	{
		public static string ITEM_ID	{ get { return "ITEM_ID_100007_00"; } }

		[SerializeField]
		private long	recoverTicks_;		///< 回復時間の起点(GameTime.ticks)

		public StaminaWork() : base(ITEM_ID)
		{
		}

		/// <summary>
		/// Start value and cap from the game table, limit of the first rank, recovery timer from
		/// now.
		/// </summary>
		public override void Init()
		{
			base.Init();
			recoverTicks_ = GameTime.ticks;

			// Before the game table is loaded only the item's stack values are known.
			if (GameDataManager.IsComplete())
			{
				max_ = GameDataManager.GetStaminaMax();
				SetRank(GameDataManager.GetRankInit());
				Set(GameDataManager.GetStaminaInit());
			}
		}

		/// <summary>
		/// デバッグ用: 上限まで回復
		/// </summary>
		public void DebugInit()
		{
			num_ = limit;
			recoverTicks_ = GameTime.ticks;
		}

		/// <summary>
		/// ランクに応じたスタミナ上限
		/// </summary>
		public void SetRank(int _rank)
		{
			limit_ = GameDataManager.GetRankStaminaLimit(_rank);
		}

		/// <summary>
		/// The server's recovery point (UTC ticks) that its stamina value counts from; recovery
		/// since then is added on the next AutoRecovery. The value itself comes through Set.
		/// </summary>
		public void SetRecoverTime(long _ticksUTC)
		{
			recoverTicks_ = _ticksUTC;
		}

		/// <summary>
		/// 自然回復(毎フレーム)
		/// While at or above the limit the timer follows the clock, so recovery starts counting
		/// when stamina drops below it.
		/// </summary>
		public void AutoRecovery()
		{
			long now = GameTime.ticks;
			if (isLimit)
			{
				recoverTicks_ = now;
				return;
			}

			long recoverTime = GameDataManager.GetStaminaRecoverTime();
			if (recoverTime <= 0)
			{
				return;
			}

			long count = (now - recoverTicks_) / recoverTime;
			if (count <= 0)
			{
				return;
			}

			// The timer keeps the part of an interval already run, e.g. 2.5 intervals give 2 and
			// leave half an interval towards the next.
			num_ = (int)Math.Min((long)num_ + count, (long)limit);
			recoverTicks_ += count * recoverTime;
			if (isLimit)
			{
				recoverTicks_ = now;
			}
		}

		/// <summary>
		/// 次の回復までの時間(ticks)。上限のときは0
		/// </summary>
		public long remainTime
		{
			get
			{
				if (isLimit)
				{
					return 0;
				}
				long remain = GameDataManager.GetStaminaRecoverTime() - (GameTime.ticks - recoverTicks_);
				return Math.Max(0, remain);
			}
		}
	}
}
