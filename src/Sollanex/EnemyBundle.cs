/*
 * Groups the enemies of one formation under the formation's enemy ID. count reads the list size,
 * and IsBoss checks whether any member is a boss.
 */
using System.Collections.Generic;
namespace Sollanex
{
	public class EnemyBundle
	{
		/// <summary>
		/// 隊列
		/// </summary>
		public int formation
		{
			get;
			set;
		}
		
		public string enemyIDName
		{
			get;
			set;
		}

		/// <summary>
		/// 敵リスト
		/// </summary>
		public List<EnemyParamData> enemyList
		{
			get;
			set;
		}

		/// <summary>
		/// リストのカウント
		/// </summary>
		public int count
		{
			get { return this.enemyList.Count; }
		}

		public EnemyBundle()
		{
			this.formation = 0;
			this.enemyIDName = string.Empty;
			this.enemyList = new List<EnemyParamData>();
		}

		public bool IsBoss()
		{
			// Returns at the first boss found; an empty list yields false.
			foreach (EnemyParamData data in this.enemyList)
			{
				if (data.isBoss) { return true; }
			}
			return false;
		}
	}
}
