using System.Collections.Generic;
using MiniJSON;

namespace SolviVik
{
	/// <summary>
	/// 実績データ: the progress of one achievement root. JSON {rootID: string, dataID: string
	/// (the trophy of the chain the player is on: the first one not received, or the last),
	/// count: int (the root's condition count), received: bool (dataID's reward is received,
	/// which only happens at the end of the chain)}. The "achievements" key of a reply is a
	/// JSON text of a list of these.
	/// </summary>
	public class AchievementDataConverter
	{
		public string rootID { get; set; }
		public string dataID { get; set; }
		public int count { get; set; }
		public bool received { get; set; }

		public AchievementDataConverter()
		{
			rootID = string.Empty;
			dataID = string.Empty;
			count = 0;
			received = false;
		}

		public AchievementDataConverter(Dictionary<string, object> _dic) : this()
		{
			if (null == _dic) { return; }
			rootID = (string)_dic.SafeGetObjectValue("rootID");
			dataID = (string)_dic.SafeGetObjectValue("dataID");
			count = (int)_dic.SafeGetObjectValue("count");
			received = (bool)_dic.SafeGetObjectValue("received");
		}

		/// <summary>
		/// Null or unreadable text gives an empty list. Entries may be JSON texts or objects.
		/// </summary>
		public static List<AchievementDataConverter> Convert(string _json)
		{
			List<AchievementDataConverter> ret = new List<AchievementDataConverter>();
			List<object> list = string.IsNullOrEmpty(_json) ? null : Json.Deserialize(_json) as List<object>;
			if (null == list) { return ret; }

			foreach (object obj in list)
			{
				Dictionary<string, object> dic = (obj is string) ? Json.Deserialize((string)obj) as Dictionary<string, object> : obj as Dictionary<string, object>;
				if (null == dic) { continue; }
				ret.Add(new AchievementDataConverter(dic));
			}
			return ret;
		}
	}
}
