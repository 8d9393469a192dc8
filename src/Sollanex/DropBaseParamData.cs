/*
 * Parses one raw drop row: ID, row kind, drop type, item category, item ID, amount, weight and the
 * numbered param columns, which are kept as ImpOperator values. The row kind string tells
 * PARAM_DATA, GROUP_DATA and CARD_DATA rows apart, and DropParamData uses it to decide how the row
 * is merged. The named getters read fixed positions of the param list.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// ドロップパラメータデータ
	/// </summary>
	public class DropBaseParamData : ParamDataBase {
		public DropBaseParamData() {
			dropID = string.Empty;
			dataType = string.Empty;
			type = DropType.ID.TYPE_NULL;
			cate = ItemCategoryType.ID.CATE_NULL;
			itemID = string.Empty;
			num = 0;
			rate = 0;
			param = new List<ImpOperator>();
		}

		public override void SetByObject(Dictionary<string, object> _obj) {
			dic = _obj;
			dropID = (string)GetData("dropID");
			dataType = (string)GetData("dataType");
			type = GetData<DropType.ID>("type", DropType.ID.TYPE_NULL);
			cate = GetData<ItemCategoryType.ID>("cate", ItemCategoryType.ID.CATE_NULL);
			itemID = (string)GetData("itemID");
			num = (int)GetData("num");
			rate = (int)GetData("rate");
			// Params are read from param1 up to the first missing index, so param[0] holds param1.
			for(int i = 1; dic.ContainsKey("param" + i); i++) {
				param.Add(ImpOperator.Cast(dic["param" + i]));
			}
		}
		public bool IsParam() { return dataType == "PARAM_DATA"; }
		public bool IsSettingData() { return dataType == "GROUP_DATA"; }
		public bool IsCardData() { return dataType == "CARD_DATA"; }


		public string dropID { get; private set; }
		public string dataType { get; private set; }
		public DropType.ID type { get; private set; }
		public ItemCategoryType.ID cate { get; private set; }
		public string itemID { get; private set; }
		public int num { get; private set; }
		public int rate { get; private set; }
		public List<ImpOperator> param { get; private set; }

		/// <summary>
		/// These getters index the list directly, so a row with fewer params than the position read
		/// throws ArgumentOutOfRangeException. group and summonType both read param[2]; the row
		/// kind decides which meaning applies.
		/// </summary>
		public string dispMsgID { get { return (string)param[0]; } }
		public int dispIdx { get { return (int)param[1]; } }
		public string group { get { return (string)param[2]; } }
		public string summonType { get { return (string)param[2]; } }
		public bool isDisp { get { return (bool)param[3]; } }
	};
}
