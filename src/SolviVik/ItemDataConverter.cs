/*
 * Holds one item received from the server and converts it between its JSON form and its
 * properties. CreateItemParam reads the category first and builds a PhantomDataConverter for
 * cards, a plain converter for the listed categories, and null for any other category. The JSON
 * constructor calls the virtual Decode, so a subclass override runs before the subclass
 * constructor body. GetJsonSource writes back the same keys Decode reads, which lets bag contents
 * be serialised for logging.
 */
using System.Collections.Generic;
using MiniJSON;
using SolviVik;
using UnityEngine;

namespace SolviVik{
	public class ItemDataConverter {
		public int cate { get; set; }
		public int num { get; set; }
		public int innerID { get; set; }
		public string itemID { get; set; }
		public bool isLock { get; set; }
		public string ownerID { get; set; }
		public long obtainTime { get; set; }

		public ItemDataConverter() {
		}

		/// <summary>
		/// Builds an item without JSON, so innerID stays 0 and ownerID stays null.
		/// </summary>
		public ItemDataConverter(string _itemID, int _num, Sollanex.ItemCategoryType.ID _cate) {
			itemID = _itemID;
			num = _num;
			cate = (int)_cate;
		}

        private static readonly string ITEM_ID_CORE = "ITEM_ID_100002_00";
        private static readonly string ITEM_ID_PHANTOM_EXP = "ITEM_ID_100006_00";
        public static ItemDataConverter getCoreData(int num) { return new ItemDataConverter( ITEM_ID_CORE, num, Sollanex.ItemCategoryType.ID.CATE_CORE ); }
        public static ItemDataConverter getPhantomExpData(int num) { return new ItemDataConverter( ITEM_ID_PHANTOM_EXP, num, Sollanex.ItemCategoryType.ID.CATE_CARD_EXP ); }

		public ItemDataConverter(string _json) {
			Decode(_json);
		}

		/// <summary>
		/// The JSON is parsed once here for the category, and again inside the constructor that is
		/// chosen.
		/// </summary>
		public static ItemDataConverter CreateItemParam(string _json) {
			var dec = Json.Deserialize(_json) as Dictionary<string, object>;
			var cate = (int)ImpOperator.Cast(dec["category"]);
			switch ((Sollanex.ItemCategoryType.ID)cate) {
			case Sollanex.ItemCategoryType.ID.CATE_CARD:
				return new PhantomDataConverter(_json);
			case Sollanex.ItemCategoryType.ID.CATE_CARD_EXP :
				return new ItemDataConverter(_json);
			case Sollanex.ItemCategoryType.ID.CATE_STAMINA :
				return new ItemDataConverter(_json);
			case Sollanex.ItemCategoryType.ID.CATE_CORE:
			case Sollanex.ItemCategoryType.ID.CATE_RANK_EXP:
			case Sollanex.ItemCategoryType.ID.CATE_CRYSTAL:
			case Sollanex.ItemCategoryType.ID.CATE_GUILD_POINT:
			case Sollanex.ItemCategoryType.ID.CATE_SILVER_CORE:
			case Sollanex.ItemCategoryType.ID.CATE_EXP_ITEM:
			case Sollanex.ItemCategoryType.ID.CATE_EQUIP:
			case Sollanex.ItemCategoryType.ID.CATE_EVOLVE:
			case Sollanex.ItemCategoryType.ID.CATE_STAMINA_RECOVERY:
			case Sollanex.ItemCategoryType.ID.CATE_RED_CORE:
			case Sollanex.ItemCategoryType.ID.CATE_RAID_POINT:
			case Sollanex.ItemCategoryType.ID.CATE_ARENA_POINT:
			case Sollanex.ItemCategoryType.ID.CATE_CARD_FRAGMENT:
			case Sollanex.ItemCategoryType.ID.CATE_SUMMON_TICKET:
				return new ItemDataConverter(_json);
			case Sollanex.ItemCategoryType.ID.CATE_NULL:
				break;
			}
			return null;
		}

		/// <summary>
		/// category, num and itemID must be present, or the lookup throws KeyNotFoundException. A
		/// missing innerID becomes -1, which CollectItem skips; a missing ownerID or obtainTime
		/// leaves that property unchanged. Returns the dictionary so overrides can read extra keys
		/// without parsing again.
		/// </summary>
		protected virtual Dictionary<string, object> Decode(string _json) {

			var dec = Json.Deserialize(_json) as Dictionary<string, object>;
			cate = (int)ImpOperator.Cast(dec["category"]);
			num = (int)ImpOperator.Cast(dec["num"]);
			itemID = (string)ImpOperator.Cast(dec["itemID"]);
			if (dec.ContainsKey("innerID")) {
				innerID = (int)ImpOperator.Cast(dec["innerID"]);
			}
			else {
				innerID = -1;
			}

			if (dec.ContainsKey("ownerID")) {
				ownerID = (string)dec["ownerID"];
			}

			if (dec.ContainsKey("obtainTime")) {
				obtainTime = (long)ImpOperator.Cast(dec["obtainTime"]);
			}

			isLock = (bool)dec.SafeGetObjectValue("isLocked");

			return dec;
		}

		public virtual string GetJson() {
			return Json.Serialize(GetJsonSource());
		}

		protected virtual Dictionary<string, object> GetJsonSource() {
			var returnDic = new Dictionary<string, object>();
			returnDic.Add("itemID", itemID);
			returnDic.Add("innerID", innerID);
			returnDic.Add("ownerID", ownerID);
			returnDic.Add("obtainTime", obtainTime);
			returnDic.Add("num", num);
			returnDic.Add("category", cate);
			returnDic.Add("isLocked", isLock);
			return returnDic;
		}
	}
}
