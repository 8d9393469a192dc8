/*
 * Debug screen that shows an editable text area and a grid of buttons, each running a static test
 * against NetworkManager, PurchaseManager, FileManager or local data. Every test and callback
 * reports by appending to the shared static textFieldText_. The static constructor lays out the
 * buttons from UNITS, and OnGUI draws them and invokes each unit's delegate on click. Start adds
 * GameMain. Update waits for GameRootManager.isRun and a login outcome, then LoginComplete logs
 * account data and requests the full data set. Response callbacks take a BaseReceiver and cast it
 * with as to the matching receiver type before reading it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Sollanex;
using SolviVik;

namespace pj030test {
	public class NetworkTest : MonoBehaviour {
		/// <summary>
		/// Static, so every test and callback, including ones that return after this component is
		/// gone, writes to the same log shown in OnGUI.
		/// </summary>
		public static string textFieldText_ = "awake\n";
		private bool isLoginComplete_;
		private static List<TestButton> TEST_BUTTONS;

		/// <summary>
		/// Static field initializers run before the static constructor body, so UNITS is already
		/// filled when the button layout is built.
		/// </summary>
		private static readonly TestUnit[] UNITS = new TestUnit[] {
			new TestUnit("Log", TestLog),
			new TestUnit("Facebook", TestFBOauth),
			new TestUnit("Config", TestConfig),
			new TestUnit("Get Activity", TestGetActivity),
			new TestUnit("Notice Ahead", TestNoticeAhead),
			new TestUnit("File", TestFile),
			new TestUnit("Quest", TestQuest),
			new TestUnit("Clear", TextClear)
		};

		static NetworkTest() {
			int width = 100;
			int height = 50;
			int margin = 20;
			int posY = margin + 220;
			TEST_BUTTONS = new List<TestButton>();
			// Six buttons per row; with eight units row 0 holds six at x 20, 140, 260, 380, 500,
			// 620 and y 240, and row 1 holds two at y 310.
			for( int row = 0; row * 6 < UNITS.Length; row++ ) {
				int posX = margin;
				for( int col = 0; col + row * 6 < UNITS.Length && col < 6; col++ ) {
					TestButton button = new TestButton(new Rect(posX, posY, width, height), UNITS[row * 6 + col]);
					TEST_BUTTONS.Add(button);
					posX += width + margin;
				}
				posY += height + margin;
			}
		}

		void Start() {
			gameObject.AddComponent<GameMain>();
			isLoginComplete_ = false;
			textFieldText_ = textFieldText_ + "\nCOUNTRY:" + Application.systemLanguage.ToString() + "\n";
		}

		void OnGUI() {
			// TextArea returns the edited text, so typing in the box changes the log that the
			// tests append to and that TestName sends.
			textFieldText_ = GUI.TextArea(new Rect(10f, 20f, 700f, 200f), textFieldText_);
			for( int i = 0; i < TEST_BUTTONS.Count; i++ ) {
				// The delegate runs immediately inside the GUI pass on the click event.
				if( GUI.Button(TEST_BUTTONS[i].rect, TEST_BUTTONS[i].test.text) ) {
					TEST_BUTTONS[i].test.del();
				}
			}
		}

		public static void TestFBOauth() {
			FacebookAcountInfoConverter info = new FacebookAcountInfoConverter() {
				accessToken = "accessTokenDummy",
				businessToken = "businessTokenDummy",
				fbID = "FBIDDummy"
			};
			NetworkManager.Request_FacebookAuth(info, null);
		}

		public static void TestConfig() {
			ConfigDataConverter config = new ConfigDataConverter() {
				lang = LangType.ID.MSG_LANG_TYPE_JPN
			};
			NetworkManager.Request_UpdateConfig(config);
		}

		public static void TestNoticeAhead() {
			List<string> users = new List<string>();
			users.Add("100000001");
			users.Add("100000002");
			users.Add("100000003");
			NetworkManager.Request_NoticeAhead("STAGE_M006", users);
		}

		public static void TestGetActivity() {
			NetworkManager.Request_FriendActivity(ReceiveActivity);
		}

		/// <summary>
		/// Errors go to ErrorManager and stop here; every activity is listed, and any not yet liked
		/// gets a like request with no callback.
		/// </summary>
		public static void ReceiveActivity(BaseReceiver _receiver) {
			FriendActivityReceiver receiver = _receiver as FriendActivityReceiver;
			if( receiver.isError ) {
				ErrorManager.SetError(receiver.error);
				textFieldText_ += "\nfailed get activities\n";
				return;
			}
			if( receiver.activities.Count <= 0 ) {
				textFieldText_ += "\nNo activity\n";
				return;
			}
			foreach( FriendActivityConverter activity in receiver.activities ) {
				textFieldText_ = textFieldText_ + "\nget activity:" + activity.userID + " " + activity.dataID + " " + activity.id + "\n";
				if( !activity.isLiked ) {
					NetworkManager.Request_LikeActivity(activity.userID, activity.id, null);
				}
			}
		}

		/// <summary>
		/// Round trip through test.dat: writes "Test" as UTF-8, reads it back and logs True when
		/// the decoded text matches.
		/// </summary>
		static void TestFile() {
			string text = "Test";
			byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
			FileManager.OutputBinary("test.dat", data);
			byte[] readData = FileManager.ReadBinary("test.dat");
			string readText = System.Text.Encoding.UTF8.GetString(readData);
			textFieldText_ = textFieldText_ + "\nWrite Read:" + readText.Equals(text);
		}

		static void TestGetAchievementReward() {
			NetworkManager.Request_GetAchievementReward("ACV_ROOT_PHANTOM_LEVEL_UP", "TROPHY_103_01", null);
		}

		static void TestLog() {
			OpeningDemoDetail detail = new OpeningDemoDetail();
			detail.demoStep = "TEST_1";
			NetworkManager.Request_Log(LogActionCode.ID.OPENING_DEMO, detail);
		}

		static void TestFriendRemove() {
			NetworkManager.Request_RemoveFriend("100000004", null);
		}

		static void TestHelperList() {
			NetworkManager.Request_HelperList(QuestHelperListResult);
		}

		/// <summary>
		/// lastLogin and lastQuestHelp are passed to DateTime(long), which reads them as ticks; the
		/// help time is printed only when positive.
		/// </summary>
		static void QuestHelperListResult(BaseReceiver _receiver) {
			QuestHelperReceiver receiver = _receiver as QuestHelperReceiver;
			if( receiver.isError ) {
				textFieldText_ += "Failed Get Friend\n";
				return;
			}
			foreach( FriendDataConverter friend in receiver.guests ) {
				textFieldText_ += "===============================\n";
				textFieldText_ = textFieldText_ + "id : " + friend.id + "  name : " + friend.name + "\n";
				textFieldText_ = textFieldText_ + "login : " + new DateTime(friend.lastLogin).ToString() + "\n";
				if( friend.lastQuestHelp > 0L ) {
					textFieldText_ = textFieldText_ + "help : " + new DateTime(friend.lastQuestHelp).ToString() + "\n";
				}
				textFieldText_ = textFieldText_ + "leader : " + friend.leader.GetJson() + "\n";
				textFieldText_ += "===============================\n";
			}
		}

		static void TestFriendList() {
			NetworkManager.Request_FriendList(FriendListResult);
		}

		static void FriendListResult(BaseReceiver _receiver) {
			FriendListReceiver receiver = _receiver as FriendListReceiver;
			if( receiver.isError ) {
				textFieldText_ += "Failed Get Friend\n";
				return;
			}
			foreach( FriendDataConverter friend in receiver.friends ) {
				textFieldText_ += "===============================\n";
				textFieldText_ = textFieldText_ + "id : " + friend.id + "  name : " + friend.name + "\n";
				textFieldText_ = textFieldText_ + "login : " + new DateTime(friend.lastLogin).ToString() + "\n";
				if( friend.lastQuestHelp > 0L ) {
					textFieldText_ = textFieldText_ + "help : " + new DateTime(friend.lastQuestHelp).ToString() + "\n";
				}
				textFieldText_ = textFieldText_ + "leader : " + friend.leader.GetJson() + "\n";
				textFieldText_ += "===============================\n";
			}
		}

		static void TestFriendApply() {
			NetworkManager.Request_FriendApply("100000005", FriendApplyResult);
		}

		/// <summary>
		/// Only the user-not-found error adds text; other errors and success leave the log
		/// unchanged.
		/// </summary>
		static void FriendApplyResult(BaseReceiver _receiver) {
			FriendApplyReceiver receiver = _receiver as FriendApplyReceiver;
			if( receiver.isError ) {
				if( receiver.error == ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND ) {
					textFieldText_ += "\nFriend not found\n";
				}
				return;
			}
		}

		static void TestGetMessage() {
			NetworkManager.Request_GetMessage(GetMessageResult);
		}

		/// <summary>
		/// Collects the id of every received message and executes them all with one request; an
		/// empty message list still sends the request with no ids.
		/// </summary>
		static void GetMessageResult(BaseReceiver _receiver) {
			textFieldText_ += "\nGet Message\n";
			GetMessageReceiver receiver = _receiver as GetMessageReceiver;
			List<string> ids = new List<string>();
			foreach( MessageDataConverter message in receiver.messages ) {
				textFieldText_ = textFieldText_ + message.GetDebugTrace() + "\n";
				ids.Add(message.id);
			}
			NetworkManager.Request_MessageExecute(ids, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT, MessageExecResult);
		}

		static void MessageExecResult(BaseReceiver _receiver) {
		}

		static void TestFriendSearch() {
			NetworkManager.Request_FriendSearch("100000006", FriendSearchResult);
		}

		static void FriendSearchResult(BaseReceiver _receiver) {
			FriendSearchReceiver receiver = _receiver as FriendSearchReceiver;
			if( receiver.isError ) {
				if( receiver.error == ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND ) {
					textFieldText_ += "\nFriend not found\n";
				}
				return;
			}
			FriendDataConverter friend = receiver.friend;
			textFieldText_ += "\nGet Friend\n";
			textFieldText_ = textFieldText_ + "id : " + friend.id + "\n";
			textFieldText_ = textFieldText_ + "name : " + friend.name + "\n";
			textFieldText_ = textFieldText_ + "login : " + new DateTime(friend.lastLogin).ToString() + "\n";
			textFieldText_ = textFieldText_ + "leader : " + friend.leader.GetJson() + "\n";
		}

		static void TestConfirmAge() {
			PurchaseManager.ConfirmAge("PURCHASE_LMT_002", ConfirmResult);
		}

		/// <summary>
		/// Reads the error straight from BaseReceiver, so no cast is needed; errors other than
		/// purchase-over add nothing.
		/// </summary>
		static void ConfirmResult(BaseReceiver _receiver) {
			if( _receiver.isError ) {
				if( _receiver.error == ErrorID.ID.ERR_ID_SVR_PURCHASE_OVER ) {
					textFieldText_ += "\nPurchase Over\n";
				}
			} else {
				textFieldText_ += "\nPurchase OK\n";
			}
		}

		static void TestInit() {
		}

		static void TestSell() {
			List<int> items = new List<int>();
			items.Add(1000009);
			items.Add(1000016);
			items.Add(1000017);
			items.Add(1000018);
			items.Add(1000019);
			NetworkManager.Request_Sell(items, null);
		}

		static void TestCompose() {
			List<int> materials = new List<int>();
			materials.Add(1000020);
			materials.Add(1000021);
			materials.Add(1000022);
			materials.Add(1000023);
			materials.Add(1000024);
			NetworkManager.Request_PhantomCompose(1000009, materials, null);
		}

		static void TestExchange() {
			NetworkManager.Request_Exchange("EXCHANGE_ID_ITEM_0002", null);
		}

		static void TestName() {
			// Sends the whole current log text as the name.
			NetworkManager.Request_UpdateName(textFieldText_, null);
		}

		static void TextClear() {
			textFieldText_ = string.Empty;
		}

		/// <summary>
		/// Starts a chain: quest start, then TestQuestStart logs the result and requests a continue
		/// for the returned quest data ID.
		/// </summary>
		static void TestQuest() {
			NetworkManager.Request_QuestStart(0, "STAGE_M001", null, TestQuestStart);
		}

		static void TestPurchase() {
			PurchaseManager.Purchase("android.test.purchased", null);
		}

		static void TestCancel() {
			PurchaseManager.Purchase("android.test.canceled", null);
		}

		static void TestRefund() {
			PurchaseManager.Purchase("android.test.refunded", null);
		}

		static void TestUnavailable() {
			PurchaseManager.Purchase("android.test.item_unavailable", null);
		}

		static void TestConsume() {
			PurchaseManager.Consume("android.test.purchased");
		}

		static void TestProduct() {
			string[] productIDs = new string[] {
				"test_payment_e_crystal_0010",
				"test_payment_e_crystal_0060",
				"test_payment_e_crystal_0150",
				"test_payment_e_crystal_0340",
				"test_payment_e_crystal_0520",
				"test_payment_e_crystal_0880"
			};
			textFieldText_ = textFieldText_ + "\n" + PurchaseManager.GetProductPriceCurrency() + "\n";
		}

		static void TestDeck() {
			List<DeckInfoConverter> decks = new List<DeckInfoConverter>();
			for( int i = 0; i < Work.bag.deckSetCount; i++ ) {
				decks.Add(Work.bag.ToDeckInfoConverter(i));
			}
			NetworkManager.Request_UpdateDeck(0, decks, null);
		}

		void Update() {
			// Runs until a login outcome is seen; both branches set isLoginComplete_, so each
			// outcome is logged once.
			if( !isLoginComplete_ && GameRootManager.isRun ) {
				if( UserManager.isLoginComplete ) {
					LoginComplete();
				} else if( UserManager.isLoginFailed ) {
					LoginFailed();
					isLoginComplete_ = true;
				}
			}
		}

		void LoginComplete() {
			textFieldText_ = textFieldText_ + "login complete\nuserID : " + UserManager.userID + "\nviewID : " + UserManager.viewID + "\nconnectID : " + UserManager.connectID + "\n";
			isLoginComplete_ = true;
			// Crystal counts are logged before Request_GetAll and again in TestGetData, so the two
			// lines show what the full fetch changed.
			textFieldText_ = textFieldText_ + "before get ec :" + Work.eCrystal.GetNum(ECrystalWork.ITEM_ID_FREE) + " : " + Work.eCrystal.GetNum(ECrystalWork.ITEM_ID_TOLL) + "\n";
			LoginBonusConverter loginBonus = UserManager.loginBonus;
			if( loginBonus != null ) {
				foreach( LoginBonusStructure bonus in loginBonus.bonusList ) {
					textFieldText_ = textFieldText_ + bonus.bonusGroupID + " : " + bonus.bonusID + " : " + bonus.bonusState + "\n";
				}
			}
			NetworkManager.Request_GetAll(TestGetData);
		}

		/// <summary>
		/// Callback for Request_GetAll; logs free and paid crystal counts and the player name after
		/// the fetch.
		/// </summary>
		static void TestGetData(BaseReceiver _receive) {
			textFieldText_ = textFieldText_ + "after get ec :" + Work.eCrystal.GetNum(ECrystalWork.ITEM_ID_FREE) + " : " + Work.eCrystal.GetNum(ECrystalWork.ITEM_ID_TOLL) + "\n";
			textFieldText_ = textFieldText_ + "name :" + Work.player.name;
		}

		/// <summary>
		/// For each purchased item it logs the purchased count, then the owned count from
		/// ItemManager, then the crystal total; without a purchased list only the crystal total is
		/// added.
		/// </summary>
		static void Purchased(PurchaseResult _result) {
			if( _result.isError ) {
				textFieldText_ += "Purchase failed\n";
			} else {
				string text = "\n";
				List<ItemDataConverter> purchased = _result.purchased;
				if( purchased != null ) {
					foreach( ItemDataConverter item in _result.purchased ) {
						text = text + item.cate.ToString() + " : " + item.itemID + " : " + item.num.ToString() + "\n";
						text = text + item.cate.ToString() + " : " + item.itemID + " : " + ItemManager.GetNum((ItemCategoryType.ID)item.cate, item.itemID).ToString() + "\n";
						text += Work.eCrystal.num;
					}
				} else {
					text += Work.eCrystal.num;
				}
				textFieldText_ += text;
			}
		}

		void TestSummon() {
			// Requests a summon by ID with the value 500 and TestSummonResult as callback.
			NetworkManager.Request_Summon("SMN_ID_RARE_10201_001", 500, TestSummonResult);
		}

		void TestSummonResult(BaseReceiver _receiver) {
			SummonReceiver receiver = _receiver as SummonReceiver;
			if( receiver.isError ) {
				textFieldText_ += "summon failed";
				return;
			}
			textFieldText_ += "\nSummon Result\n";
			textFieldText_ += "[cost]\n";
			foreach( ItemDataConverter cost in receiver.collect ) {
				textFieldText_ = textFieldText_ + cost.innerID + " : " + cost.itemID + " : " + cost.num + " : " + cost.cate + "\n";
			}
			textFieldText_ += "[result]\n";
			// collect is listed as the cost and @add as the result; the @ lets add be used as an
			// identifier.
			foreach( ItemDataConverter result in receiver.@add ) {
				textFieldText_ = textFieldText_ + result.innerID + " : " + result.itemID + " : " + result.num + " : " + result.cate + "\n";
			}
		}

		void LoginFailed() {
			textFieldText_ += "login failed";
		}

		/// <summary>
		/// On success it logs the received pass and passes it, with a fixed password string, to
		/// UserManager.DataTransfer without callbacks.
		/// </summary>
		void TestGetPass(BaseReceiver _receiver) {
			GetPassReceiver receiver = _receiver as GetPassReceiver;
			if( !receiver.isError ) {
				textFieldText_ = textFieldText_ + "\n[pass]\n" + receiver.pass;
				string pass = receiver.pass;
				string password = "abcdefg";
				UserManager.DataTransfer("100000007", pass, password, null, null);
			}
		}

		static void TestQuestStart(BaseReceiver _receiver) {
			QuestStartReceiver receiver = _receiver as QuestStartReceiver;
			if( receiver.isError ) {
				textFieldText_ += "Quest start failed";
				// Clears the error held by NetworkManager before returning, so the failure does
				// not remain pending.
				NetworkManager.RemoveError();
				return;
			}
			textFieldText_ += "\nQuest Start\n";
			textFieldText_ += "[questDataID]\n";
			textFieldText_ = textFieldText_ + receiver.questDataID + "\n";
			textFieldText_ += "[cost]\n";
			foreach( QuestCost cost in receiver.costs ) {
				textFieldText_ = textFieldText_ + cost.costItemID + " : " + cost.costValue + "\n";
			}
			textFieldText_ += "\n";
			textFieldText_ += "[step]\n";
			foreach( QuestStep step in receiver.steps ) {
				textFieldText_ = textFieldText_ + step.stepID + "\n";
			}
			textFieldText_ += "\n";
			// The returned quest data ID feeds straight into the continue request.
			TestQuestContinue(receiver.questDataID);
		}

		/// <summary>
		/// Builds a clear result with core 20, cardExp 10, one card reward and a quest log of step
		/// 0 with one beaten enemy, serializes it with MiniJSON and sends it.
		/// </summary>
		static void TestQuestEnd(string _questDataID) {
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add("core", 20);
			result.Add("cardExp", 10);
			Dictionary<string, object> reward = new Dictionary<string, object>();
			reward.Add("itemID", "CARD_ID_10000004_1000");
			reward.Add("num", 1);
			reward.Add("cate", ItemCategoryType.ID.CATE_CARD);
			List<Dictionary<string, object>> rewards = new List<Dictionary<string, object>>();
			rewards.Add(reward);
			result.Add("rewards", rewards);
			QuestLogConverter questLog = new QuestLogConverter();
			questLog.AddStep(0);
			questLog.AddEnemy(0, "ENEMY_T001_01_001", "CARD_ID_10000001_1000", "DROP_E01_10000001_1000", 1);
			questLog.UpdateEnemy(0, "ENEMY_T001_01_001", 119999, EnemyDataConverter.Status.BEATED);
			result.Add("questLog", questLog.GetJSON());
			string json = MiniJSON.Json.Serialize(result);
			// The callback resolves to the TestQuestEnd(BaseReceiver) overload, the one matching
			// the receiver delegate.
			NetworkManager.Request_QuestEnd(_questDataID, NetworkManager.QuestResult.RESULT_CLEAR, json, TestQuestEnd);
		}

		static void TestQuestContinue(string _questDataID) {
			NetworkManager.Request_QuestContinue(_questDataID, TestQuestContinueResult);
		}

		static void TestQuestContinueResult(BaseReceiver _receiver) {
			QuestContinueReceiver receiver = _receiver as QuestContinueReceiver;
			// Only the cost-not-enough error stops here; every other result, error or not, reaches
			// the success line.
			if( receiver.isError && ErrorID.ID.ERR_ID_SVR_COST_NOT_ENOUGH.Equals(receiver.error) ) {
				textFieldText_ += "\nCost not enough, continue failed\n";
				return;
			}
			textFieldText_ += "\nContinue success\n";
		}

		/// <summary>
		/// On success it lists each clear reward's item ID, category, count and inner ID.
		/// </summary>
		static void TestQuestEnd(BaseReceiver _receiver) {
			QuestEndReceiver receiver = _receiver as QuestEndReceiver;
			if( receiver.isError ) {
				textFieldText_ += "Quest end failed";
				return;
			}
			textFieldText_ += "\nQuest Result\n";
			foreach( ItemDataConverter reward in receiver.questClearRewards ) {
				textFieldText_ = textFieldText_ + "itemID:" + reward.itemID + " cate:" + reward.cate + " num:" + reward.num + " innerID:" + reward.innerID + "\n";
			}
		}
	}
}
