using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// フレンドデータ: one other player. JSON {id: string (viewID), name: string, exp: int (rank
	/// experience), leader: JSON text of the leader card (item JSON, category 8 with "exp"),
	/// mainProgress: StageID name of the stage tried (optional), lastLogin: long UTC ticks,
	/// lastQuestHelp: long UTC ticks (0 = never)}. Lists of friends ("friends", "guests") are
	/// JSON lists of these JSON texts; the FRIEND_SEARCH reply is one of them as the reply itself.
	/// </summary>
	public class FriendDataConverter
	{
		public string id { get; set; }
		public string name { get; set; }
		public int exp { get; set; }
		public PhantomDataConverter leader { get; set; }
		public string mainProgress { get; set; }
		public long lastLogin { get; set; }
		public long lastQuestHelp { get; set; }

		public FriendDataConverter(string _json) : this(Json.Deserialize(_json) as Dictionary<string, object>)
		{
		}

		public FriendDataConverter(Dictionary<string, object> _dic)
		{
			Init();
			if (null == _dic) { return; }

			id = (string)_dic.SafeGetObjectValue("id");
			name = (string)_dic.SafeGetObjectValue("name");
			exp = (int)_dic.SafeGetObjectValue("exp");
			string leaderJson = (string)_dic.SafeGetObjectValue("leader");
			if (!string.IsNullOrEmpty(leaderJson))
			{
				leader = new PhantomDataConverter(leaderJson);
			}
			object progress = _dic.SafeGetValue("mainProgress");
			mainProgress = (null != progress) ? (string)ImpOperator.Cast(progress) : null;
			lastLogin = (long)_dic.SafeGetObjectValue("lastLogin");
			lastQuestHelp = (long)_dic.SafeGetObjectValue("lastQuestHelp");
		}

		public FriendDataConverter(FriendWork _friend)
		{
			Init();
			if (null == _friend) { return; }

			id = _friend.gameID;
			name = _friend.name;
			exp = GameDataManager.GetRankNeedExp(_friend.rank);
			leader = _friend.leader.ToRecvParam() as PhantomDataConverter;
			mainProgress = _friend.tryStageID.ToString();
			lastLogin = _friend.lastLoginTime;
			lastQuestHelp = _friend.lastHelpTime;
		}

		private void Init()
		{
			id = string.Empty;
			name = string.Empty;
			exp = 0;
			leader = null;
			mainProgress = null;
			lastLogin = 0L;
			lastQuestHelp = 0L;
		}

		public string GetJSON()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("id", id);
			dic.Add("name", name);
			dic.Add("exp", exp);
			dic.Add("leader", (null != leader) ? leader.GetJson() : string.Empty);
			if (null != mainProgress)
			{
				dic.Add("mainProgress", mainProgress);
			}
			dic.Add("lastLogin", lastLogin);
			dic.Add("lastQuestHelp", lastQuestHelp);
			return Json.Serialize(dic);
		}
	}
}
