/*
 * Gives the game a single static entry point for purchases. Create builds one instance, which
 * holds an AndroidPurchaseService only when GameConfig.IS_NET_MODE_ENABLE is true. Each public
 * call forwards to that service when it exists. Otherwise it uses a fallback: a debug-platform
 * purchase through the server, "JPY" as the currency, null product data, and isLoaded false.
 * Destroy tears down the service but keeps the instance, so later calls take the fallback paths.
 */
using MiniJSON;

using System.Collections.Generic;

using UnityEngine;

using Sollanex;

namespace SolviVik {
    public class PurchaseManager {
        public delegate void PurchaseResultDelegate(PurchaseResult _result);

        /// <summary>
        /// The executer moves through these in order: NONE on construction, START when Purchase is
        /// called, ON_PURCHASE while the store and server purchase run, and ON_CONSUME after the
        /// server grants the items.
        /// </summary>
        public enum PurchaseState {
            STATE_NONE,
            STATE_START,
            STATE_ON_PURCHASE,
            STATE_ON_CONSUME,
        }

        private static PurchaseManager instance_ = null;

        private PurchaseServiceBase service_;
        public static PurchaseServiceBase.PurchasePlatformCode platform {
            get {
                if (service == null) {
                    // PLATFORM_NULL stands for no service, which is the case before Create, with
                    // net mode disabled, or after Destroy.
                    return PurchaseServiceBase.PurchasePlatformCode.PLATFORM_NULL;
                }

                return service.platform;
            }
        }

        // **************************************************
        // * 作成、破棄
        // **************************************************
        private PurchaseManager() {
            if (GameConfig.IS_NET_MODE_ENABLE) {
                service_ = new AndroidPurchaseService();
            }
        } // func : PurchaseManager.

        public static void Create() {
            // Calling Create again replaces the instance without destroying the previous service,
            // so the old service's plugin listeners stay attached.
            instance_ = new PurchaseManager();
        } // func : Create.

        public static void Destroy() {
            if (instance_ != null) {
                instance_.Destroy_();
            }
        } // func : Destroy.

        // **************************************************
        // * Property
        // **************************************************
        public static PurchaseServiceBase service {
            get {
                if (instance_ == null) {
                    return null;
                }
                return instance_.service_;
            }
        } // property : service.

        // **************************************************
        // * インターフェイス
        // **************************************************
        public static void ConfirmAge(string _limitParamID, NetworkManager.RequestCallback _callback) {
            if (service != null) {
                service.ConfirmAge(_limitParamID, _callback);
            } else {
                // With no service, the age check still reaches the server, using "JPY" as the
                // currency. The empty handler runs before the caller's callback.
                NetworkManager.RequestCallback dummyT = (BaseReceiver _receiver) => {
                    if (_receiver.isError) {
                    }
                };
                NetworkManager.Request_ConfirmAge(_limitParamID, "JPY", dummyT + _callback);
            }
        } // func : ConfirmAge.

        public static void Purchase(string sku, PurchaseResultDelegate _resultDelegate) {
            LogTest("purchase");

            if (service != null) {
                service.Purchase(sku, _resultDelegate);
            } else {
                // Without a service, the purchase goes straight to the server under
                // PLATFORM_DEBUG, with no store involved.
                PurchaseDummy(sku, _resultDelegate);
            }
        } // func : Purchase.

        public static void Consume(string sku) {
            LogTest("consume");

            if (service != null) {
                service.Consume(sku);
            }
        } // fnuc : Consume.

        public static void Cancel(string sku) {
            LogTest("cancel");

            if (service != null) {
                service.Cancel(sku);
            }
        } // func : Cancel.

        public static List<string> GetProductList() {
            if (service != null) {
                return service.GetProductList();
            }

            return null;
        } // func : GetProductList.

        public static string GetProductName(string sku) {
            LogTest("get name");

            if (service != null) {
                return service.GetProductName(sku);
            }

            return null;
        } // func : GetProductName.

        public static string GetProductPrice(string sku) {
            LogTest("get price");

            if (service != null) {
                return service.GetProductPrice(sku);
            }

            return null;
        } // func : GetProductPrice.

        public static string GetProductPriceCurrency() {
            LogTest("get currency");

            if (service != null) {
                return service.GetProductPriceCurrency();
            }

            // "JPY" matches the currency used by the service-less ConfirmAge path.
            return "JPY";
        } // func : GetProductPriceCurrency

        public static bool isLoaded {
            get {
                if (service == null) {
                    return false;
                }

                return service.isLoaded;
            }
        } // property : isLoaded.

        // **************************************************
        // * 内部
        // **************************************************
        private static void LogTest(string text) {
        }

        private void Destroy_() {
            if (service_ != null) {
                service_.Destroy();
                // The service is cleared but instance_ is kept, so the service property returns
                // null and every static call falls back afterwards.
                service_ = null;
            }
        } // func : Destroy_.

        /// <summary>
        /// Simulates a purchase against the server with no store. It first gets a purchaseID from
        /// PurchaseStart, then calls Purchase with a fake receipt. For sku "x" the receipt is
        /// {"productId":"x"}. A server error at either step returns silently and never calls
        /// _resultDelegate. No consume step follows.
        /// </summary>
        private static void PurchaseDummy(string _sku, PurchaseResultDelegate _resultDelegate) {
            NetworkManager.RequestCallback dummyT = (BaseReceiver _receiver) => {
                PurchaseStartReceiver startData = _receiver as PurchaseStartReceiver;
                if (startData.isError) {
                    //アイテムの個数が足りない時など.
                    return;
                }

                string purchaseID = startData.purchaseID;
                var purchaseData = new Dictionary<string, string>();
                purchaseData.Add("productId", _sku);
                string productJson = Json.Serialize(purchaseData);

                NetworkManager.RequestCallback ownerProtocol = (BaseReceiver _purchaseReceiver) => {
                    PurchaseReceiver purChaseData = _purchaseReceiver as PurchaseReceiver;
                    if (purChaseData.isError) {
                        //アイテムの個数が足りない時など.
                        return;
                    }

                    if (_resultDelegate != null) {
                        var purchaseResult = new PurchaseResult(purChaseData.purchasedProducts);
                        _resultDelegate(purchaseResult);
                    }
                };
                NetworkManager.Request_Purchase(purchaseID, PurchaseServiceBase.PurchasePlatformCode.PLATFORM_DEBUG, productJson, ownerProtocol);
            };
            NetworkManager.Request_PurchaseStart(PurchaseServiceBase.PurchasePlatformCode.PLATFORM_DEBUG, _sku, dummyT);
        }
    } // class : PurchaseManager.
} // namespace : SolviVik.
