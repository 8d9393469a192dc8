/*
 * Holds a summon result: the items used, the items summoned and each item's innerID. It also turns
 * the summoned items into drop parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Sollanex;
using UnityEngine;

namespace SolviVik {
	public class ReceivedSummonData : BaseReceivedData {
		/// <summary>
		/// True when no item was summoned, even if items were used.
		/// </summary>
		public bool isNull { get { return summonedItemList.Count <= 0; } }
		public List<ItemData> usedItemList { get; private set; }
		public List<ItemData> summonedItemList { get; private set; }
		public Dictionary<ItemData, int> innerIDDic { get; private set; }

		public ReceivedSummonData() {
			Init();
		}
		public ReceivedSummonData(ErrorID.ID _errorCode) {
			Init();
			isReceiveFailed = true;
			errorCode = _errorCode;
		}

		private void Initialize() {
			base.Initialize();
			Init();
		}

		private void Init() {
			usedItemList = new List<ItemData>();
			summonedItemList = new List<ItemData>();
			innerIDDic = new Dictionary<ItemData, int>();
		}

		/// <summary>
		/// Does nothing when IsInitialized reports true. Otherwise Initialize resets the base and
		/// the lists, and then the passed references are stored without copying.
		/// </summary>
		public void SetData(List<ItemData> _usedItem, List<ItemData> _summonedItem, Dictionary<ItemData, int> _innerIDDic) {
			if (IsInitialized()) {
				return;
			}
			Initialize();

			usedItemList = _usedItem;
			summonedItemList = _summonedItem;
			innerIDDic = _innerIDDic;
		}

		/// <summary>
		/// Skips the IsInitialized check and the reset, and logs straight away.
		/// </summary>
		public void SetData_Debug(List<ItemData> _usedItem, List<ItemData> _summonedItem, Dictionary<ItemData, int> _innerIDDic) {
			usedItemList = _usedItem;
			summonedItemList = _summonedItem;
			innerIDDic = _innerIDDic;
			DebugLog();
		}

		/// <summary>
		/// innerIDDic is indexed with every used and summoned item, so each one must be a key or
		/// the lookup throws.
		/// </summary>
		public override void DebugLog() {
			if (isNull) {
				return;
			}
			var wStr = "summon:\n";
			foreach (var item in summonedItemList) {
				wStr = string.Empty;
				wStr += "num:" + item.num + "\n";
				wStr += "cate:" + item.cate + "\n";
				wStr += "itemID:" + item.idName + "\n";
				wStr += "innerID:" + innerIDDic[item];
			}
			wStr = "used:\n";
			foreach (var item in usedItemList) {
				wStr += "num:" + item.num + "\n";
				wStr += "cate:" + item.cate + "\n";
				wStr += "itemID:" + item.idName + "\n";
				wStr += "innerID:" + innerIDDic[item];
			}
		}

		/// <summary>
		/// Builds one summon drop per summoned item, in list order, with 0 and an empty operator
		/// list for the remaining arguments.
		/// </summary>
		public List<DropItemParam> CastSummonedItem() {
			var returnParamList = new List<DropItemParam>();
			foreach (var item in summonedItemList) {
				returnParamList.Add(new DropItemParam(DropType.ID.TYPE_SUMMON, item.cate, item.idName, item.num, 0, new List<ImpOperator>()));
			}
			return returnParamList;
		}
	}
}
