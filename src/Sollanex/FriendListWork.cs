/*
 * Keeps the player's friend list as a serialized list of FriendWork, capped by the friend limit of
 * the player's current rank. Index lookups return null or -1 on a miss rather than throwing. A
 * refresh runs in two steps: FriendUpdate queues a callback and sends the network request, then
 * OnUpdateFinish rebuilds the list from the reply. The rebuilt entries pass through AddFriend, so
 * the rank limit and the empty-ID check apply to them too. GetActiveFriends reads the global
 * Work.friendList rather than this instance.
 */
namespace Sollanex
{	// ---------------------------------------
	// フレンドリスト　ワーク
	[System.Serializable]
	public class FriendListWork
	{
		/// <summary>
		/// The only serialized state; the delegate list below is not marked for serialization.
		/// </summary>
		[UnityEngine.SerializeField]
		private System.Collections.Generic.List<FriendWork> listFriend_;
		// 以下メモリのみ
		private System.Collections.Generic.List<EventDelegate> onUpdateFinish = new System.Collections.Generic.List<EventDelegate>();

		public FriendListWork()
		{
			listFriend_ = new System.Collections.Generic.List<FriendWork>();
			// The list must exist before Init, because Init only clears it.
			Init();
		}

		public void Init()
		{
			listFriend_.Clear();
		}

		public System.Collections.Generic.List<FriendWork>	listFriend	{ get { return listFriend_; } }
		/// <summary>
		/// A missing list counts as zero friends.
		/// </summary>
		public int	friendCount	{ get { return (null != listFriend_) ? listFriend_.Count : 0; } }

		public FriendWork GetFriend(string _gameID)
		{
			// An unknown ID gives -1 from FindFriend, which the range check below turns into null.
			return GetFriend(FindFriend(_gameID));
		}

		public FriendWork GetFriend(int _idx)
		{
			if (null == listFriend_)
				return null;

			if ((0 > _idx) || (_idx >= listFriend_.Count))
				return null;

			return listFriend_[_idx];
		}

		public System.Collections.Generic.List<FriendWork> GetFriends(StageID.ID _stageID)
		{
			System.Collections.Generic.List<FriendWork> _list = new System.Collections.Generic.List<FriendWork>();

			// A missing list gives null, while no matching stage gives an empty list.
			if (null == listFriend_)
				return null;

			foreach (FriendWork _fw in listFriend_)
			{
				if (_fw.tryStageID == _stageID) {
					_list.Add(_fw);
				}
			}

			return _list;
		}

		/// <summary>
		/// Adding is refused when the list is missing or _num more would pass the rank's friend limit.
		/// </summary>
		public bool IsAddFriend(int _num)
		{
			if (null == listFriend_)
				return false;

			// With a rank limit of 30 and 29 friends, IsAddFriend(1) passes (30 <= 30) but
			// IsAddFriend(2) fails (31 > 30).
			return friendCount + _num <= GameDataManager.GetRankFriendLimit(Work.player.rank);
		}

		public bool AddFriend(FriendWork _fw)
		{
			// The limit is checked before the entry itself, so a full list refuses even a valid
			// friend.
			if (false == IsAddFriend(1))
				return false;

			if (null == _fw ||_fw.isNull)
				return false;

			listFriend_.Add(_fw);

			return true;
		}

		public bool RemoveFriend(FriendWork _fw)
		{
			if (null == _fw)
				return false;

			// Removes only the first entry whose game ID matches; an unknown ID gives -1 and
			// returns false.
			return RemoveFriend(FindFriend(_fw.gameID));
		}

		public bool RemoveFriend(int _idx)
		{
			if ((0 > _idx) || (_idx >= listFriend_.Count))
				return false;

			listFriend_.RemoveAt(_idx);

			return true;
		}

		public int FindFriend(string _gameID)
		{
			if (null == listFriend_)
				return -1;

			for (int _li = 0; _li < listFriend_.Count; _li++) {
				// String == compares values, and the first match wins if IDs repeat.
				if (_gameID == listFriend_[_li].gameID) {
					return _li;
				}
			}
			return -1;
		}

		/// <summary>
		/// Callbacks pile up in onUpdateFinish until the reply arrives, and OnUpdateFinish is the
		/// reply handler.
		/// </summary>
		public void FriendUpdate(EventDelegate.Callback _callback)
		{
			// コールバック登録
			EventDelegate.Add(onUpdateFinish, _callback, true);
			// リクエスト
			SolviVik.NetworkManager.Request_FriendList(OnUpdateFinish);
		}

		void OnUpdateFinish(SolviVik.BaseReceiver _receiver)
		{
			// The cast assumes the converted reply is friend-list data.
			SolviVik.ReceivedFriendListData _rcvFriend = (SolviVik.ReceivedFriendListData)SolviVik.ReceivedDataManager.Convert(_receiver);
			// 例外処理
			if (_rcvFriend.IsReceiveFailed())
			{
			}
			else
			{
				// A failed reply keeps the old list. On success the list is cleared and refilled,
				// so entries over the rank limit or with empty IDs are silently dropped.
				Init();
				// 取り込み
				foreach (FriendWork _fw in _rcvFriend.fwList)
				{
					AddFriend(_fw);
				}
			}
			// Callbacks fire on both success and failure, so callers must read the list state
			// themselves.
			EventDelegate.Execute(onUpdateFinish);
		}

		public System.Collections.Generic.List<FriendWork> GetActiveFriends()
		{
			// At most 9 active friends are returned, in list order.
			int _max = 9;
			int _ct = 0;
			System.Collections.Generic.List<FriendWork> _pList = new System.Collections.Generic.List<FriendWork>();
			for (int _li = 0; _li < Work.friendList.friendCount; _li++)
			{
				FriendWork _fw = Work.friendList.GetFriend(_li);
				if (_fw.isActive)
				{
					_pList.Add(_fw);
					_ct++;
					if (_ct >= _max)
					{
						break;
					}
				}
			}
			return _pList;
		}

	}
}
