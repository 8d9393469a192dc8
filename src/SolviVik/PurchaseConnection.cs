/*
 * Confirms a purchase. Offline, the response is built from the product ID in the request's
 * purchaseInfo JSON. That product's shop parameters name the granted item, the item is applied
 * through ItemManager.CalcEx, and the resulting owned count is reported back. The reply nests JSON
 * inside JSON: purchased is a serialized dictionary whose added and current values are serialized
 * lists of serialized item dictionaries.
 */
namespace SolviVik
{
    using System.Collections.Generic;
    using UnityEngine;
    using MiniJSON;
    using Sollanex;

    // 購入確定結果
    public class PurchaseConnection : ConnectionBase
    {
        public PurchaseConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey)
        { }

        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new PurchaseReceiver(_response);
        }

        protected override BaseReceiver CreateReceiver(ErrorID.ID _error)
        {
            return new PurchaseReceiver(_error);
        }

        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string str = string.Empty;
            foreach (var f in _data) str += f.Key + " : " + f.Value + "\n";

            // 受信データの解体
            Dictionary<string, object> recvData = new Dictionary<string, object>();
            Dictionary<string, object> parsedRecvData = DummyParser(_data);
            // purchaseInfo arrives as a JSON string. It must decode to a dictionary with a
            // productId key, or the indexing below throws.
            var purchaseInfo = Json.Deserialize((string)ImpOperator.Cast(parsedRecvData["purchaseInfo"])) as Dictionary<string, object>;
            DebugOut("purchaseInfo", purchaseInfo);
            List<string> obtain = new List<string>();
            List<string> current = new List<string>();

            // 受け取り品
            var param = ShopDataManager.GetShopParam((string)purchaseInfo["productId"]);
            var items = new Dictionary<string, object>();
            items.Add("category", (int)param.itemCate);
            items.Add("num", param.itemNum);
            items.Add("itemID", param.itemID);
            obtain.Add(Json.Serialize(items));

            // The owned count is read after CalcEx, so it reflects whatever that call left in
            // place. Crystals are counted from Work.eCrystal, and every other category from
            // ItemManager.
            ItemManager.CalcEx(param.itemCate, param.itemID, param.itemNum);
            // 現在所持
            int iNum = 0;
            if (ItemCategoryType.ID.CATE_CRYSTAL.Equals(param.itemCate))
            {
                iNum = Work.eCrystal.GetNum(param.itemID);
            }
            else
            {
                iNum = ItemManager.GetNum(param.itemCate, param.itemID);
            }

            // Only categories whose ID_TO_ISADDBAG_IMP value is 1 get a current entry. For all
            // other categories, current is serialized as an empty list.
            if ((int)ItemCategoryType.ID_TO_ISADDBAG_IMP(param.itemCate) == 1)
            {
                var cur = new Dictionary<string, object>();
                cur.Add("category", (int)param.itemCate);
                cur.Add("num", iNum);
                cur.Add("itemID", param.itemID);
                current.Add(Json.Serialize(cur));
            }

            var purchased = new Dictionary<string, object>();
            purchased.Add("added", Json.Serialize(obtain));
            purchased.Add("current", Json.Serialize(current));

            // productID copies the raw productId value from purchaseInfo, so it matches the key
            // used for the shop lookup.
            recvData.Add("productID", purchaseInfo["productId"]);
            recvData.Add("purchased", Json.Serialize(purchased));


            return new PurchaseReceiver(recvData);
        }


    }

}
