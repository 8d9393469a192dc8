using System.Collections.Generic;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// 実績情報: the "achievements" key of any reply, the same list as AchievementDataConverter
	/// reads; SetWork hands each root to Work.trophy.
	/// </summary>
	public class AchievementsInfoConverter
	{
		private List<AchievementDataConverter> list_;

		public AchievementsInfoConverter(string _json)
		{
			list_ = AchievementDataConverter.Convert(_json);
		}

		public void SetWork()
		{
			if (null == Work.trophy) { return; }
			foreach (AchievementDataConverter ach in list_)
			{
				Work.trophy.FromRecvParam(ach);
			}
		}
	}
}
