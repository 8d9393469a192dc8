/*
 * Connection type for METHOD_CONSUME. Online replies and error IDs are wrapped in ConsumeReceiver,
 * while offline mode builds a reply from the purchase data in the request and the shop table. The
 * built reply nests JSON strings: "productID" is copied over, and "purchased" holds a map whose
 * "added" is a serialized list of serialized item records.
 */
using UnityEngine;

using MiniJSON;
using Sollanex;
using static Sollanex.ErrorID;
using SolviVik;

using System.Collections.Generic;

namespace SolviVik
{
    /// <summary>
    /// 購入API
    /// </summary>
    public class ConsumeConnection:ConnectionBase
    {
        public ConsumeConnection(MonoBehaviour _monoBehaviour, string _url, Dictionary<string, object> _data, string _sendKey, string _receiveKey) : base(_monoBehaviour, _url, _data, _sendKey, _receiveKey) {}
        #region Override
        protected override BaseReceiver CreateReceiver(Dictionary<string, object> _response)
        {
            return new ConsumeReceiver(_response);
        }
        protected override BaseReceiver CreateReceiver(ID _error)
        {
            return new ConsumeReceiver(_error);
        }
        protected override BaseReceiver CreateDummyReceiver(Dictionary<string, object> _data)
        {
            string debugStr = string.Empty;
            foreach(KeyValuePair<string, object> pair in _data)
            {
                debugStr += pair.Key + " : " + pair.Value + "\n";
            }

            Dictionary<string, object>    _response;
            Dictionary<string, object>    resultMap;
            _response = new Dictionary<string, object>();

            // Offline input must contain message, then greeting (see DummyParser), with a
            // "purchaseInfo" JSON string that carries "productId"; otherwise this throws.
            resultMap = DummyParser(_data);

			  Dictionary<string, object>    purchaseInfo; 
            purchaseInfo = MiniJSON.Json.Deserialize( (string)resultMap["purchaseInfo"] ) as Dictionary<string, object>;
            _response.Add( "productID", purchaseInfo["productId"] );


            // The product ID selects the shop entry whose item ID, category and count are reported
            // as bought; ItemCategoryType.ID_TO_IDX converts the category before it is stored.
            ShopParamData _param = ShopDataManager.GetShopParam( (string)purchaseInfo["productId"] );
            string        _itemID;
            int           _category;
            int           _num;
            _itemID = _param.itemID;
            _category = ItemCategoryType.ID_TO_IDX(_param.itemCate);
            _num = _param.itemNum;

            

            Dictionary<string, object> _purchased = new Dictionary<string, object>();
            _purchased.Add("category", _category );
            _purchased.Add("num", _num);
            _purchased.Add("itemID", _itemID);
            

            // Each layer is serialized on its own: the item record becomes a string inside a list,
            // the list becomes the string value of "added", and that map becomes the string value
            // of "purchased".
            List<string>    addArray = new List<string>();
            addArray.Add( Json.Serialize( _purchased ) );

            Dictionary<string, object>    _addMap = new Dictionary<string, object>();
            _addMap.Add( "added", Json.Serialize( addArray ) );

            _response.Add( "purchased", Json.Serialize( _addMap ) );
            
            
            ConsumeReceiver    _reciever = new ConsumeReceiver( _response );



            return _reciever; 
        }
        #endregion
    }
}
