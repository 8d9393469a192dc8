/*
 * Defines the contract that PurchaseManager calls on a platform store service, and the state that
 * the service exposes: its platform code and whether its products have loaded. Subclasses must
 * implement the abstract purchase, consume, cancel and product-query methods. The virtual event
 * and setup hooks default to doing nothing, so a subclass overrides only the ones it uses. For
 * example, AndroidPurchaseService overrides SetupProduct, UpdateStoreData, the billing-connected
 * and products-retrieved handlers, and LogTest.
 */
using System.Collections.Generic;

using MiniJSON;

using UnityEngine;

using UnionAssets.FLE;

using ErrorID = Sollanex.ErrorID;

namespace SolviVik {
    public abstract class PurchaseServiceBase {
        /// <summary>
        /// These codes are passed to the server with purchase requests. PLATFORM_NULL only marks
        /// the absence of a service, and PLATFORM_DEBUG is used by the service-less purchase
        /// fallback.
        /// </summary>
        public enum PurchasePlatformCode {
            PLATFORM_NULL = -1,
            PLATFORM_ANDROID = 1,
            PLATFORM_IOS = 2,
            PLATFORM_DEBUG = 999,
        } // enum : PurchasePlatform.

        public PurchaseServiceBase() {
            // A service starts as not loaded, and only a subclass can set isLoaded to true once
            // its product data is ready.
            isLoaded = false;
        } // func : PurchaseServiceBase.

        // **************************************************
        // * インターフェイス
        // **************************************************
        public abstract void Destroy();
        public abstract void ConfirmAge(string _limitID, NetworkManager.RequestCallback _callback);
        /// <summary>
        /// Implementations report through _resultDelegate. The Android one returns without calling
        /// it while another purchase is running.
        /// </summary>
        public abstract void Purchase(string sku, PurchaseManager.PurchaseResultDelegate _resultDelegate);
        public abstract void Consume(string sku);
        public abstract void Cancel(string sku);
        public abstract List<string> GetProductList();
        public abstract void SetupProductList(System.Collections.IList ids);
        public abstract string GetProductName(string sku);
        public abstract string GetProductPrice(string sku);
        public abstract string GetProductPriceCurrency();
        // **************************************************
        // * Property
        // **************************************************
        public PurchasePlatformCode platform {
            get;
            protected set;
        }

        /// <summary>
        /// PurchaseManager.isLoaded reads this to tell callers whether the product list and prices
        /// can be queried.
        /// </summary>
        public bool isLoaded {
            get;
            protected set;
        } // property : isLoaded.

        /// <summary>
        /// By default, single product IDs are ignored. Only services that override this register
        /// them with their store.
        /// </summary>
        public virtual void SetupProduct(string id) {
            //NOTHING.
        } // func : SetupProduct.

        /// <summary>
        /// Called by the subclass's products-retrieved handler to resume purchases left pending in
        /// the store. The default does nothing.
        /// </summary>
        protected virtual void UpdateStoreData() {
            //NOTHING.
        } // func : UpdateStoreData.

        protected virtual void OnProcessingPurchasedProduct(object obj) {
            //NOTHING.
        }

        protected virtual void OnProcessingConsumeProduct(object obj) {
            //NOTHING.
        }

        // **************************************************
        // * Event
        // **************************************************
        protected virtual void OnProductPurchased(CEvent e) {
            //NOTHING.
        }

        protected virtual void OnProductConsumed(CEvent e) {
            //NOTHING.
        }

        protected virtual void OnPurchaseFailed(CEvent e) {
            //NOTHING.
        }

        protected virtual void OnBillingConnected(CEvent e) {
            //NOTHING.
        }

        protected virtual void OnRetriveProductsFinised(CEvent e) {
            //NOTHING.
        }


        protected virtual void LogTest(string title, string text) {
        } // func : LogTest.
    } // class : PurchaseServiceBase.
} //namespace : SolviVik.
