/*
 * Loads the drop tables from two JSON assets into drop entries keyed by drop ID. It then builds
 * the per-entry item lists, groups and weights used for drops and for showing rates. OnInitialize
 * marks the manager as loading and starts a coroutine that requests both assets, waits until each
 * exists, parses them in order and marks loading complete. Each raw row becomes a
 * DropBaseParamData. A PARAM_DATA row starts or selects an entry, and every row, that one
 * included, is merged into the current entry by DropParamData.SetData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// ドロップデータマネージャ
	/// </summary>
	public class DropDataManager : SingletonMonoBehaviour<DropDataManager> {
		private enum LOAD_STATE {
			WAIT,
			LOADING,
			COMPLETE,
		};

		/// <summary>
		/// Starts as WAIT, the enum default, turns LOADING in OnInitialize and COMPLETE at the end
		/// of Setup; the static IsComplete and IsWaiting read it.
		/// </summary>
		private LOAD_STATE LoadState;
		private const string DROP_PARAM = "json/dropParam";
		private const string SUMMON_PARAM = "json/dropParam_summon";
		/// <summary>
		/// Holds the drop ID of the last PARAM_DATA row read. It carries across rows and from the
		/// first asset into the second, so other rows merge into the entry opened most recently.
		/// </summary>
		private string currentKey_ = string.Empty;

		private void Setup() {
			// The dictionary is created only here and stays null until Setup runs, so callers
			// should wait for IsComplete before looking up drops.
			dropParam = new Dictionary<string, DropParamData>();

			SetData(DROP_PARAM);
			// The summon table is read after the normal table, into the same dictionary.
			SetData(SUMMON_PARAM);
			
			LoadState = LOAD_STATE.COMPLETE;
		}

		private void SetData(string _url) {
			string json = ResourceManager.GetResTextAsset(_url).text;
			JsonData jsonData = new JsonData(json);
			foreach(object i in jsonData.jsonList) {
				DropBaseParamData resData = new DropBaseParamData();
				resData.SetByObject(i as Dictionary<string, object>);
				if(resData.IsParam()) {
					currentKey_ = resData.dropID;
					// Only PARAM_DATA rows change the current key. The indexer below needs that
					// key to be in the dictionary, so each table must start with a PARAM_DATA row.
					resData.SafeAddDictionary<string, DropParamData>(dropParam, currentKey_, new DropParamData());
				}
				dropParam[currentKey_].SetData(resData);

			}

		}
		public static bool IsComplete() {
			DropDataManager instance = DropDataManager.instance;
			if(instance == null) {
				return false;
			}
			return instance.LoadState == LOAD_STATE.COMPLETE;
		}

		public static bool IsWaiting() {
			DropDataManager instance = DropDataManager.instance;
			if(instance == null) {
				return false;
			}
			return instance.LoadState == LOAD_STATE.WAIT;
		}

		public override void OnInitialize() {
			LoadState = LOAD_STATE.LOADING;

			// Loading runs as a coroutine across frames, so IsComplete stays false until the
			// coroutine reaches Setup.
			StartCoroutine(InitCoroutine());
		}
		
		private IEnumerator InitCoroutine() {
			ResourceManager.Load(DROP_PARAM);
			ResourceManager.Load(SUMMON_PARAM);

			// Yielding 0 waits one frame per check, and the two loops together wait until both
			// assets exist.
			while(!ResourceManager.IsExist(DROP_PARAM)) { yield return 0; }
			while(!ResourceManager.IsExist(SUMMON_PARAM)) { yield return 0; }

			Setup();
		}

		public static DropParamData GetDropParam(string _dropID) {
			DropDataManager instance = DropDataManager.instance;
			if(instance == null) {
				return new DropParamData();
			}
			DropParamData target = null;
			// A missing ID gives a new empty entry rather than null, and its lists and
			// dictionaries are already created, so callers can read them without a null check.
			if (!instance.dropParam.TryGetValue(_dropID, out target)) {
				return new DropParamData();
			}
			return target;
		}

		public Dictionary<string, DropParamData> dropParam { get; private set; }
	}

	/// <summary>
	/// ドロップアイテムパラメータ
	/// </summary>
	public class DropItemParam {
		public DropItemParam() {
			type = DropType.ID.TYPE_NULL;
			cate = ItemCategoryType.ID.CATE_NULL;
			itemID = string.Empty;
			num = 0;
			rate = 0;
			param = new List<ImpOperator>();
		}
		public DropItemParam(DropType.ID _type, ItemCategoryType.ID _cate, string _itemID, int _num, int _rate, List<ImpOperator> _param) {
			SetData(_type, _cate, _itemID, _num, _rate, _param);
		}
		public void SetData(DropType.ID _type, ItemCategoryType.ID _cate, string _itemID, int _num, int _rate, List<ImpOperator> _param) {
			type = _type;
			cate = _cate;
			itemID = _itemID;
			num = _num;
			rate = _rate;
			// The param list is copied into a new list, so later changes to the source row's list
			// do not reach this item.
			ImpOperator[] temp = new ImpOperator[_param.Count];
			_param.CopyTo(temp);
			param = new List<ImpOperator>(temp);
		}

		public DropType.ID type { get; private set; }
		public ItemCategoryType.ID cate { get; private set; }
		public string itemID { get; private set; }
		public int num { get; private set; }
		public int rate { get; private set; }

		public List<ImpOperator> param { get; private set; }

		public int minLv { get { return (int)param[0]; } }
		public int maxLv { get { return (int)param[1]; } }
		public string groupID { get { return (string)param[2]; } }
		public bool isDisp { get { return (bool)param[3]; } }
		/// <summary>
		/// Rolls a new level each time it is read. With int arguments Random.Range leaves out the
		/// upper bound, hence the +1: minLv 3 and maxLv 5 give 3, 4 or 5.
		/// </summary>
		public int lv { get { return UnityEngine.Random.Range(minLv, maxLv + 1); } }
	};



	/// <summary>
	/// ドロップパラメータデータ
	/// </summary>
	public class DropParamData : ParamDataBase {
		public DropParamData() {
			dropIDName = string.Empty;
			type = DropType.ID.TYPE_NULL;
			summonType = SummonType.ID.TYPE_NULL;
			totalRate = 0;
			itemList = new List<DropItemParam>();
			groupDic = new Dictionary<string, List<DropItemParam>>();
			groupRateDic = new Dictionary<string, int>();
			displayMessage = new Dictionary<string, string>();
			groupRecommendDic = new Dictionary<string, ItemData>();
			displayDic = new Dictionary<string, List<ItemData>>();
		}
		public void SetData(DropBaseParamData _dataPool) {
			// Only rows whose drop ID is not empty set the entry's name and type. Other rows keep
			// the type taken from the entry's PARAM_DATA row, and that type picks the branch
			// below.
			if(_dataPool.dropID != string.Empty) {
				dropIDName = _dataPool.dropID;
				type = _dataPool.type;
			}

			// The switch uses the entry's type, not the row's, so every row of a summon entry goes
			// to the summon branch.
			switch(type) {
			case DropType.ID.TYPE_ONE: //fall through
			case DropType.ID.TYPE_SUM:
				// For one and sum drops, every row adds its weight to totalRate and becomes an
				// item, the PARAM_DATA row included.
				totalRate += _dataPool.rate;
				itemList.Add(new DropItemParam(_dataPool.type, _dataPool.cate, _dataPool.itemID, 
				                               _dataPool.num, _dataPool.rate, _dataPool.param));
				break;
			case DropType.ID.TYPE_SUMMON:
				// Within a summon entry, the row that itself has the summon type sets the summon
				// type from param[2].
				if(_dataPool.type == DropType.ID.TYPE_SUMMON) {
					summonType = ConvertData<SummonType.ID>(_dataPool.summonType, SummonType.ID.TYPE_NULL);
				} else if(_dataPool.IsSettingData()) {
					// A GROUP_DATA row registers its group's weight, message, recommended item and
					// item row. These use Dictionary.Add, so a group ID repeated across GROUP_DATA
					// rows throws ArgumentException.
					totalRate += _dataPool.rate;
					groupRateDic.Add(_dataPool.group, _dataPool.rate);
					displayMessage.Add(_dataPool.group, MsgManager.GetText(_dataPool.dispMsgID, MsgType.ID.MSG_TYPE_SYSTEM));
					groupRecommendDic.Add(_dataPool.group, new ItemData(_dataPool.cate, _dataPool.itemID, 1, 0, 0));
					itemList.Add(new DropItemParam(_dataPool.type, _dataPool.cate, _dataPool.itemID,
					                               _dataPool.num, _dataPool.rate, _dataPool.param));
				} else if(_dataPool.IsCardData()) {
					// A card row creates its group's lists the first time the group appears, so it
					// does not matter whether the GROUP_DATA row for that group came earlier.
					if(!groupDic.ContainsKey(_dataPool.group)) {
						groupDic.Add(_dataPool.group, new List<DropItemParam>());
						displayDic.Add(_dataPool.group, new List<ItemData>());
					}
					groupDic[_dataPool.group].Add(new DropItemParam(_dataPool.type, _dataPool.cate, _dataPool.itemID,
				                               	_dataPool.num, _dataPool.rate, _dataPool.param));
					// Only cards whose param[3] is true go into the display list.
					if(_dataPool.isDisp) {
						displayDic[_dataPool.group].Add(new ItemData(_dataPool.cate, _dataPool.itemID, 1, 0, 0));
					}
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Group IDs are taken from card rows, so a group that has settings but no cards is not
		/// listed.
		/// </summary>
		public List<string> GetAllGroupID() {
			List<string> temp = new List<string>();
			foreach(string groupID in groupDic.Keys) {
				temp.Add(groupID);
			}
			return temp;
		}
		public float CalcGroupRate(string _groupID) {
			float temp = groupRateDic[_groupID];
			// The group's weight as a percentage of the entry's total: group weight 30 out of a
			// total of 120 gives 30*100/120 = 25.
			temp = temp * 100 / totalRate;
			return temp;
		}
		public float CalcCardRate(string _groupID) {
			if(groupDic[_groupID].Count == 0) {
				return 0;
			}
			// Spreads the group's percentage evenly over its cards: 25 percent over 5 cards gives
			// 5 each. A group with no cards gives 0.
			return CalcGroupRate(_groupID) / groupDic[_groupID].Count;
		}
		public string GetDispMessage(string _groupID) {
			// Fills the group's stored message with its card count through MsgManager.ReplaceNum.
			return MsgManager.ReplaceNum(displayMessage[_groupID], groupDic[_groupID].Count);
		}
		public List<DropItemParam> GetSortedItemList() {
			// Sorts by param[1], which is the display index on a group row and the minimum level
			// on an item row. OrderBy is stable, so items with equal keys keep their row order.
			return itemList.OrderBy(a => (int)a.param[1]).ToList();
		}

		public string dropIDName { get; private set; }
		public DropType.ID type { get; private set; }
		public SummonType.ID summonType { get; private set; }
		public int totalRate { get; private set; }
		public List<DropItemParam> itemList { get; private set; }
		public Dictionary<string, int> groupRateDic { get; private set; }
		public Dictionary<string, string> displayMessage { get; private set; }
		public Dictionary<string, ItemData> groupRecommendDic { get; private set; }
		public Dictionary<string, List<ItemData>> displayDic { get; private set; }
		public Dictionary<string, List<DropItemParam>> groupDic { get; private set; }
	};
}
