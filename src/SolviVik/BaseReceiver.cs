/*
 * Base for the classes that turn a decoded server response into game state. A subclass is built
 * either from the response dictionary, in which case its Parse override runs inside the
 * constructor, or from an error ID. The caller then calls HandleError, which returns true when it
 * may carry on and false when it must stop, and shows a retry, through, maintenance or new-version
 * window. The protected helpers let Parse decode nested item, user, achievement and album JSON and
 * move received items into Work.bag and Work.stackItem. Window texts come from MsgManager, with
 * Japanese or English fallbacks chosen by the configured language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MiniJSON;
using Sollanex;
using UnityEngine;

namespace SolviVik{
	public abstract class BaseReceiver {
		private ErrorID.ID errorCode_;
		private Dictionary<string, object> origResponse_;
		/// <summary>
		/// Items decoded from the response's "current" key, exposed to subclasses as currentItems.
		/// </summary>
		private List<ItemDataConverter> receivedCurrentItems_;
		/// <summary>
		/// Add and collect lists keyed by the keys of the decoded addItemInfo and collectItemInfo
		/// objects, read through GetAddInfo and GetCollectInfo.
		/// </summary>
		private Dictionary<string, List<ItemDataConverter>> addItemInfo_;
		private Dictionary<string, List<ItemDataConverter>> collectItemInfo_;
		/// <summary>
		/// Player data that ParseItemInfo holds until SetUserData applies it.
		/// </summary>
		private PlayerDataConverter plConverter_;

	    private static readonly string OFFICIAL_URL = "http://news.example/news/#mainContents ";
	    private static readonly string OFFICIAL_URL_EN = "http://news.example/en/news/#mainContents";
	    private static readonly string PLAYSTORE_G_URL = "https://play.google.com/store/apps/details?id=com.example.game";

		public static readonly string HASH_KEY = "YOUR_HASH_KEY";

		protected abstract void Parse(Dictionary<string, object> _response);

		/// <summary>
		/// ERR_ID_NULL is the no-error value, so any other code counts as an error, including one a
		/// subclass sets inside Parse.
		/// </summary>
		public bool isError { get { return !(errorCode_ == ErrorID.ID.ERR_ID_NULL); } }
		public ErrorID.ID error { get { return errorCode_; } protected set { errorCode_ = value; } }
		public Dictionary<string, object> origResponse { get { return origResponse_; } }
		protected List<ItemDataConverter> currentItems { get { return receivedCurrentItems_; } }

		/// <summary>
		/// Builds a receiver with no error and nothing parsed.
		/// </summary>
		protected BaseReceiver()
        {
            if( NetworkManager.IsNetEnable() )
            {
            }

			receivedCurrentItems_ = null;
			addItemInfo_ = null;
			collectItemInfo_ = null;
			plConverter_ = null;
			errorCode_ = ErrorID.ID.ERR_ID_NULL;
        }

		/// <summary>
		/// Parse runs before origResponse is assigned, and the item and player fields are set back
		/// to null after it returns. A subclass must therefore use what ParseItemInfo stored
		/// (currentItems, GetAddInfo, GetCollectInfo, SetUserData) inside Parse itself. With a null
		/// response nothing is parsed and origResponse stays null.
		/// </summary>
		protected BaseReceiver(Dictionary<string, object> _response) {
			
			if (_response == null) {
				return;
			}
			// Reset before Parse so that an error a subclass raises inside Parse, as
			// ConsumeReceiver does, is kept.
			errorCode_ = ErrorID.ID.ERR_ID_NULL;

			// Virtual call from the constructor: the subclass override runs before the subclass
			// constructor body.
			Parse(_response);

			origResponse_ = _response;

			receivedCurrentItems_ = null;
			addItemInfo_ = null;
			collectItemInfo_ = null;
			plConverter_ = null;
		}

		/// <summary>
		/// Wraps a failure that happened before any response was parsed; HandleError later acts on
		/// this code.
		/// </summary>
		protected BaseReceiver(ErrorID.ID _error) {
			errorCode_ = _error;

			receivedCurrentItems_ = null;
			addItemInfo_ = null;
			collectItemInfo_ = null;
			plConverter_ = null;
		}

		/// <summary>
		/// Returns true when the caller can go on: either there is no error, or a throughable error
		/// has been cleared and shown. Retriable errors open a window whose button calls
		/// NetworkManager.Retry, and they return false. Maintenance, version change and every other
		/// code also return false; the other codes are passed to ErrorManager.SetError.
		/// </summary>
		public virtual bool HandleError() {
			if (!isError) {
				return true;
			}

			// Tested before the throughable check, so a code that is both is handled as retriable.
			if (ErrorManager.IsRetriable(error)) {
				OpenRetryWindow(ErrorManager.GetErrorCode(error));
				return false;
			}
			else if (ErrorManager.IsThroughable(error)) {
				NetworkManager.RemoveError();
				OpenThroughWindow();
				return true;
			}
			switch (error) {
			case ErrorID.ID.ERR_ID_SVR_ON_MAINTENANCE : OpenMaintenanceWindow(); break;
			case ErrorID.ID.ERR_ID_SVR_VER_CHANGED : OpenNewVersionWindow(); break;
			default: ErrorManager.SetError(error); break;
			}
			return false;
		}

		/// <summary>
		/// Shows a one-button window whose callback, OpenStore, opens the store page. Each text
		/// falls back to a built-in Japanese or English string when MsgManager has no entry.
		/// </summary>
		protected void OpenNewVersionWindow(){
            var title = MsgManager.GetText("MSG_ID_SYS_ERROR_NEW_VERSION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
            if( title == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    title = "新しいバージョン";
                }
                else
                {
                   title = "New version";
                }
            }
            var origMessage = MsgManager.GetText("MSG_ID_SYS_ERROR_NEW_VERSION", MsgType.ID.MSG_TYPE_SYSTEM);
            if( origMessage == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    origMessage = "新しいバージョンが公開されています\nストアから最新版をダウンロードしてください";
                }
                else
                {
                    origMessage = "There is a more recent version of the Store.\nPlease download and install the latest version.";
                }
            }
            var btnMessage = MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
			if (btnMessage == null) {
				btnMessage = "OK";
			}
            
            UIErrorWindow.Open(0, 0, UIMessageWindow.BTN_MODE.ONE, title, origMessage, btnMessage, string.Empty, 0, true, false,new EventBase.EventCB(OpenStore), false);

        }

    	void OpenStore(EventBase _e){
			Application.OpenURL(PLAYSTORE_G_URL);
        }

		/// <summary>
		/// Same pattern as OpenNewVersionWindow, but the button opens the news page that OpenPage
		/// chooses by language.
		/// </summary>
		protected void OpenMaintenanceWindow(){
            var title = MsgManager.GetText("MSG_ID_SYS_ERROR_MAINTENANCE_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
            if( title == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    title = "メンテナンス";
                }
                else
                {
                   title = "Maintenance";
                }
            }
            var origMessage = MsgManager.GetText("MSG_ID_SYS_ERROR_MAINTENANCE", MsgType.ID.MSG_TYPE_SYSTEM);
            if( origMessage == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    origMessage = "サーバメンテナンス中です\nご迷惑をおかけして申し訳ありませんが、しばらくお待ちください";
                }
                else
                {
                    origMessage = "The server is currently undergoing maintenance.\nWe apologize for the inconvenience. Please try again later. ";
                }
            }
            var btnMessage = MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
			if (btnMessage == null) {
				btnMessage = "OK";
			}
            UIErrorWindow.Open(0, 0, UIMessageWindow.BTN_MODE.ONE, title, origMessage, btnMessage, string.Empty, 0, true, false,new EventBase.EventCB(OpenPage), false);
        }

        /// <summary>
        /// A Japanese language setting gets the Japanese page; any other setting gets the English
        /// one.
        /// </summary>
        void OpenPage(EventBase _e){
            if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
            {
                Application.OpenURL(OFFICIAL_URL);
            }else{
                Application.OpenURL(OFFICIAL_URL_EN);
            }
        }

		/// <summary>
		/// Shows the given text under a connection title. The button calls RetryIndicate, which
		/// asks NetworkManager to retry.
		/// </summary>
		protected void OpenRetryWindow(string _text) {
            var title = MsgManager.GetText("MSG_ID_SYS_ERROR_CONNECTION_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
            if( title == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    title = "通信エラー";
                }
                else
                {
                   title = "Connection Lost";
                }
            }

            var btnMessage = MsgManager.GetText("MSG_ID_SYS_ERROR_RETRY_BTN", MsgType.ID.MSG_TYPE_SYSTEM);
            if( btnMessage == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    btnMessage = "リトライ";
                }
                else
                {
                    btnMessage = "Retry";
                }
            }
			UIErrorWindow.Open(UIMessageWindow.BTN_MODE.ONE, title, _text, btnMessage, string.Empty, true, false, RetryIndicate);
		}

		/// <summary>
		/// Takes a template containing the $$_NUM_$$ marker, passes it with the code to
		/// MsgManager.ReplaceNum, and shows the result through the text overload.
		/// </summary>
		protected void OpenRetryWindow(int _errorCode){
            var origMessage = MsgManager.GetText("MSG_ID_SYS_ERROR_RETRY", MsgType.ID.MSG_TYPE_SYSTEM);
            if( origMessage == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
					origMessage = "通信エラーが発生しました\n通信環境の良い場所でリトライしてください\nエラーコード：$$_NUM_$$";
                }
                else
                {
                    origMessage = "An error has occurred.\nErrorCode:$$_NUM_$$";
                }
            }
			origMessage = MsgManager.ReplaceNum(origMessage, new int[] { _errorCode });
			OpenRetryWindow(origMessage);
        }

        private void RetryIndicate(EventBase _e) {
            NetworkManager.Retry();
        }

		/// <summary>
		/// Unlike the error-code overload, this one has no fallback, so the window shows whatever
		/// MsgManager returns for the ID.
		/// </summary>
		protected void OpenThroughWindowByMsgID(string _msgID) {
			var msg = MsgManager.GetText(_msgID, MsgType.ID.MSG_TYPE_SYSTEM);
			OpenThroughWindow(msg);
		}

		/// <summary>
		/// Uses the same fallback and ReplaceNum steps as the retry text, but shows the result in
		/// the one-button through window.
		/// </summary>
		private void OpenThroughWindow(string _msgID, int _errorCode) {
			var msg = MsgManager.GetText(_msgID, MsgType.ID.MSG_TYPE_SYSTEM);
            if( msg == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    msg = "エラーが発生しました\nエラーコード：$$_NUM_$$";
                }
                else
                {
                    msg = "An error has occurred.\nErrorCode:$$_NUM_$$";
                }
            }
			msg = MsgManager.ReplaceNum(msg, new int[] { _errorCode });
			OpenThroughWindow(msg);
		}

		/// <summary>
		/// Shows the generic through message with the numeric code that ErrorManager maps the
		/// current error to.
		/// </summary>
		protected void OpenThroughWindow() {
			OpenThroughWindow("MSG_ID_SYS_ERROR_THROUGH", ErrorManager.GetErrorCode(error));
		}

		/// <summary>
		/// The window has no button callback, so pressing OK only closes it. Callers clear the
		/// error with NetworkManager.RemoveError themselves.
		/// </summary>
		protected void OpenThroughWindow(string _msg) {
            var title = MsgManager.GetText("MSG_ID_SYS_ERROR_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
            if( title == null )
            {
                if( Work.config.IsLangType(LangType.ID.MSG_LANG_TYPE_JPN) )
                {
                    title = "エラー";
                }
                else
                {
                   title = "Error";
                }
            }

            var btnMessage = MsgManager.GetText("MSG_ID_SYS_BUTTON_OK", MsgType.ID.MSG_TYPE_SYSTEM);
			if (btnMessage == null) {
				btnMessage = "OK";
			}
            UIErrorWindow.Open(UIMessageWindow.BTN_MODE.ONE, title, _msg, btnMessage, string.Empty, true, false, null);
		}

		private void OpenFatalWindow() {
		}
        
        /// <summary>
        /// Calls to this method are dropped from builds that define neither RELEASE_ROM nor
        /// DEBUG_ROM. When kept, it serialises every phantom and item in Work.bag through GetJson.
        /// </summary>
        [Conditional("RELEASE_ROM"), Conditional("DEBUG_ROM")]
		protected void DebugBagLog(string _title){
            string bagLog = string.Empty;
            List<PhantomDataConverter> phantomList = Work.bag.ToRecvPhantomParamList();
            List<ItemDataConverter> itemList = Work.bag.ToRecvItemParamList();
            foreach (PhantomDataConverter param in phantomList) {
                bagLog += param.GetJson() + "\n";
            }
            foreach (ItemDataConverter param in itemList) {
                bagLog += param.GetJson() + "\n";
            }
		}

        /// <summary>
        /// Every key is optional, and each value is itself a JSON string nested in the response, so
        /// it is deserialised again here. Achievement and album data are applied to Work at once,
        /// while player data is only stored until SetUserData. A value that is not a string makes
        /// the (string) casts throw InvalidCastException.
        /// </summary>
        protected void ParseItemInfo(Dictionary<string, object> _sourceDic){
            if (_sourceDic.ContainsKey("addItemInfo")) {
                var addInfoJsonDecoded = MiniJSON.Json.Deserialize((string)_sourceDic["addItemInfo"]) as Dictionary<string, object>;
                addItemInfo_ = DecodeItemInfo(addInfoJsonDecoded);
            }
            if (_sourceDic.ContainsKey("collectItemInfo")) {
                var collectInfoJsonDecoded = MiniJSON.Json.Deserialize((string)_sourceDic["collectItemInfo"]) as Dictionary<string, object>;
                collectItemInfo_ = DecodeItemInfo(collectInfoJsonDecoded);
            }
            if (_sourceDic.ContainsKey("current")) {
                var currentItemStr = (string)ImpOperator.Cast(_sourceDic["current"]);
                receivedCurrentItems_ = DecodeItemList(currentItemStr);
            }
            if (_sourceDic.ContainsKey("user")) {
                var userData = MiniJSON.Json.Deserialize((string)_sourceDic["user"]) as Dictionary<string, object>;
                plConverter_ = new PlayerDataConverter(userData);
            }
            if (_sourceDic.ContainsKey("achievements")) {
                var achievements = (string)_sourceDic["achievements"];
                AchievementsInfoConverter achievementConverter = new AchievementsInfoConverter(achievements);
                achievementConverter.SetWork();
            }
            if (_sourceDic.ContainsKey("album")) {
                var album = (string)_sourceDic["album"];
                AlbumDataConverter albumConverter = new AlbumDataConverter(album);
                albumConverter.SetWork();
            }
        }

		/// <summary>
		/// Applies the stored player data, then destroys and drops the converter, so a second call
		/// does nothing.
		/// </summary>
		protected void SetUserData() {
			if (plConverter_ != null) {
				plConverter_.SetWork();
				plConverter_.Destroy();
				plConverter_ = null;
			}
		}

		/// <summary>
		/// Returns null when no addItemInfo was parsed or the key is absent, so callers must check
		/// for null.
		/// </summary>
		protected List<ItemDataConverter> GetAddInfo(string _key) {
			if (addItemInfo_ == null) {
				return null;
			}
			if (addItemInfo_.ContainsKey(_key)) {
				return addItemInfo_[_key];
			}
			return null;
		}

		/// <summary>
		/// Same lookup as GetAddInfo, over the collectItemInfo lists.
		/// </summary>
		protected List<ItemDataConverter> GetCollectInfo(string _key) {
			if (collectItemInfo_ == null) {
				return null;
			}
			if (collectItemInfo_.ContainsKey(_key)) {
				return collectItemInfo_[_key];
			}
			return null;
		}

		/// <summary>
		/// Removes each listed item from Work.bag by innerID. Entries with an innerID of 0 or less
		/// are skipped, such as items decoded without an innerID, which Decode sets to -1.
		/// </summary>
		protected void CollectItem(List<ItemDataConverter> _collectList) {
			foreach (var collectItem in _collectList) {
				int innerID = collectItem.innerID;
				if (innerID <= 0) {
					continue;
				}

				Work.bag.Remove(innerID);
			}
		}

		/// <summary>
		/// Each value of the decoded object must be a JSON array string, and its key maps to the
		/// list decoded from it.
		/// </summary>
		private Dictionary<string, List<ItemDataConverter>> DecodeItemInfo(Dictionary<string, object> _sourceDic) {
			var returnDic = new Dictionary<string, List<ItemDataConverter>>();

			foreach (var item in _sourceDic) {
				var itemList = DecodeItemList((string)item.Value);
				returnDic.Add(item.Key, itemList);
			}

			return returnDic;
		}

		/// <summary>
		/// Expects a JSON array whose elements are JSON object strings rather than nested objects.
		/// Each element goes through CreateItemParam, so the list keeps input order and holds a
		/// PhantomDataConverter for each card entry.
		/// </summary>
		protected static List<ItemDataConverter> DecodeItemList(string _itemListJSON) {
			var list = MiniJSON.Json.Deserialize(_itemListJSON) as List<object>;
			List<ItemDataConverter> returnList = new List<ItemDataConverter>();
			foreach (string json in list) {
				var param = ItemDataConverter.CreateItemParam(json);
				returnList.Add(param);
			}
			return returnList;
		}

		/// <summary>
		/// Sorting uses the exact runtime type, so a phantom never lands in the item lists, and an
		/// object of any other subclass goes into none of the three lists.
		/// </summary>
		protected static void SortItemList(List<ItemDataConverter> _source, out List<ItemDataConverter> _items, out List<PhantomDataConverter> _phantoms, out List<ItemDataConverter> _stackItems) {
			var itemList = new List<ItemDataConverter>();
			var stackItemList = new List<ItemDataConverter>();
			var phantomList = new List<PhantomDataConverter>();
			foreach (var item in _source) {
				var type = item.GetType();
				if (type.Equals(typeof(PhantomDataConverter))) {
					phantomList.Add(item as PhantomDataConverter);
				}
				else if (type.Equals(typeof(ItemDataConverter))) {
					// Items counted in StackItemWork (cores, points, tickets, stamina recovery,
					// fragments) go to the stack list instead of the bag.
					if (null != Work.stackItem.GetStackItem(item.itemID)) {
						stackItemList.Add(item);
					}
					else {
						itemList.Add(item);
					}
				}
			}
			_items = itemList;
			_phantoms = phantomList;
			_stackItems = stackItemList;
		}

		/// <summary>
		/// Null or empty input changes nothing. Otherwise bag items and phantoms go to Work.bag.
		/// </summary>
		protected static void SetReceivedValue(List<ItemDataConverter> _list) {
			if (_list == null || _list.Count <= 0) {
				return;
			}
			List<ItemDataConverter> items;
			List<PhantomDataConverter> phantoms;
			List<ItemDataConverter> stackItems;
			SortItemList(_list, out items, out phantoms, out stackItems);
			//	Bag登録
			Work.bag.FromRecvItemList(items);
			Work.bag.FromRecvPhantomList(phantoms);
			// Each stack item's count is passed to Work.stackItem.SetNum with the num received for
			// it.
			foreach (var stack in stackItems) {
				Work.stackItem.SetNum(stack.itemID, stack.num);
			}
		}
	}
}
