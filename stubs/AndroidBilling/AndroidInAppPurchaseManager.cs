// Stand-in for the Android in-app billing plug-in: a store that raises its events a frame later and answers every purchase unpaid unless a test pays the next one.
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public class BillingResult
{
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string originalJson;
	public string signature;
	public string token;
	public long time;
}

/// <summary>A product as the store lists it. The stand-in store keeps no price catalogue.</summary>
public class BillingProduct
{
	public string SKU;
	public string description = "";
	public string price = "";
	public string priceAmountMicros = "0";
	public string priceCurrencyCode = "JPY";
}

public class BillingInventory
{
	public List<BillingProduct> products = new List<BillingProduct>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public BillingProduct GetProductDetails( string _sku ) { return products.Find( p => p.SKU == _sku ); }
}

public class AndroidInAppPurchaseManager : MonoBehaviour
{
	/// <summary>The store's answer when the buyer does not pay.</summary>
	public const int RESPONSE_USER_CANCELED = -1005;

	static AndroidInAppPurchaseManager instance_;
	static readonly HashSet<string> paidReceipts_ = new HashSet<string>();

	readonly Dictionary<string, List<DataEventHandlerFunction>> listeners_ = new Dictionary<string, List<DataEventHandlerFunction>>();
	readonly List<KeyValuePair<string, BillingResult>> queue_ = new List<KeyValuePair<string, BillingResult>>();
	readonly List<string> added_ = new List<string>();
	bool payNext_;
	int order_;

	public BillingInventory inventory = new BillingInventory();

	public static AndroidInAppPurchaseManager instance
	{
		get
		{
			if( instance_ == null )
			{
				GameObject _go = new GameObject( "AndroidInAppPurchaseManager" );
				DontDestroyOnLoad( _go );
				instance_ = _go.AddComponent<AndroidInAppPurchaseManager>();
			}
			return instance_;
		}
	}

	/// <summary>A test's own call: the next purchase is paid. Nothing else sets it.</summary>
	public void PayNextPurchase() { payNext_ = true; }

	/// <summary>True for the receipt (originalJson) of a purchase that this store answered as paid.</summary>
	public static bool IsPaidReceipt( string _originalJson ) { lock( paidReceipts_ ) return _originalJson != null && paidReceipts_.Contains( _originalJson ); }

	public void addEventListener( string _name, DataEventHandlerFunction _handler )
	{
		if( !listeners_.ContainsKey( _name ) ) listeners_[_name] = new List<DataEventHandlerFunction>();
		listeners_[_name].Add( _handler );
	}

	public void removeEventListener( string _name, DataEventHandlerFunction _handler )
	{
		if( listeners_.ContainsKey( _name ) ) listeners_[_name].Remove( _handler );
	}

	public void addProduct( string _sku ) { if( !added_.Contains( _sku ) ) added_.Add( _sku ); }

	public void loadStore() { Raise( "on_billing_setup_finished", Result( true, 0, "Setup successful." ) ); }

	public void retrieveProducDetails()
	{
		foreach( string _sku in added_ )
		{
			// Products get no price or description here. The real plug-in fills them in from
			// Google Play.
			if( inventory.GetProductDetails( _sku ) == null ) inventory.products.Add( new BillingProduct { SKU = _sku } );
		}
		Raise( "on_retrieve_produc_finished", Result( true, 0, "Inventory refresh done." ) );
	}

	public void purchase( string _sku, string _developerPayload )
	{
		if( !payNext_ )
		{
			// Here every purchase answers as cancelled unless PayNextPurchase was called. The real
			// plug-in's answer comes from Google Play.
			Raise( "on_product_purchased", Result( false, RESPONSE_USER_CANCELED, "User cancelled." ) );
			return;
		}
		payNext_ = false;
		order_++;
		long _time = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		string _token = System.Guid.NewGuid().ToString( "N" );
		Dictionary<string, object> _receipt = new Dictionary<string, object> {
			{ "orderId", "STUB." + order_ }, { "productId", _sku }, { "purchaseTime", _time },
			{ "developerPayload", _developerPayload }, { "purchaseToken", _token } };
		// The signature is left empty here, while Google Play signs each purchase's JSON.
		GooglePurchaseTemplate _p = new GooglePurchaseTemplate { SKU = _sku, originalJson = MiniJSON.Json.Serialize( _receipt ), signature = "", token = _token, time = _time };
		lock( paidReceipts_ ) paidReceipts_.Add( _p.originalJson );
		inventory.purchases.Add( _p );
		BillingResult _result = Result( true, 0, "Success" );
		_result.purchase = _p;
		Raise( "on_product_purchased", _result );
	}

	public void consume( string _sku )
	{
		GooglePurchaseTemplate _p = inventory.purchases.Find( p => p.SKU == _sku );
		if( _p == null )
		{
			Raise( "on_product_consumed", Result( false, 8, "Item not owned." ) );
			return;
		}
		inventory.purchases.Remove( _p );
		BillingResult _result = Result( true, 0, "Success" );
		_result.purchase = _p;
		Raise( "on_product_consumed", _result );
	}

	static BillingResult Result( bool _success, int _response, string _message )
	{
		return new BillingResult { isSuccess = _success, response = _response, message = _message };
	}

	void Raise( string _name, BillingResult _result ) { queue_.Add( new KeyValuePair<string, BillingResult>( _name, _result ) ); }

	// The store answers a frame after the call.
	void Update()
	{
		foreach( KeyValuePair<string, BillingResult> _e in queue_.ToArray() )
		{
			queue_.Remove( _e );
			List<DataEventHandlerFunction> _list;
			if( !listeners_.TryGetValue( _e.Key, out _list ) ) continue;
			CEvent _event = new CEvent( _e.Key, _e.Value );
			foreach( DataEventHandlerFunction _h in _list.ToArray() ) _h( _event );
		}
	}
}
