using System.Collections.Generic;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// フレンドアクティビティ: the FRIEND_ACTIVITY reply is an object {friend's viewID: [activity,
	/// ...]} of plain JSON (no nested texts); each activity is {id: string, dataID: string (the
	/// activityID of json/activityParam), createdTime: long UTC ticks, isLiked: bool,
	/// params: [MessageReplaceParamConverter objects]}.
	/// </summary>
	public class FriendActivityConverter
	{
		public string id { get; private set; }
		public string userID { get; private set; }
		public string dataID { get; private set; }
		public long createdTime { get; private set; }
		public bool isLiked { get; private set; }
		public List<MessageReplaceParamConverter> paramList { get; private set; }

		public FriendActivityConverter(string _userID, Dictionary<string, object> _dic)
		{
			userID = (null != _userID) ? _userID : string.Empty;
			id = string.Empty;
			dataID = string.Empty;
			createdTime = 0L;
			isLiked = false;
			paramList = new List<MessageReplaceParamConverter>();
			if (null == _dic) { return; }

			id = (string)_dic.SafeGetObjectValue("id");
			dataID = (string)_dic.SafeGetObjectValue("dataID");
			createdTime = (long)_dic.SafeGetObjectValue("createdTime");
			isLiked = (bool)_dic.SafeGetObjectValue("isLiked");
			paramList = MessageReplaceParamConverter.ConvertList(_dic.SafeGetValue("params"));
		}
	}
}
