/*
 * Holds one day of a daily bonus: its own ID, the ID of the next day, an effect type and the login
 * reward item. SetByObject resets the fields through Init. It then reads dailyBonusID, nextBonusID
 * and effectType, and builds the reward from itemCate, itemID and itemNum. The day's ID is its
 * key, and an empty ID marks the entry as null.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// デイリーボーナス日別パラメータデータ
	/// </summary>
	public class DailyBonusDayParamData : ParamDataBase2<string> {
		public DailyBonusDayParamData() {
			// The reward item is created once and reset by Init, so later SetByObject calls reuse
			// the same ItemData object.
			loginReward = new ItemData();
			Init();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init() {
			stateID = string.Empty;
			nextStateID = string.Empty;
			effectType = 0;
			loginReward.Init();
		}

		/// <summary>
		/// Object型からのセット. ジェネリクス的に使用.
		/// </summary>
		/// <param name="_obj"></param>
		public override void SetByObject(Dictionary<string, object> _obj) {
			Init();
			stateID = (string)_obj.SafeGetObjectValue("dailyBonusID");
			nextStateID = (string)_obj.SafeGetObjectValue("nextBonusID");
			effectType = (int)_obj.SafeGetObjectValue("effectType");
			ItemCategoryType.ID _cate = _obj.SafeGetObjectEnum<ItemCategoryType.ID>("itemCate", ItemCategoryType.ID.CATE_NULL);
			string _itemID = (string)_obj.SafeGetObjectValue("itemID");
			int _itemNum = (int)_obj.SafeGetObjectValue("itemNum");
			loginReward.Set(_cate, _itemID, _itemNum, 0, 0);
		}

		public override string GetKey()
		{
			return stateID;
		}

		public override bool IsNull()
		{
			return string.IsNullOrEmpty(stateID);
		}

		public string stateID { get; private set; }
		public string nextStateID { get; private set; }

		public int effectType { get; private set; }
		public ItemData loginReward { get; private set; }
	}
}
