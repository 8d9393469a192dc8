/*
 * Reads a count bonus row: a hit count, plus a reward item built from the category in param1, the
 * item ID in param2 and the amount in param3. A row counts as empty while its item category is the
 * NULL member.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// カウントボーナスパラメータデータ
	/// </summary>
	public class CountBonusParamData : ParamDataBase {
		public CountBonusParamData() {
			hitCount = -1;
			item = new ItemData();
		}

		public override void SetByObject(Dictionary<string, object> _obj) {
			dic = _obj;
			hitCount = (int)GetData("hitCount");
			ItemCategoryType.ID _cate = GetData<ItemCategoryType.ID>("param1", ItemCategoryType.ID.CATE_NULL);
			string _itemID = (string)GetData("param2");
			int _itemNum = (int)GetData("param3");
			item.Set(_cate, _itemID, _itemNum, 0, 0);
		}

		public bool IsNull() {
			return item.cate == ItemCategoryType.ID.CATE_NULL;
		}

		public int hitCount { get; private set; }
		public ItemData item { get; private set; }
	};
}
