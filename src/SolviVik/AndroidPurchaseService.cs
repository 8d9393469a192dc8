/*
 * Connects the game's purchase interface to the Android billing plugin singleton,
 * AndroidInAppPurchaseManager. Construction registers six fixed product IDs and opens the store.
 * When billing setup finishes, it requests product details. When those arrive, it replays every
 * purchase still held in the plugin inventory through a PurchaseExecuter, then marks the store
 * loaded. New purchases also go through a PurchaseExecuter kept in purchase_, and only one runs at
 * a time. Its finish delegate destroys it and clears the field so the next purchase can start.
 */
using MiniJSON;

using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using UnionAssets.FLE;

namespace SolviVik {
    public class AndroidPurchaseService : PurchaseServiceBase {
        public AndroidPurchaseService() : base() {
            // The platform code is later passed to the server by ConfirmAge and purchase requests,
            // so it must be set before Init starts any store traffic.
            base.platform = PurchasePlatformCode.PLATFORM_ANDROID;

            Init();
        }

        /// <summary>
        /// Google Play's reserved static test SKUs, which return fixed responses without a real
        /// charge.
        /// </summary>
        public const string ANDROID_TEST_PURCHASED = "android.test.purchased";
        public const string ANDROID_TEST_CANCELED = "android.test.canceled";
        public const string ANDROID_TEST_REFUNDED = "android.test.refunded";
        public const string ANDROID_TEST_ITEM_UNAVAILABLE = "android.test.item_unavailable";

        /// <summary>
        /// Executer for the purchase now in progress; null means idle. Purchase uses it as a lock,
        /// and the finish delegates reset it to null.
        /// </summary>
        private PurchaseExecuter purchase_;

        private void Init() {
            // The listener must be registered before loadStore, which is reached through
            // ProductInitialize, so the setup-finished event cannot be missed.
            AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);

            ProductInitialize();

            // Sets the field to idle after setup so that a later Purchase call is not blocked.
            purchase_ = null;
        } // func : Init.

        public override void ConfirmAge(string _limitID, NetworkManager.RequestCallback _callback) {
            // The currency comes from the first retrieved product. It is read before the request
            // is built, so the product details must already be loaded.
            string price_currency = GetProductPriceCurrency();

            var ownerCallback = new NetworkManager.RequestCallback((_receiver) => {
                if (_receiver.isError) {
                }
            });

            // Combining delegates with + makes ownerCallback run first and the caller's _callback
            // run after it, on the same receiver.
            NetworkManager.Request_ConfirmAge(_limitID, price_currency, ownerCallback + _callback);
        } // func : ConfirmAge.

        // **************************************************
        // * Product
        // **************************************************
        private void ProductInitialize() {
            SetupProduct("jp.co.zenvivik.phantom.payment.ecrystal_0010");
            SetupProduct("jp.co.zenvivik.phantom.payment.ecrystal_0060");
            SetupProduct("jp.co.zenvivik.phantom.payment.ecrystal_0150");
            SetupProduct("jp.co.zenvivik.phantom.payment.ecrystal_0340");
            SetupProduct("jp.co.zenvivik.phantom.payment.ecrystal_0520");
            SetupProduct("jp.co.zenvivik.phantom.payment.ecrystal_0880");

            // Opens the billing connection only after all SKUs are added, so the later
            // product-detail request covers all six.
            AndroidInAppPurchaseManager.instance.loadStore();
        } // func : ProductInitialize.

        public override void Destroy() {
            // Removing the listener again is harmless after OnBillingConnected has already removed
            // it. Destroying the executer unhooks its plugin listeners.
            AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);

            if (purchase_ != null) {
                purchase_.Destroy();
                purchase_ = null;
            }
        } // func : Destroy.

        public override void Purchase(string sku, PurchaseManager.PurchaseResultDelegate _resultDelegate) {
            // A second purchase while one is running returns at once, and its _resultDelegate is
            // never called, so callers get no result for a rejected attempt.
            if (purchase_ != null) {
                return;
            }

            ShowInventory(System.Reflection.MethodBase.GetCurrentMethod().Name); //test

            purchase_ = new PurchaseExecuter();

            // Wraps the caller's delegate so that a null delegate becomes a no-op instead of a
            // null call inside the executer.
            PurchaseManager.PurchaseResultDelegate resultDel = (result) => {
                if (_resultDelegate != null) {
                    _resultDelegate.Invoke(result);
                }
            };

            // Runs when the executer reports completion or an error. It frees the single-purchase
            // slot for the next call.
            PurchaseExecuter.PurchaseFinishDelegate finishDel = () => {
                purchase_.Destroy();
                purchase_ = null;
            };

            purchase_.Purchase(sku, resultDel, finishDel);
        } // func : Purchase.

        public override void Consume(string sku) {
            LogTest(System.Reflection.MethodBase.GetCurrentMethod().Name, sku);

            AndroidInAppPurchaseManager.instance.consume(sku);
        } // func : Consume.

        public override void Cancel(string sku) {
            //Nothing.
        } // func : Cancel.

        public override List<string> GetProductList() {
            // Sorts SKUs by priceAmountMicros, the price times one million, parsed as a long. For
            // example, 120 JPY becomes 120000000 and sorts before 480 JPY, which becomes
            // 480000000. A non-numeric value makes long.Parse throw.
            return AndroidInAppPurchaseManager.instance.inventory.products.Select(x => x.SKU).ToList().OrderBy(x => long.Parse(AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(x).priceAmountMicros)).ToList();
        } // func : GetProductList.

        public override void SetupProductList(System.Collections.IList ids) {
            foreach (string id in ids) {
                AndroidInAppPurchaseManager.instance.addProduct(id);
            }

            AndroidInAppPurchaseManager.instance.loadStore();
        } // func : SetupProductList.

        public override void SetupProduct(string id) {
            AndroidInAppPurchaseManager.instance.addProduct(id);
        } // func : SetupProduct.

        public override string GetProductName(string sku) {
            // The displayed name is taken from the product's description field, not its title.
            return AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(sku).description;
        } // func : GetProductName.

        public override string GetProductPrice(string sku) {
            return AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(sku).price;
        } // func : GetProductPrice.

        public override string GetProductPriceCurrency() {
            ShowInventory(System.Reflection.MethodBase.GetCurrentMethod().Name); //test

            // Assumes at least one product has been retrieved. Every product is taken to share the
            // currency of index 0.
            return AndroidInAppPurchaseManager.instance.inventory.products[0].priceCurrencyCode;
        } // func : GetProductPriceCurrency.

        // **************************************************
        // * Event
        // **************************************************
        protected override void OnBillingConnected(CEvent e) {
            BillingResult result = e.data as BillingResult;
            // The listener is removed first, so this handler reacts to only one setup result,
            // whether it succeeded or failed.
            AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);

            if (result.isSuccess) {
                // The retrieve listener is added only after a successful connection, and before
                // the request, so the finish event is not missed.
                AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
                AndroidInAppPurchaseManager.instance.retrieveProducDetails();
            }

            LogTest(System.Reflection.MethodBase.GetCurrentMethod().Name, result.response + "\n" + result.message + "\n" + result.isSuccess);
        } // func : OnBillingConnected.

        protected override void OnRetriveProductsFinised(CEvent e) {
            BillingResult result = e.data as BillingResult;
            AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);

            ShowInventory(System.Reflection.MethodBase.GetCurrentMethod().Name); //test

            // isLoaded stays false when retrieval fails, so PurchaseManager.isLoaded reports the
            // store as unavailable.
            if (result.isSuccess) {
                //購入処理継続.
                UpdateStoreData();

                isLoaded = true;
            }

            LogTest(System.Reflection.MethodBase.GetCurrentMethod().Name, result.response + "\n" + result.message + "\n" + result.isSuccess);
        } // func : OnRetriveProductsFinised.

        protected override void UpdateStoreData() {
            ShowInventory(System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Each purchase still in the inventory is resumed through the executer's continuation
            // overload with its originalJson receipt. That overload looks up the stored purchaseID
            // and completes the server and consume steps. The result delegate ignores the outcome.
            foreach (GooglePurchaseTemplate wpt in AndroidInAppPurchaseManager.instance.inventory.purchases) {
                purchase_ = new PurchaseExecuter();

                PurchaseManager.PurchaseResultDelegate resultDel = (result) => {
                };

                PurchaseExecuter.PurchaseFinishDelegate finishDel = () => {
                    purchase_.Destroy();
                    purchase_ = null;
                };

                purchase_.Purchase(wpt.SKU, wpt.originalJson, resultDel, finishDel);
            } // foreach : wpt
        } // func : UpdateStoreData.

        /// <summary>
        /// Builds a text dump of the inventory, covering each purchase's SKU, signature, receipt,
        /// token and time, plus each product's price and currency, and hands it to LogTest under
        /// the caller's name.
        /// </summary>
        private void ShowInventory(string _code) {
            string str = "Inventory\n";
            str += "Purchases:" + AndroidInAppPurchaseManager.instance.inventory.purchases.Count + "\n";
            foreach (var item in AndroidInAppPurchaseManager.instance.inventory.purchases) {
                str += "SKU:" + item.SKU + "\n";
                str += "signature:" + item.signature + "\n";
                str += "originalJson:" + item.originalJson + "\n";
                str += "token:" + item.token + "\n";
                str += "time:" + item.time + "\n";
                str += "\n";
            }
            str += "Products:" + AndroidInAppPurchaseManager.instance.inventory.products.Count + "\n";
            foreach (var item in AndroidInAppPurchaseManager.instance.inventory.products) {
                str += item.price + "\n";
                str += item.priceCurrencyCode + "\n";
            }
            LogTest(System.Reflection.MethodBase.GetCurrentMethod().Name, _code + "\n" + str);
        } // func : ShowInventory.

        protected override void LogTest(string title, string text) {
            base.LogTest(title, text);
        } // func : LogTest.
    } // class : AndroidPurchaseService.
} // namespace : SolviVik.
