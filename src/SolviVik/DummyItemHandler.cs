namespace SolviVik
{
    using System.Collections.Generic;
    using MiniJSON;
    using Sollanex;

    /// <summary>
    /// Offline stand-in for the server's item bookkeeping (used by the dummy connections). It
    /// builds the item info of a reply, the shape BaseReceiver.ParseItemInfo reads:
    ///   addItemInfo     : JSON { tag : JSON list of item JSON }  (what was given)
    ///   collectItemInfo : JSON { tag : JSON list of item JSON }  (what was taken)
    ///   current         : JSON list of item JSON                 (bag items to add)
    /// Counted items (core, crystals, points, tickets, ...) are changed in Work here; bag entries
    /// that carry an innerID are left to the receiver's CollectItem, and new bag entries go to
    /// "current", which the receiver adds through SetReceivedValue.
    /// </summary>
    public class DummyItemHandler
    {
        private Dictionary<string, List<string>> add_ = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> collect_ = new Dictionary<string, List<string>>();
        private List<string> current_ = new List<string>();

        public DummyItemHandler()
        {
        }

        /// <summary>
        /// 回収.
        /// </summary>
        public void Collect(ItemDataConverter _item, string _tag)
        {
            if (_item == null) { return; }
            Entry(collect_, _tag).Add(ToJson(_item));

            ItemCategoryType.ID cate = (ItemCategoryType.ID)_item.cate;
            if (IsBag(cate) && 0 < _item.innerID) { return; }
            ItemManager.CalcEx(cate, _item.itemID, -_item.num);
        }

        /// <summary>
        /// 追加.
        /// </summary>
        public void Add(ItemDataConverter _item, string _tag)
        {
            if (_item == null) { return; }
            Entry(add_, _tag).Add(ToJson(_item));

            ItemCategoryType.ID cate = (ItemCategoryType.ID)_item.cate;
            if (IsBag(cate))
            {
                // One bag entry per piece.
                for (int i = 0; i < _item.num; i++) { current_.Add(ToJson(_item, 1)); }
                return;
            }
            ItemManager.CalcEx(cate, _item.itemID, _item.num);
        }

        /// <summary>
        /// Item info as one JSON text (e.g. "composeResult").
        /// </summary>
        public string GetResult()
        {
            return Json.Serialize(GetResultDic());
        }

        /// <summary>
        /// Item info as a reply dictionary whose values are JSON texts.
        /// </summary>
        public Dictionary<string, object> GetResultDic()
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            ret.Add("addItemInfo", Json.Serialize(ToTagDic(add_)));
            ret.Add("collectItemInfo", Json.Serialize(ToTagDic(collect_)));
            ret.Add("current", Json.Serialize(current_));
            return ret;
        }

        private static bool IsBag(ItemCategoryType.ID _cate)
        {
            return (int)ItemCategoryType.ID_TO_ISADDBAG_IMP(_cate) == 1;
        }

        private static List<string> Entry(Dictionary<string, List<string>> _dic, string _tag)
        {
            if (!_dic.ContainsKey(_tag)) { _dic.Add(_tag, new List<string>()); }
            return _dic[_tag];
        }

        private static Dictionary<string, object> ToTagDic(Dictionary<string, List<string>> _dic)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            foreach (KeyValuePair<string, List<string>> pair in _dic)
            {
                ret.Add(pair.Key, Json.Serialize(pair.Value));
            }
            return ret;
        }

        private static string ToJson(ItemDataConverter _item)
        {
            return ToJson(_item, _item.num);
        }

        /// <summary>
        /// A card always carries "exp", which PhantomDataConverter requires.
        /// </summary>
        private static string ToJson(ItemDataConverter _item, int _num)
        {
            Dictionary<string, object> dic = Json.Deserialize(_item.GetJson()) as Dictionary<string, object>;
            dic["num"] = _num;
            if (_item.cate == (int)ItemCategoryType.ID.CATE_CARD && !dic.ContainsKey("exp"))
            {
                dic["exp"] = 0;
            }
            return Json.Serialize(dic);
        }
    }
}
