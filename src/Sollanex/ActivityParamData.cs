/*
 * Holds one activityParam row: the activity ID, its type, two message IDs, and item data given as
 * an ID, a category and a count. SetByObject resets every field with Init, then copies each value
 * from the row dictionary. It uses the reset values as defaults for the two enum fields. GetKey
 * and IsNull both rest on id, so a row without an activityID is treated as invalid. The text and
 * winText properties resolve their message IDs through MsgManager each time they are read.
 */
using System.Collections.Generic;

using SolviVik;

/**
 * [summary]
 * activityParamを管理するデータクラス
 */

namespace Sollanex {
    public class ActivityParamData : ParamDataBase2<string> {

        public ActivityParamData() {
            // Init runs here so a freshly built instance starts in the invalid state, with an
            // empty id.
            Init();
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 各データを初期値に戻す
        /// </summary>
        public override void Init() {
            id = string.Empty;
            type = ActivityType.ID.TYPE_NULL;
            textMsgID = string.Empty;
            winTextMsgID = string.Empty;
            itemID = string.Empty;
            itemCate = ItemCategoryType.ID.CATE_NULL;
            itemNum = 0;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Jsonから流し込むディクショナリから、自分の型にセット
        /// </summary>
        /// <param name="_obj">Jsonから流し込むディクショナリ</param>
        //-----------------------------------------------------------------------------
        public override void SetByObject( Dictionary<string, object> _obj ) {

            // Resets first, so nothing from a previous row survives when an instance is refilled.
            Init();

            this.id             = (string)_obj.SafeGetObjectValue( "activityID" );
            // The current value, TYPE_NULL after Init, is passed as the default for the type
            // field.
            this.type           = _obj.SafeGetObjectEnum( "type" , this.type );
            this.textMsgID      = (string)_obj.SafeGetObjectValue( "text" );
            this.winTextMsgID   = (string)_obj.SafeGetObjectValue( "winText" );
            this.itemID         = (string)_obj.SafeGetObjectValue( "itemID" );
            this.itemCate       = _obj.SafeGetObjectEnum( "itemCate" , this.itemCate );
            // This cast unboxes, so it succeeds only when the stored value is a boxed int.
            this.itemNum        = (int)_obj.SafeGetObjectValue( "itemNum" );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 取得したパラメータのキーを返すメソッド
        /// 呼び出される場所以下参照
        /// ・SolviVik.AbstractParamDataManager.CreateParamData
        /// Jsonから呼び出したフィールドの読み取りで使用
        /// </summary>
        /// <returns>IDを返す</returns>
        //-----------------------------------------------------------------------------
        public override string GetKey() {
            return this.id;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// パラメータが無効であるか、有効であるかを判定するメソッドを返す
        /// </summary>
        /// <returns>パラメータが無効ならtrue，有効だったらfalse</returns>
        //-----------------------------------------------------------------------------
        public override bool IsNull() {
            // A null id counts as invalid just like an empty one.
            return string.IsNullOrEmpty( id );
        }


        // 変数群
        public string id {
            get;
            private set;
        }
        public ActivityType.ID type {
            get;
            private set;
        }
        public string textMsgID {
            get;
            private set;
        }
        public string text {
            get {
                // Returns an empty string until MsgManager has finished loading. After that, it
                // looks up textMsgID as a system message on every read; nothing is cached.
                return ParamDataManagerBase<MsgManager>.IsComplete()
                    ? MsgManager.GetText( textMsgID, MsgType.ID.MSG_TYPE_SYSTEM )
                    : string.Empty;
            }
        }
        public string winTextMsgID {
            get;
            private set;
        }
        public string winText {
            get {
                // Follows the same rule as text, using winTextMsgID.
                return ParamDataManagerBase<MsgManager>.IsComplete()
                    ? MsgManager.GetText( winTextMsgID, MsgType.ID.MSG_TYPE_SYSTEM )
                    : string.Empty;
            }
        }
        public string itemID {
            get;
            private set;
        }
        public ItemCategoryType.ID itemCate {
            get;
            private set;
        }
        public int itemNum {
            get;
            private set;
        }
    }
}
