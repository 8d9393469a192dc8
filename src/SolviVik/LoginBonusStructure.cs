using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// ログインボーナス: one schedule. JSON {bonusGroupID: string (the dailyBonusID of the
	/// schedule in json/dailyBonusParam), bonusID: string (the day reached, a day row's
	/// dailyBonusID), bonusState: int (1 = granted by this login, 0 = granted earlier)}.
	/// </summary>
	public class LoginBonusStructure
	{
		public string bonusGroupID { get; set; }
		public string bonusID { get; set; }
		public int bonusState { get; set; }

		public LoginBonusStructure()
		{
			bonusGroupID = string.Empty;
			bonusID = string.Empty;
			bonusState = 0;
		}

		public LoginBonusStructure(Dictionary<string, object> _dic) : this()
		{
			if (null == _dic) { return; }
			bonusGroupID = (string)_dic.SafeGetObjectValue("bonusGroupID");
			bonusID = (string)_dic.SafeGetObjectValue("bonusID");
			bonusState = (int)_dic.SafeGetObjectValue("bonusState");
		}
	}
}
