/*
 * Holds one row of an enemy area file. SetByObject reads the ID, level, type, enemy ID, card ID
 * and param1 index from any row. It reads stats, AI, drops and resistances only when the type is
 * TYPE_CARD, so formation and TYPE_RAD_CARD rows leave those fields unchanged.
 */
using System.Collections.Generic;
using SolviVik;
namespace Sollanex
{
	public class EnemyParamData
	{
		public const string TYPE_FORMATION = "TYPE_FORMATION";
		public const string TYPE_CARD = "TYPE_CARD";
		public const string TYPE_RAD_CARD = "TYPE_RAD_CARD";

		/// <summary>
		/// The row last passed to SetByObject; GetData reads from it.
		/// </summary>
		Dictionary<string, object> dic;
		/// <summary>
		/// パラメータID
		/// </summary>
		public string id
		{
			get;
			private set;
		}
		/// <summary>
		/// カードのインデックス
		/// </summary>
		public string cardIDName
		{
			get;
			private set;
		}
		
		/// <summary>
		/// エネミーID
		/// </summary>
		public string enemyID
		{
			get;
			private set;
		}
		/// <summary>
		/// レベル
		/// </summary>
		public int lv
		{
			get;
			private set;
		}
		/// <summary>
		/// ボスかどうか
		/// </summary>
		public bool isBoss
		{
			get;
			private set;
		}
		/// <summary>
		/// HP
		/// </summary>
		public int hp
		{
			get;
			private set;
		}
		/// <summary>
		/// 攻撃力
		/// </summary>
		public int atk
		{
			get;
			private set;
		}
		/// <summary>
		/// 防御力
		/// </summary>
		public int def
		{
			get;
			private set;
		}
		/// <summary>
		/// 知力
		/// </summary>
		public int intelligence
		{
			get;
			private set;
		}
		/// <summary>
		/// 精神
		/// </summary>
		public int mnd
		{
			get;
			private set;
		}
		/// <summary>
		/// 行動力
		/// </summary>
		public float spd
		{
			get;
			private set;
		}
		/// <summary>
		/// 初期行動回数
		/// </summary>
		public int turnInit
		{
			get;
			private set;
		}
		/// <summary>
		/// 最大行動回数
		/// </summary>
		public int turnMax
		{
			get;
			private set;
		}
		/// <summary>
		/// 状態異常耐性
		/// </summary>
		public float[] abnormal
		{
			get;
			private set;
		}
		/// <summary>
		/// タイプ
		/// </summary>
		public string type
		{
			get;
			private set;
		}
		/// <summary>
		/// 群れの最終インデックス
		/// </summary>
		public int index
		{
			get;
			private set;
		}
		
		/// <summary>
		/// AIのID
		/// </summary>
		public string aiID
		{
			get;
			private set;
		}
		
		/// <summary>
		/// カードドロップ
		/// </summary>
		public string dropIDCard
		{
			get;
			private set;
		}
		/// <summary>
		/// その他ドロップ
		/// </summary>
		public string dropIDEtc
		{
			get;
			private set;
		}
		
		public EnemyParamData()
		{
		}

		/// <summary>
		/// Each call replaces dic and overwrites the common fields. Card-only fields keep whatever
		/// an earlier call set when the new row is not TYPE_CARD.
		/// </summary>
		public void SetByObject(Dictionary<string, object> _jsonDic)
		{
			dic = _jsonDic;
			this.id = (string)this.GetData("id");
			this.lv = (int)this.GetData("lv");

			this.type = (string)this.GetData("type");
			this.enemyID = (string)this.GetData("enemyID");
			this.cardIDName = (string)this.GetData("cardID");
			// The index comes from the param1 key.
			this.index = (int)this.GetData("param1");
			if (this.type == EnemyParamData.TYPE_CARD)
			{
				this.isBoss = (bool)this.GetData("isBoss");
				this.hp = (int)this.GetData("hp");
				this.atk = (int)this.GetData("atk");
				this.def = (int)this.GetData("def");
				this.intelligence = (int)this.GetData("magic");
				this.mnd = (int)this.GetData("mnd");
				this.spd = (float)this.GetData("spd");
				this.turnInit = (int)this.GetData("turnInit");
				this.turnMax = (int)this.GetData("turnMax");
				this.aiID = (string)this.GetData("ai");
				this.dropIDCard = (string)this.GetData("dropID_card");
				this.dropIDEtc = (string)this.GetData("dropID_etc");
				// Sized AbnormalType.ID.MAX; the loop starts at 1, so slot 0 is never set and
				// stays 0.
				this.abnormal = new float[(int)AbnormalType.ID.MAX];
				for (int i = 1; i < (int)AbnormalType.ID.MAX; i++)
				{
					// Example: a resist3 of "0.5" stores 0.5 in slot 3, and an entry that reads as
					// an empty string stores 1. float.Parse uses the current culture and throws
					// FormatException on non-numeric text.
					string str = (string)this.GetData("resist" + i);
					if (str != string.Empty)
					{
						this.abnormal[i] = float.Parse(str);
					}
					else
					{
						this.abnormal[i] = 1f;
						
					}
				}
			}
		}

		private ImpOperator GetData(string _key)
		{
			// A missing key yields the wrapped empty string instead of throwing.
			if (dic.ContainsKey(_key))
			{
				object obj = dic[_key];
				return ImpOperator.Cast(obj);
			}
			return ImpOperator.Cast(string.Empty);
		}

		/// <summary>
		/// True when enemyID is null or empty, as before SetByObject runs or for rows without an
		/// enemyID.
		/// </summary>
		public bool IsNull()
		{
			return string.IsNullOrEmpty(this.enemyID);
		}
	}
}
