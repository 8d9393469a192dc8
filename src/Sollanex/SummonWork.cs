using System;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// 召喚ワーク. Sends a summon to the server and keeps the last result, which the demo and
	/// result pages of the summon screen read.
	/// </summary>
	[Serializable]
	public class SummonWork
	{
		private string				summonID_;		// 最後に送った召喚ID.
		private ReceivedSummonData	summonData_;	// 最後の召喚結果.
		private bool				isFinished_;	// 結果受信済みか.

		public SummonWork()
		{
			Init();
		}

		// 初期化
		public void Init()
		{
			summonID_	= string.Empty;
			// An empty result, so the pages may read summonedItemList before the first summon.
			summonData_	= new ReceivedSummonData();
			isFinished_	= true;
		}

		/// <summary>
		/// 召喚リクエスト. isFinished stays false until the reply (or its error) has arrived.
		/// </summary>
		/// <param name="_summonID">召喚ID(summonParam smnID)</param>
		/// <param name="_count">回数</param>
		public void SummonRequest(string _summonID, int _count)
		{
			summonID_	= _summonID;
			// Cleared before the request goes out, because an offline reply calls back at once.
			isFinished_	= false;
			NetworkManager.Request_Summon(_summonID, _count, SummonCallback);
		}

		private void SummonCallback(BaseReceiver _receiver)
		{
			ReceivedSummonData data = ReceivedDataManager.Convert(_receiver);
			summonData_ = data;

			// チュートリアル召喚が済んだらフラグを立ててサーバーへ送る.
			if (!_receiver.isError && SummonType.ID.TYPE_TUTORIAL == SummonDataManager.GetSummonParam(summonID_).type)
			{
				Work.flag.SetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON, true);
				NetworkManager.Request_UpdateFlag(Work.flag.GetUserFlagList(), null);
			}

			// An error also ends the wait, so the demo does not wait forever.
			isFinished_ = true;
		}

		public ReceivedSummonData	summonData	{ get { return summonData_; } }
		public bool					isFinished	{ get { return isFinished_; } }
	}
}
