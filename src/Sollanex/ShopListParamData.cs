using System;
using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
	/// <summary>
	/// ショップリストパラメータ
	/// </summary>
	public class ShopListParamData : ParamDataBase2<ShopType.ID>
	{
		/// <summary>
		/// ショップ商品種類
		/// </summary>
        public ShopType.ID shopType { get; private set; }
		/// <summary>
		/// それぞれのショップ対応アイテムIDリスト
		/// </summary>
        public List<string> listShopItemID { get; private set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShopListParamData() : base()
		{
			// Created before Init because Init clears this list.
			listShopItemID = new List<string>();
			Init();
		}


		/// <summary>
		/// 初期値セット
		/// </summary>
		public override void Init()
		{
			shopType          = ShopType.ID.SHOPTYPE_NULL;
			listShopItemID.Clear();
		}


        /// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">JSONで格納された辞書</param>
		public override void SetByObject( Dictionary<string, Object> _obj )
        {
			Init();
			shopType       = _obj.SafeGetObjectEnum( "shopType", shopType );
			// The first row both sets the type and contributes its item.
			AddByObject( _obj );
        }


		/// <summary>
		/// リストに追加
		/// </summary>
		/// <param name="_obj">JSONで格納された辞書</param>
		public void AddByObject( Dictionary<string, Object> _obj )
        {
			var itemID       = (string)_obj.SafeGetObjectValue( "paymentItemID" );
			// A row without paymentItemID may add null to the list.
			listShopItemID.Add( itemID );
        }


		/// <summary>
		/// ハッシュの鍵
		/// </summary>
		public override ShopType.ID GetKey() { return shopType; }


		/// <summary>
		/// ヌルかどうか
		/// </summary>
		/// <returns>  ヌルかどうか</returns>
		public override bool IsNull() { return shopType.Equals( ShopType.ID.SHOPTYPE_NULL ); }
	}
}
