using System.Collections.Generic;
using MiniJSON;

namespace SolviVik
{
	/// <summary>
	/// ログインボーナス: the login reply's "loginBonus", a JSON text of a list of
	/// LoginBonusStructure objects, one per schedule the login advanced.
	/// </summary>
	public class LoginBonusConverter
	{
		public List<LoginBonusStructure> bonusList { get; private set; }

		public LoginBonusConverter()
		{
			bonusList = new List<LoginBonusStructure>();
		}

		/// <summary>
		/// Null or unreadable text gives an empty list. Entries may be JSON texts or objects.
		/// </summary>
		public LoginBonusConverter(string _json) : this()
		{
			bonusList = ConvertList(_json);
		}

		public static List<LoginBonusStructure> ConvertList(string _json)
		{
			List<LoginBonusStructure> ret = new List<LoginBonusStructure>();
			List<object> list = string.IsNullOrEmpty(_json) ? null : Json.Deserialize(_json) as List<object>;
			if (null == list) { return ret; }

			foreach (object obj in list)
			{
				Dictionary<string, object> dic = (obj is string) ? Json.Deserialize((string)obj) as Dictionary<string, object> : obj as Dictionary<string, object>;
				if (null == dic) { continue; }
				ret.Add(new LoginBonusStructure(dic));
			}
			return ret;
		}
	}
}
