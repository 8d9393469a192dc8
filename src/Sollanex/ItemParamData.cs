/*
 * Holds one row of the item table: serial and sort numbers, item ID, category, message IDs for
 * name and text, sale and stack values, and image names. SetByObject resets every field through
 * Init and then reads the columns by name. GetKey exposes itemID as the record's key, and IsNull
 * treats an empty ID as no item. Derived properties look up category flags from ItemCategoryType
 * and resolve the name and text message IDs through MsgManager each time they are read.
 */
using UnityEngine;

using System.Collections.Generic;

using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// アイテムパラメータ
    /// </summary>
    public class ItemParamData : ParamDataBase2<string>
    {
        //========================================================================
        // プロパティ.
        // ソートキーとその中のデータに一意に割り当てられるid. ソートの前後関係とは一致していてほしい.
        public int serialNo { get; private set; }
        // ソート対象キー. serialNoと同じ役割をしていたがキーを別にして分離.
        public int itemNo { get; private set; }
        // アイテムID.
        public string itemID { get; private set; }
        // カテゴリ.
        public ItemCategoryType.ID cate { get; private set; }
        // アイテム名.
        public string itemNameMsgID { get; private set; }
        /// <summary>
        /// This is a message ID, not display text; the itemText property resolves it.
        /// </summary>
        public string itemTextMsgID { get; private set; }

        // 売却禁止チェック (0:売却可能 1:売却不可)
        public int disapCheck { get; private set; }
        // 熟練度上げに経験値を与える.
        public int lvupExp { get; private set; }
        // 売却ビーズ数.
        public int sellPrice { get; private set; }
        // スタック可能数.
        public int stackMax { get; private set; }
        // 選択画面用
        public string itemImgFileS { get; private set; }
        // リスト画面用
        public string itemImgFileM { get; private set; }
        // リスト画面用文字
        public string itemImgName { get; private set; }

        public bool isAddBag
        {
            get
            {
                // The category flag is looked up on every read, so it follows cate rather than a
                // stored column.
                return (bool)ItemCategoryType.ID_TO_ISADDBAG_IMP(cate);
            }
        }

        public bool isStack
        {
            get
            {
                return (bool)ItemCategoryType.ID_TO_ISSTACK_IMP(cate);
            }
        }

        public string itemName
        {
            get
            {
                // Returns empty text until MsgManager has finished loading, so reads during
                // startup never reach GetText.
                if (false == MsgManager.IsComplete())
                {
                    return string.Empty;
                }
                
                return MsgManager.GetText(itemNameMsgID, MsgType.ID.MSG_TYPE_ITEM);
            }
        }

        public string itemText
        {
            get
            {
                if (false == MsgManager.IsComplete())
                {
                    return string.Empty;
                }

                return MsgManager.GetText(itemTextMsgID, MsgType.ID.MSG_TYPE_ITEM);
            }
        }
        //========================================================================
        // コンストラクタ.
        public ItemParamData() { Init(); }

        //========================================================================
        // キー付き辞書で必須のメソッド.
        public override void Init()
        {
            // Sets the empty values: zero numbers, empty strings and CATE_NULL. Both the
            // constructor and SetByObject start from here.
            serialNo = 0;
            itemNo = 0;
            itemID = string.Empty;
            cate = ItemCategoryType.ID.CATE_NULL;

            itemNameMsgID = string.Empty;
            itemTextMsgID = string.Empty;

            disapCheck = 0;
            lvupExp = 0;
            sellPrice = 0;
            stackMax = 0;

            itemImgFileS = string.Empty;
            itemImgFileM = string.Empty;
            itemImgName = string.Empty;
        }

        //========================================================================
        public override void SetByObject(Dictionary<string, object> _obj)
        {   // 1つ分のデータオブジェクト.
            // Init runs first so that SafeGetObjectEnum falls back to CATE_NULL, not to a category
            // left over from an earlier SetByObject on the same instance.
            Init();

            // The casts assume each column holds the matching type. ItemDataManager's VerifyDic
            // checks serialNo and itemNo for duplicates and gaps.
            serialNo = (int)_obj.SafeGetObjectValue("serialNo");
            itemNo = (int)_obj.SafeGetObjectValue("itemNo");
            itemID = (string)_obj.SafeGetObjectValue("itemID");
            cate = _obj.SafeGetObjectEnum<ItemCategoryType.ID>("itemCate", cate);

            itemNameMsgID = (string)_obj.SafeGetObjectValue("itemName");
            itemTextMsgID = (string)_obj.SafeGetObjectValue("itemText");

            disapCheck = (int)_obj.SafeGetObjectValue("disapCheck");
            lvupExp = (int)_obj.SafeGetObjectValue("lvupExp");
            sellPrice = (int)_obj.SafeGetObjectValue("sellPrice");
            stackMax = (int)_obj.SafeGetObjectValue("stackMax");

            itemImgFileS = (string)_obj.SafeGetObjectValue("itemImgFileS");
            itemImgFileM = (string)_obj.SafeGetObjectValue("itemImgFileM");
            itemImgName = (string)_obj.SafeGetObjectValue("itemImgName");
        }

        //========================================================================
        // public staticゲッター系.
        // キー.
        public override string GetKey() { return itemID; }

        // アイテム情報が無い状態かどうか.
        public override bool IsNull() { return string.IsNullOrEmpty(itemID); }
    }
}
