/*
 * Carries one in-app purchase through the server and the Android billing plugin. A new purchase
 * asks the server for a purchaseID in PreparePurchase. It records a {productID, purchaseID} pair
 * in a save file and starts the plugin purchase. The plugin's purchased event sends the receipt to
 * the server, and PurchaseResult reports the items, removes the pair and consumes the SKU. The
 * consumed event notifies the server and then calls the finish delegate. The continuation overload
 * recovers a pending purchaseID from that file for receipts found in the inventory at startup.
 * Listeners on the plugin singleton are added in the constructor and must be removed with Destroy.
 */
using System.Collections.Generic;

using MiniJSON;

using UnionAssets.FLE;

using Sollanex;

namespace SolviVik {
    internal class PurchaseExecuter {
        public delegate void PurchaseFinishDelegate();

        // 購入経路.
        public static PurchaseServiceBase.PurchasePlatformCode platform { get; private set; }

        static PurchaseExecuter() {
            // The property's setter is private and is set only here, so every request from this
            // class carries PLATFORM_ANDROID.
            platform = PurchaseServiceBase.PurchasePlatformCode.PLATFORM_ANDROID;
        }

        public PurchaseExecuter() {
            // The handlers are attached to the shared plugin singleton, not to a single purchase,
            // so Destroy must run for each executer to detach them.
            AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
            AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);

            state = PurchaseManager.PurchaseState.STATE_NONE;
        }

        public void Destroy() {
            AndroidInAppPurchaseManager.instance.removeEventListener("on_product_purchased", OnProductPurchased);
            AndroidInAppPurchaseManager.instance.removeEventListener("on_product_consumed", OnProductConsumed);

            // Only the delegates are cleared. productID_ and purchaseID_ keep their values, which
            // OnProductPurchased still reads after Error has triggered finish and Destroy.
            resultDelegate_ = null;
            finishDelegate_ = null;
        }

        // 購入(を試みる).
        public void Purchase(string sku, PurchaseManager.PurchaseResultDelegate _resultDelegate, PurchaseFinishDelegate _finish) {
            state = PurchaseManager.PurchaseState.STATE_START;

            resultDelegate_ = _resultDelegate;
            finishDelegate_ = _finish;
            productID_ = sku;

            // PreparePurchase continues the flow once the server answers with a purchaseID or an
            // error.
            NetworkManager.Request_PurchaseStart(platform, sku, PreparePurchase);
        } // func : Purchase.

        // 購入処理継続.
        public void Purchase(string _productID, string _originalJson, PurchaseManager.PurchaseResultDelegate _resultDelegate, PurchaseFinishDelegate _finish) {
            state = PurchaseManager.PurchaseState.STATE_START;

            //ローカルファイルから、productIDに対するpurchaseIDの取り出し.
            string loadData = FileManager.ReadSaveText(ONPROCCESSING_PATH);

            //データがない場合、処理中のデータが存在しないため、終了.
            if (loadData == null) {
                // With no save file there is nothing to resume. Only finish runs, and the result
                // delegate is never called.
                if (_finish != null)
                    _finish();
                return;
            }

            var processing = Json.Deserialize(loadData) as List<object>;
            // The file is a JSON array of strings, and each string is itself a JSON object, so
            // every entry is deserialized twice. The first entry whose productID matches supplies
            // purchaseID_.
            foreach (var logItem in processing) {
                var log = Json.Deserialize(logItem as string) as Dictionary<string, object>;
                if ((string)log["productID"] == _productID) {
                    purchaseID_ = (string)log["purchaseID"];
                    productID_ = _productID;
                    break;
                }
            }

            //リクエスト.
            resultDelegate_ = _resultDelegate;
            finishDelegate_ = _finish;
            Purchase(_originalJson);
        }

        private void Purchase(string _originalJson) {
            // This step is shared by the new-purchase path from OnProductPurchased and the
            // continuation path. Both send the store's originalJson receipt with the saved
            // purchaseID.
            state = PurchaseManager.PurchaseState.STATE_ON_PURCHASE;

            NetworkManager.Request_Purchase(purchaseID_, platform, _originalJson, PurchaseResult);
        } // func : Purchase.

        private void PreparePurchase(BaseReceiver _receiver) {
            var receiver = _receiver as PurchaseStartReceiver;
            // A server error (e.g. PURCHASE_OVER) goes to the caller and finishes the executer.
            if (receiver.isError) {
                Error(receiver.error);
                return;
            }

            state = PurchaseManager.PurchaseState.STATE_ON_PURCHASE;

            // purchaseID_ must be stored before the file entry and the plugin call, because both
            // use it.
            purchaseID_ = receiver.purchaseID;

            //処理中リストへ追加. JSONはArrayも表現出来るので、これを使う.
            string loadData = FileManager.ReadSaveText(ONPROCCESSING_PATH);
            List<object> current = null;
            if (loadData != null) {
                current = Json.Deserialize(loadData) as List<object>;
            } else {
                current = new List<object>();
            }

            //書き出し.
            var info = new Dictionary<string, object>();
            info.Add("productID", productID_);
            info.Add("purchaseID", purchaseID_);
            string infoText = Json.Serialize(info);

            // The entry is stored as an encoded string inside the array. For example, a file
            // holding one entry for product a with purchaseID p1 gains a second string for the new
            // pair, and both remain until PurchaseResult or a cancel removes them.
            current.Add(infoText);
            string data = Json.Serialize(current);

            FileManager.OutputSaveDataText(ONPROCCESSING_PATH, data);

            // The server-issued purchaseID is passed to the plugin together with the SKU, so the
            // store purchase can be tied back to the server's record.
            AndroidInAppPurchaseManager.instance.purchase(productID_, purchaseID_);
        } // func : PreparePurchase.

        // 消費(を試みる)
        public void Consume(string sku) {
            AndroidInAppPurchaseManager.instance.consume(sku);
        } // func : Consume.

        // プロダクト購入結果.
        protected void OnProductPurchased(CEvent e) {
            BillingResult result = e.data as BillingResult;
            if (result.isSuccess) {
                // The receipt from the store moves the flow to the server purchase request.
                Purchase(result.purchase.originalJson);
            } else {
                // On a user cancel, the server is told and the caller gets
                // ERR_ID_SVR_PURCHASE_CANCELED. Then every saved entry for this productID is
                // dropped, whatever its purchaseID.
                if (result.response == RESPONSE_USER_CANCELED) {
                    //キャンセル時のみ通知.
                    NetworkManager.Request_PurchaseCancel(purchaseID_, null);
                    Error(ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED);

                    //コールバック登録済み物を除く.
                    string loadData = FileManager.ReadSaveText(ONPROCCESSING_PATH);

                    if (loadData == null)
                        return;

                    var current = Json.Deserialize(loadData) as List<object>;
                    var newlist = new List<object>();

                    foreach (var logItem in current) {
                        var log = Json.Deserialize(logItem as string) as Dictionary<string, object>;
                        if ((string)log["productID"] == productID_) {
                            continue;
                        }
                        newlist.Add(logItem);
                    }

                    // An empty list deletes the file instead of writing "[]". The continuation
                    // overload then finds no data and finishes at once.
                    if (newlist.Count <= 0) {
                        FileManager.DeleteSaveFile(ONPROCCESSING_PATH);
                    } else {
                        //書き出し.
                        string data = Json.Serialize(newlist);
                        FileManager.OutputSaveDataText(ONPROCCESSING_PATH, data);
                    }
                } else {
                    //処理Unknownはサーバ側に通知してやる。
                    NetworkManager.Request_PurchaseCancel(purchaseID_, null);
                    // Other failures report the same cancel error to the server and the caller,
                    // but keep the saved entry, so a later startup can still resume it.
                    Error(ErrorID.ID.ERR_ID_SVR_PURCHASE_CANCELED);
                }
            }
        } // func : OnProductPurchased.

        private void PurchaseResult(BaseReceiver _receiver) {
            var receiver = _receiver as PurchaseReceiver;
            if (receiver.isError) {
                return;
            }

            if (resultDelegate_ != null) {
                // The caller is told about the granted items before the local record is cleared
                // and before the consume step starts.
                var result = new PurchaseResult(receiver.purchasedProducts);
                resultDelegate_(result);
            }

            //コールバック登録済み物を除く.
            string loadData = FileManager.ReadSaveText(ONPROCCESSING_PATH);

            if (loadData != null) {
                var current = Json.Deserialize(loadData) as List<object>;
                var newlist = new List<object>();

                foreach (var logItem in current) {
                    var log = Json.Deserialize(logItem as string) as Dictionary<string, object>;
                    // Unlike the cancel path, this removes only the entry that matches both
                    // productID_ and purchaseID_. Other pending purchases of the same product are
                    // kept.
                    if ((string)log["productID"] == productID_ && (string)log["purchaseID"] == purchaseID_) {
                        continue;
                    }
                    newlist.Add(logItem);
                }

                if (newlist.Count <= 0) {
                    FileManager.DeleteSaveFile(ONPROCCESSING_PATH);
                } else {
                    //書き出し.
                    string data = Json.Serialize(newlist);
                    FileManager.OutputSaveDataText(ONPROCCESSING_PATH, data);
                }
            }

            state = PurchaseManager.PurchaseState.STATE_ON_CONSUME;

            // Consuming the SKU lets it be bought again. The plugin's consumed event continues in
            // OnProductConsumed.
            Consume(productID_);
        } // func : PurchaseResult.

        // プロダクト消費結果.
        protected void OnProductConsumed(CEvent e) {
            BillingResult result = e.data as BillingResult;
            // The server consume request is sent only after a successful consume. If consume
            // fails, finish is never reached.
            if (result.isSuccess) {
                NetworkManager.Request_Consume(purchaseID_, platform, result.purchase.originalJson, ConsumeResult);
            }
        } // func : OnProductConsumed.

        private void ConsumeResult(BaseReceiver _receiver) {
            // Finishes whatever the server answered, so the finish delegate releases the executer
            // in both cases.
            FinishExecute();
        } // func : ConsumeResult.

        private void ResponseResult(List<ItemDataConverter> _items) {
            if (resultDelegate_ != null) {
                var result = new PurchaseResult(_items);
                resultDelegate_(result);
            }
        } // func : ResponseResult.

        private void FinishExecute() {
            if (finishDelegate_ != null) {
                finishDelegate_();
            }
        } // func : FinishExecute.

        private void Error(ErrorID.ID _error) {
            // A failure is delivered as a PurchaseResult that carries the error code. The executer
            // is then finished, so the caller's single-purchase slot is freed.
            if (resultDelegate_ != null) {
                var result = new PurchaseResult(_error);
                resultDelegate_(result);
            }

            FinishExecute();
        } // func : Error.

        // 現在のステート
        public PurchaseManager.PurchaseState state { get; protected set; }

        // ユーザーキャンセル時の応答コード
        private const int RESPONSE_USER_CANCELED = -1005;

        // 処理中の商品が格納されているファイルのパス
        private static readonly string ONPROCCESSING_PATH = "user/purchase/onproccessing.txt"; //手動削除は避けること.

        /// <summary>
        /// Set by each Purchase overload and cleared by Destroy.
        /// </summary>
        private PurchaseFinishDelegate finishDelegate_;
        private PurchaseManager.PurchaseResultDelegate resultDelegate_;

        /// <summary>
        /// Server-issued purchase ID, set by PreparePurchase or recovered from the save file, and
        /// sent in the purchase, cancel and consume requests.
        /// </summary>
        private string purchaseID_;
        private string productID_;
    } // class : PurchaseExecuter.
} // namespace : SolviVik.
