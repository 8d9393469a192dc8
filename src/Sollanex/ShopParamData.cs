/*
 * Describes one purchasable shop item read from a JSON row. SetByObject resets the object and then
 * reads the item ID, message IDs, prices and the granted item into shopGoods. GetKey returns
 * shopItemID, and IsNull is true while that ID is empty, which the default object returned by
 * ShopDataManager relies on. The display name and text are looked up through MsgManager on every
 * access.
 */
using System;
using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
	/// <summary>
	/// ショップパラメータデータ
	/// </summary>
	public class ShopParamData : ParamDataBase2<string>
	{
        #region プロパティ
        /// <summary>
        /// ショップ商品ID
        /// </summary>
        public string shopItemID { get; private set; }


        /// <summary>
        /// ショップ商品名MSG
        /// </summary>
        public string shopItemNameMsgID { get; private set; }


        /// <summary>
        /// ショップ商品内容MSG
        /// </summary>
		public string shopItemTextMsgID { get; private set; }


		/// <summary>
        /// ショップ商品欄
        /// </summary>
        public ItemData shopGoods{ get; private set; }
		 

		/// <summary>
        /// USドル価格
        /// </summary>
		public float priceUSD { get; private set; }
		

		/// <summary>
        /// 日本円価格
        /// </summary>
		public float priceJPY { get; private set; }
		
		
		/// <summary>
        /// ショップ名 ( 公開用 )
        /// </summary>
        public string shopItemName { 
			// Returns an empty string until MsgManager reports completion, instead of calling
			// GetText.
			get{ return MsgManager.IsComplete() ? MsgManager.GetText( shopItemNameMsgID, MsgType.ID.MSG_TYPE_ITEM ) : string.Empty; }
		}

		
		/// <summary>
        /// ショップ内容 ( 公開用 )
        /// </summary>
		public string shopItemText { 
			get{ return MsgManager.IsComplete() ? MsgManager.GetText( shopItemTextMsgID, MsgType.ID.MSG_TYPE_ITEM ) : string.Empty; }
		}
		

		/// <summary>
        /// ショップアイテムカテゴリーを取得
        /// </summary>
        public ItemCategoryType.ID itemCate{ get { return shopGoods.cate   ; } }


        /// <summary>
        /// ショップアイテムIDを取得
        /// </summary>
        public string itemID      { get { return shopGoods.idName; } }


        /// <summary>
        /// ショップアイテム数を取得
        /// </summary>
        public int  itemNum      { get { return shopGoods.num	; } }
        #endregion // プロパティ


        #region 関数
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShopParamData() : base()
        {
			// shopGoods must exist before Init, because Init calls shopGoods.Init.
			shopGoods = new ItemData();
			Init();
        }

        /// <summary>
        /// パラメータ初期化
        /// </summary>
        public override void Init()
        {
            shopItemID 			= string.Empty;
			shopItemNameMsgID 	= string.Empty;
			shopItemTextMsgID 	= string.Empty;
			priceUSD			= 0;
			priceJPY			= 0;
			shopGoods.Init();
        }


        /// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">変換対象のデータ</param>
        public override void SetByObject(Dictionary<string, Object> _obj)
        {
			// Resetting first means values from a previous row never survive when an instance is
			// reused.
			Init();
			shopItemID 			= (string)_obj.SafeGetObjectValue( "paymentItemID"		);
			shopItemNameMsgID 	= (string)_obj.SafeGetObjectValue( "paymentItemName"	);
			shopItemTextMsgID 	= (string)_obj.SafeGetObjectValue( "paymentItemText"	);
			// Unboxing with (float) succeeds only if the stored value is a boxed float. A boxed
			// int or double throws InvalidCastException.
			priceUSD			= (float) _obj.SafeGetObjectValue( "priceUSD"			);
			priceJPY		    = (float) _obj.SafeGetObjectValue( "priceJPY"			);
			
			// CATE_NULL is passed as the fallback category.
			var itemCate 		= _obj.SafeGetObjectEnum( "itemCate", ItemCategoryType.ID.CATE_NULL );
			var itemID 			= (string)_obj.SafeGetObjectValue( "itemID"			);
			var itemNum 		= (int) _obj.SafeGetObjectValue( "itemNum"			);
			// The item category, ID and count are written into the existing shopGoods object; the
			// object is not replaced.
			shopGoods.Set( itemCate, itemID, itemNum, 0, 0);
        }
		
		
		/// <summary>
		/// ハッシュの鍵
		/// </summary>
		public override string GetKey() { return shopItemID; }


		/// <summary>
		/// ヌルかどうか
		/// </summary>
		/// <returns>  ヌルかどうか</returns>
		public override bool IsNull() { return string.IsNullOrEmpty( shopItemID ); }
        #endregion // 関数
	}
}
