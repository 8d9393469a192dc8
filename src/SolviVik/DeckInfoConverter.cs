using System.Collections.Generic;
using MiniJSON;

namespace SolviVik
{
	/// <summary>
	/// デッキ情報: one deck set. JSON {deckNo: int, leaderIndex: int, friendIndex: int,
	/// member: [innerID per slot, 0 = empty]} with one member per deck slot (6). A deck list
	/// (the request's "decks", the GET_ALL "deck") is a JSON list of these JSON texts.
	/// </summary>
	public class DeckInfoConverter
	{
		public int deckNo;
		public int leaderIndex;
		public int friendIndex;
		public List<int> member;

		public DeckInfoConverter()
		{
			deckNo = 0;
			leaderIndex = 0;
			friendIndex = 0;
			member = new List<int>();
		}

		public string GetJson()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("deckNo", deckNo);
			dic.Add("leaderIndex", leaderIndex);
			dic.Add("friendIndex", friendIndex);
			dic.Add("member", member);
			return Json.Serialize(dic);
		}

		/// <summary>
		/// Null or unreadable text gives an empty list. Entries may be JSON texts or objects.
		/// </summary>
		public static List<DeckInfoConverter> ConvertList(string _json)
		{
			List<DeckInfoConverter> ret = new List<DeckInfoConverter>();
			List<object> list = string.IsNullOrEmpty(_json) ? null : Json.Deserialize(_json) as List<object>;
			if (null == list) { return ret; }

			foreach (object obj in list)
			{
				Dictionary<string, object> dic = (obj is string) ? Json.Deserialize((string)obj) as Dictionary<string, object> : obj as Dictionary<string, object>;
				if (null == dic) { continue; }

				DeckInfoConverter deck = new DeckInfoConverter();
				deck.deckNo = (int)dic.SafeGetObjectValue("deckNo");
				deck.leaderIndex = (int)dic.SafeGetObjectValue("leaderIndex");
				deck.friendIndex = (int)dic.SafeGetObjectValue("friendIndex");
				List<object> member = dic.SafeGetValue("member") as List<object>;
				if (null != member)
				{
					foreach (object id in member)
					{
						deck.member.Add((int)ImpOperator.Cast(id));
					}
				}
				ret.Add(deck);
			}
			return ret;
		}
	}
}
