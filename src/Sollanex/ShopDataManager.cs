/*
 * Loads three JSON tables through ParamDataManagerBase and serves them by key. GetURL supplies the
 * paths, and the index each table arrives with is cast to JSON_URL_TYPE in CreateDic. Shop items
 * and purchase limits go through the generic CreateParamData. Shop lists are grouped by shopType
 * in CreateShopListParamData. The static getters never return null: if the manager is missing or
 * the key is unknown, they return a default object, and the bool overloads turn that into false
 * through IsNull.
 */
using SolviVik;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// ショッププログラムマネージャー
	/// </summary>
	public class ShopDataManager : ParamDataManagerBase<ShopDataManager>
	{
		#region 定義（列挙型）
		/// <summary>
		/// JSONURL種類
		/// </summary>
		private enum JSON_URL_TYPE
		{
			/// <summary>
			/// These values are cast from the index CreateDic receives, so their order must match
			/// the order of JSON_URL_LIST.
			/// </summary>
			SHOP_PAYMENT_ITEM_PARAM = 0 ,    // ショップ商品型
			SHOP_LIST_PARAM             ,    //   〃   リスト型
			AGE_PURCHASE_LIMIT_PARAM    ,    // 年齢別課金上限金額型
		}
        #endregion // 定義（列挙型）

		#region フィールド
		/// <summary>
		/// ショップパラメータ
		/// </summary>
		private Dictionary<string, ShopParamData> dicShopParam_ = new Dictionary<string, ShopParamData>();
		/// <summary>
		/// ショップリストパラメータ
		/// </summary>
		private Dictionary<ShopType.ID, ShopListParamData> dicShopListParam_ = new Dictionary<ShopType.ID, ShopListParamData>();
		/// <summary>
		/// 購入限度額パラメータ
		/// </summary>
		private Dictionary<string, PurchaseLimitParam> dicAgePurchaseLimitParam_ = new Dictionary<string, PurchaseLimitParam>();
		#endregion // フィールド

		#region 関数
		/// <summary>
		/// The order of these paths matches JSON_URL_TYPE: index 0 is shop items, 1 is shop lists,
		/// and 2 is age purchase limits.
		/// </summary>
		private static readonly string[] JSON_URL_LIST =
		{
			"json/shopPaymentItemParam"
		,	"json/shopListParam"
		,	"json/shopAgePurchaseLimitParam"
		};


		/// <summary>
		/// 商品パラメータを取得
		/// </summary>
		public static ShopParamData GetShopParam( string _shopID )
		{
			// A fresh default object serves both as the result when the manager is absent and as
			// the fallback value for a missing key.
			var ret   = new ShopParamData();
			var inst  = ShopDataManager.instance;
			if ( null == inst ) return ret;

			ret       = inst.dicShopParam_.SafeGetValue( _shopID, ret );
			return ret;
		}


		/// <summary>
		/// 商品パラメータを取得
		/// </summary>
		public static bool GetShopParam( string _shopID, ref ShopParamData _ret )
		{
			_ret      = GetShopParam( _shopID );
			// For an unknown ID the default ShopParamData has an empty shopItemID, so IsNull is
			// true and this returns false.
			return ! _ret.IsNull();
		}


		/// <summary>
		/// ショップリストパラメータを取得
		/// </summary>
		public static ShopListParamData GetShopListParam( ShopType.ID _shopType )
		{
			var ret   = new ShopListParamData();
			var inst  = ShopDataManager.instance;
			if ( null == inst ) return ret;

			ret       = inst.dicShopListParam_.SafeGetValue( _shopType, ret );
			return ret;
		}


		/// <summary>
		/// ショップリストパラメータを取得
		/// </summary>
		public static bool GetShopListParam( ShopType.ID _shopType, ref ShopListParamData _ret )
		{
			_ret      = GetShopListParam( _shopType );
			// An unknown shop type yields a list whose shopType is SHOPTYPE_NULL, so this returns
			// false.
			return ! _ret.IsNull();
		}


		/// <summary>
		/// 年齢別制限額パラメータを取得
		/// </summary>
		public static PurchaseLimitParam GetPurchaseLimitParam( string _purchaseLimitID )
		{
			var ret   = new PurchaseLimitParam();
			var inst  = ShopDataManager.instance;
			if ( null == inst ) return ret;

			ret       = inst.dicAgePurchaseLimitParam_.SafeGetValue( _purchaseLimitID, ret );
			return ret;
		}


		/// <summary>
		/// 年齢別制限額パラメータを取得
		/// </summary>
		public static bool GetPurchaseLimitParam( string _purchaseLimitID, ref PurchaseLimitParam _ret )
		{
			// The default PurchaseLimitParam has an empty purchaseLimitID, so a missing ID returns
			// false.
			_ret      = GetPurchaseLimitParam( _purchaseLimitID );
			return ! _ret.IsNull();
		}


		/// <summary>
		/// 辞書生成処理
		/// </summary>
		/// <param name="_idx">JSON_URL_TYPEキャスト前</param>
		/// <param name="_listJson">辞書化配列</param>
		protected override void CreateDic( int _idx, List<object> _listJson )
		{
			// An index with no matching case falls through the switch and builds nothing.
			var type = (JSON_URL_TYPE) _idx;
			switch ( type ) {
				case JSON_URL_TYPE.SHOP_PAYMENT_ITEM_PARAM:	CreateParamData ( dicShopParam_           , _listJson );  break;
				case JSON_URL_TYPE.SHOP_LIST_PARAM        :	CreateShopListParamData ( dicShopListParam_ , _listJson );  break;
				case JSON_URL_TYPE.AGE_PURCHASE_LIMIT_PARAM: CreateParamData ( dicAgePurchaseLimitParam_, _listJson );  break;
			}
		}


		/// <summary>
		/// ショップリストパラメータを辞書に生成
		/// </summary>
		/// <param name="_dicParam">生成先の辞書</param>
		/// <param name="_listJson">辞書化配列</param>
		private void CreateShopListParamData( Dictionary<ShopType.ID, ShopListParamData> _dicParam, List<object> _listJson )
		{
			// The dictionary is cleared first, so a rebuild replaces the previous contents instead
			// of merging with them.
			_dicParam.Clear();
			// tmp carries over between rows. A row whose shopType is already a key is appended to
			// the most recently created list, not to the list stored under that key. Rows of one
			// shopType must therefore be contiguous: with A, A, B, A, the last A item lands in B's
			// list.
			ShopListParamData tmp = null;
			foreach ( var it in _listJson ) {
				var dic         = CastJsonDic( it );
				// SHOPTYPE_NULL is passed as the fallback, so rows without a usable shopType all
				// share that key.
				ShopType.ID key = dic.SafeGetObjectEnum( "shopType", ShopType.ID.SHOPTYPE_NULL );
				if ( ! _dicParam.ContainsKey( key ) ) {
					tmp         = new ShopListParamData();
					tmp.SetByObject( dic );
					_dicParam.SafeAdd( tmp.GetKey(), tmp );
				} else {
					tmp.AddByObject( dic );
				}
				
			}
		}


		/// <summary>
		/// 辞書のキー漏れを確認する
		/// </summary>
		[System.Diagnostics.Conditional( "ENABLE_VERIFY_DIC" )]
		private void VerifyDic( Dictionary<string, ShopParamData       > _dic ) {}
		
		/// <summary>
		/// 辞書のキー漏れを確認する
		/// </summary>
		[System.Diagnostics.Conditional( "ENABLE_VERIFY_DIC" )]
		private void VerifyDic( Dictionary<ShopType.ID, ShopListParamData> _dic ) {}

		/// <summary>
		/// 辞書のキー漏れを確認する
		/// </summary>
		[System.Diagnostics.Conditional( "ENABLE_VERIFY_DIC" )]
		private void VerifyDic( Dictionary<string, PurchaseLimitParam  > _dic ) {}


		/// <summary>
		/// 各JSONリストのURL
		/// </summary>
		protected override string[] GetURL() { return JSON_URL_LIST; }
		#endregion // 関数
	}
}
