using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// Param data.
    /// </summary>
    [System.Serializable]
    public class ExchangeParamData : ParamDataBase2< string >
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeParamData"/> class.
        /// </summary>
        public ExchangeParamData()
        {
            listMate = new List<ItemData>();
            goods = new ItemData();

            // Init uses goods and listMate, so both must be created before it runs.
            Init();
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        public override void Init()
        {
            exchangeID = string.Empty;
            dispIdx = -1;
            type = ExchangeType.ID.TYPE_NULL;
            textMsgID = string.Empty;

            goods.Init();
            listMate.Clear();
        }

        /// <summary>
        /// Json要素セット.
        /// </summary>
        /// <param name="_obj">Object.</param>
        public override void SetByObject(Dictionary<string, object> _obj)
        {
            // Resets first so a reused object keeps no materials from an earlier row.
            Init();
            exchangeID = (string)_obj.SafeGetObjectValue("exchangeID");
            // A missing dispIdx keeps the -1 set by Init, which GetParamList treats as hidden.
            dispIdx = (int)_obj.SafeGetObjectValue("dispIdx", dispIdx);
            nameMsgID = (string)_obj.SafeGetObjectValue("name");
            textMsgID = (string)_obj.SafeGetObjectValue("text");
            type = _obj.SafeGetObjectEnum("type", type);

            ItemCategoryType.ID goodsCate = _obj.SafeGetObjectEnum("goodsCate", ItemCategoryType.ID.CATE_NULL);
            string goodsItemId = (string)_obj.SafeGetObjectValue("goodsItemID");
            int goodsNum = (int)_obj.SafeGetObjectValue("goodsNum");

            goods.Set(goodsCate, goodsItemId, goodsNum, 0, 0);

            // Materials are read from mateCate1, mateCate2, ... and stop at the first missing
            // number; e.g. keys 1 and 3 without 2 give one material.
            for(int num = 1; _obj.ContainsKey("mateCate" + num); num++)
            {
                ItemCategoryType.ID mateCate = _obj.SafeGetObjectEnum("mateCate" + num, ItemCategoryType.ID.CATE_NULL);
                string mateItemId = (string)_obj.SafeGetObjectValue("mateItemID" + num);
                int mateNum = (int)_obj.SafeGetObjectValue("mateNum" + num);

                ItemData mateData = new ItemData(mateCate, mateItemId, mateNum, 0, 0);
                listMate.Add(mateData);
            }

        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <returns>The key.</returns>
        public override string GetKey()
        {
            return exchangeID;
        }

        /// <summary>
        /// NULL判定.
        /// </summary>
        /// <returns><c>true</c>, if null was ised, <c>false</c> otherwise.</returns>
        public override bool IsNull()
        {
            return string.IsNullOrEmpty(exchangeID);
        }

        /// <summary>
        /// Sorts the CB disp index.
        /// </summary>
        /// <returns>The cb disp index.</returns>
        /// <param name="_paramA">Param a.</param>
        /// <param name="_paramB">Param b.</param>
        public static int SortCB_DispIdx(ExchangeParamData _paramA, ExchangeParamData _paramB)
        {
            if (_paramA.dispIdx < _paramB.dispIdx)
            {
                return -1;
            }
            else if (_paramA.dispIdx > _paramB.dispIdx)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 交換ID.
        /// </summary>
        /// <value>The name of the param.</value>
        public string exchangeID   
        { 
            private set; 
            get;
        }

        /// <summary>
        /// 表示IDX.
        /// </summary>
        public int dispIdx
        {
            private set;
            get;
        }

        /// <summary>
        /// 交換タイプ.
        /// </summary>
        public ExchangeType.ID type
        {
            private set;
            get;
        }

        /// <summary>
        /// 名称メッセージID.
        /// </summary>
        public string nameMsgID
        {
            private set;
            get;
        }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string name
        {
            get
            {
                // Empty until the message tables have loaded.
                if (!MsgManager.IsComplete())
                {
                    return string.Empty;
                }

                return MsgManager.GetText(nameMsgID, MsgType.ID.MSG_TYPE_ITEM);
            }
        }

        /// <summary>
        /// メッセージID.
        /// </summary>
        public string textMsgID
        {
            private set;
            get;
        }

        /// <summary>
        /// 説明文.
        /// </summary>
        public string text
        {
            get
            {
                if (!MsgManager.IsComplete())
                {
                    return string.Empty;
                }

                return MsgManager.GetText(textMsgID, MsgType.ID.MSG_TYPE_ITEM);
            }
        }

        /// <summary>
        /// 商品データ.
        /// </summary>
        /// <value>The goods.</value>
        public ItemData goods
        {
            private set;
            get;
        }

        /// <summary>
        /// 必要データリスト.
        /// </summary>
        /// <value>The list mate.</value>
        public List<ItemData> listMate
        {
            private set;
            get;
        }
    }
}
