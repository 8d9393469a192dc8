/*
 * Tests the client's message box against the game server held by the shared BootedGame. Messages
 * are either added straight to the server user's list or produced by server methods called as
 * other players. GetMessages fetches and converts the list, and Execute acts on one message. Work
 * and the server user persist across tests, so counts are taken relative to their starting values
 * and friendships made here are undone at the end.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Classes in the "game" collection share one BootedGame, and xUnit does not run them in
	/// parallel, so state carries between them.
	/// </summary>
	[Collection( "game" )]
	public class MessageTests
	{
		const string CARD_ID = "CARD_ID_10000001_1000";
		readonly BootedGame game_;
		public MessageTests( BootedGame _game ) { game_ = _game; }

		List<MsgWindowData> GetMessages()
		{
			// Social.Send returns the raw reply, which Convert turns into ReceivedMessageData.
			ReceivedMessageData _data = (ReceivedMessageData)ReceivedDataManager.Convert( Social.Send( game_, NetworkManager.Request_GetMessage ) );
			Assert.False( _data.IsReceiveFailed() );
			return _data.msgDataList;
		}

		void Execute( MsgWindowData _mwd, MsgWindowData.MessageExecuteCode _code )
		{
			// Each call acts on a single message ID and asserts that no error came back, even for
			// a message that is already settled.
			Assert.False( Social.Send( game_, _cb => NetworkManager.Request_MessageExecute( new List<string> { _mwd.messageID }, _code, _cb ) ).isError );
		}

		// UIMessageTop: an official gift (a card) is listed with its item in the text, received into Work.bag, then shown as received.
		[Fact]
		public void AGiftIsListedAndReceived()
		{
			// NewHex gives the gift a fresh id, so the Find calls below match only this message.
			GameServer.Message _gift = new GameServer.Message { id = game_.server.users.NewHex( 16 ), title = "MSG_ID_SYS_MESSAGE_GIFT_RECEIVED", text = "A present: $$_ITEM_$$", textType = 1,
				senderID = "official", senderType = 2, contentType = 1, created = game_.server.nowTicks,
				item = new GameServer.MasterData.Goods { cate = ItemCategoryType.ID.CATE_CARD, itemID = CARD_ID, num = 1 } };
			// The message goes into the server user's list directly, without any request.
			game_.user.messages.Add( _gift );

			MsgWindowData _mwd = GetMessages().Find( _m => _m.messageID == _gift.id );
			Assert.True( _mwd.isOfficial );
			Assert.Equal( MsgWindowData.CONTENTS_TYPE.TYPE_GIFT, _mwd.contentsType );
			Assert.Equal( MsgWindowData.MSG_STATE.STATE_CREATED, _mwd.messageState );
			Assert.Equal( MsgManager.GetText( "MSG_ID_SYS_MESSAGE_GIFT_RECEIVED", MsgType.ID.MSG_TYPE_SYSTEM ), _mwd.title );
			Assert.Equal( MsgManager.ReplaceItem( "A present: $$_ITEM_$$", _mwd.giftItem.GetItemName() + " x1" ), _mwd.text );

			// This is a baseline count, because earlier tests may already have left copies of this
			// card in the bag.
			int _cards = Work.bag.GetAllCard().FindAll( _c => _c.id == CARD_ID ).Count;
			Execute( _mwd, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT );
			Assert.Equal( _cards + 1, Work.bag.GetAllCard().FindAll( _c => _c.id == CARD_ID ).Count );
			Assert.Equal( MsgWindowData.MSG_STATE.STATE_SETTLED, GetMessages().Find( _m => _m.messageID == _gift.id ).messageState );

			// Consenting again to a settled gift leaves the count at one more than the baseline,
			// so the card is granted only once.
			Execute( _mwd, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT );
			Assert.Equal( _cards + 1, Work.bag.GetAllCard().FindAll( _c => _c.id == CARD_ID ).Count );
			// Once deleted, the message is no longer listed at all.
			Execute( _mwd, MsgWindowData.MessageExecuteCode.MESSAGE_DELETE );
			Assert.Null( GetMessages().Find( _m => _m.messageID == _gift.id ) );

			// A quest that another player clears with this player's help brings a thank-you gift, whose text reads whole.
			GameServer.User _helped = Social.NewPlayer( game_, "Helped" );
			// The helper is given as a JSON string whose ownerID is this player's viewID, which
			// ties the thank-you gift to this player.
			GameServer.Methods.Result _start = game_.server.methods.Call( GameServer.Methods.Code.QUEST_START, _helped, new Dictionary<string, object> { { "questID", "STAGE_M001" }, { "deckNo", 0 },
				{ "helper", MiniJSON.Json.Serialize( new Dictionary<string, object> { { "ownerID", UserManager.viewID } } ) } } );
			game_.server.methods.Call( GameServer.Methods.Code.QUEST_END, _helped, new Dictionary<string, object> { { "questDataID", _start.reply[DL.LabelName.QUESTDATAID] }, { "result", GameServer.Methods.QUEST_RESULT_CLEAR } } );
			// The thank-you message is found by its sender, the helped player.
			MsgWindowData _thanks = GetMessages().Find( _m => _m.senderID == _helped.viewID );
			Assert.Equal( MsgWindowData.CONTENTS_TYPE.TYPE_GIFT, _thanks.contentsType );
			Assert.Contains( _thanks.giftItem.GetItemName() + " x" + _thanks.giftItemNum, _thanks.text );
			// No $$_ placeholder is left unreplaced in the text.
			Assert.DoesNotContain( "$$_", _thanks.text );
		}

		// UIMessageTop: one friend request approved (both are friends), another refused (deleted, no friendship); neither is listed again.
		[Fact]
		public void FriendRequestsAreApprovedOrRefused()
		{
			GameServer.User _asking = Social.NewPlayer( game_, "Asking" );
			GameServer.User _refused = Social.NewPlayer( game_, "Refused" );
			foreach( GameServer.User _u in new[] { _asking, _refused } )
			{
				// searchID is this player's viewID, so both requests reach this player's message
				// list.
				game_.server.methods.Call( GameServer.Methods.Code.FRIEND_REQUEST, _u, new Dictionary<string, object> { { "searchID", UserManager.viewID } } );
			}
			List<MsgWindowData> _list = GetMessages();
			MsgWindowData _approve = _list.Find( _m => _m.senderID == _asking.viewID );
			MsgWindowData _refuse = _list.Find( _m => _m.senderID == _refused.viewID );
			Assert.Equal( MsgWindowData.CONTENTS_TYPE.TYPE_FRIEND_REQUEST, _approve.contentsType );
			Assert.Equal( "Asking", _approve.senderData.name );
			Assert.Equal( MsgManager.GetText( "MSG_ID_SYS_MESSAGE_TEXT_FRIEND_INVITE", MsgType.ID.MSG_TYPE_SYSTEM ), _approve.text );

			Execute( _approve, MsgWindowData.MessageExecuteCode.MESSAGE_CONCENT );
			Execute( _refuse, MsgWindowData.MessageExecuteCode.MESSAGE_DELETE );
			// This reloads Work.friendList after the server-side changes.
			Social.UpdateFriends( game_ );
			Assert.NotNull( Work.friendList.GetFriend( _asking.viewID ) );
			Assert.Contains( UserManager.viewID, _asking.friends );
			Assert.Null( Work.friendList.GetFriend( _refused.viewID ) );
			Assert.Null( GetMessages().Find( _m => _m.senderID == _refused.viewID ) );
			Assert.Null( GetMessages().Find( _m => _m.senderID == _asking.viewID ) );

			// The approved friendship is removed from this player's list and the list reloaded, so
			// later tests do not start with it.
			game_.user.friends.Remove( _asking.viewID );
			Social.UpdateFriends( game_ );
		}
	}
}
