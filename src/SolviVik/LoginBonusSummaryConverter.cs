using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// ログインボーナス一覧: the GET_ALL "loginBonusSummary", the same list as "loginBonus" but for
	/// every schedule the player is on.
	/// </summary>
	public class LoginBonusSummaryConverter
	{
		public List<LoginBonusStructure> bonusList { get; private set; }

		public LoginBonusSummaryConverter(string _json)
		{
			bonusList = LoginBonusConverter.ConvertList(_json);
		}
	}
}
