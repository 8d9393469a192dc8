// Stand-in for the game's server: friend, activity and message methods.
using System;
using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace GameServer
{
	public partial class Methods
	{
		//	MsgWindowData values (the game's constants).
		private const int CONTENTS_GIFT = 1;
		private const int CONTENTS_FRIEND_REQUEST = 3;
		private const int SENDER_GUILD = 1;
		private const int STATE_CREATED = 0;
		private const int STATE_SETTLED = 1;
		private const int STATE_DELETED = 2;
		private const int EXEC_CONSENT = 1;
		private const int EXEC_CANCEL = 2;
		private const int EXEC_DELETE = 3;
		public const int ACTIVITY_NUM = 50;

		//	SEARCH_FRIEND (FriendSearchReceiver): searchID -> the player found, as the reply itself (USER_NOT_FOUND).
		private Result SearchFriend( User _user, Dictionary<string, object> _data )
		{
			User _found = OtherUser( _user, Str( _data, "searchID" ) );
			return Done( FriendDic( _found, _user ), _user, _found.viewID );
		}

		/// <summary>
		/// FRIEND_REQUEST (FriendApplyReceiver): searchID. The other player (USER_NOT_FOUND) gets a
		/// friend request message; both must be under their rank's friend limit (FRIEND_OVER,
		/// TARGET_FRIEND_OVER). Already friends or a request pending: DATA_SETTLED.
		/// </summary>
		private Result FriendRequest( User _user, Dictionary<string, object> _data )
		{
			User _target = OtherUser( _user, Str( _data, "searchID" ) );
			if( _user.friends.Contains( _target.viewID ) || null != _target.messages.Find( m => CONTENTS_FRIEND_REQUEST == m.contentType && STATE_CREATED == m.state && m.senderID == _user.viewID ) )
			{
				Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED );
			}
			CheckFriendLimit( _user, _target );
			_target.messages.Add( new Message { id = users.NewHex( 16 ), title = "MSG_ID_SYS_MESSAGE_TITLE_FRIEND_APPLY", text = "MSG_ID_SYS_MESSAGE_TEXT_FRIEND_INVITE", textType = 2,
				senderID = _user.viewID, senderType = SENDER_GUILD, contentType = CONTENTS_FRIEND_REQUEST, created = now } );
			return Done( new Dictionary<string, object>(), _user, "to " + _target.viewID );
		}

		private void CheckFriendLimit( User _user, User _target )
		{
			if( _user.friends.Count >= master.FriendLimit( master.RankOf( _user.exp ) ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_FRIEND_OVER ); }
			if( _target.friends.Count >= master.FriendLimit( master.RankOf( _target.exp ) ) ) { Refuse( ErrorID.ID.ERR_ID_SVR_TARGET_FRIEND_OVER ); }
		}

		private User OtherUser( User _user, string _viewID )
		{
			User _other = users.FindByViewID( _viewID );
			if( null == _other || _other == _user ) { Refuse( ErrorID.ID.ERR_ID_SVR_USER_NOT_FOUND ); }
			return _other;
		}

		//	REMOVE_FRIEND: searchID; the friendship ends on both sides.
		private Result RemoveFriend( User _user, Dictionary<string, object> _data )
		{
			string _viewID = Str( _data, "searchID" );
			User _other = users.FindByViewID( _viewID );
			_user.friends.Remove( _viewID );
			if( null != _other ) { _other.friends.Remove( _user.viewID ); }
			return Done( new Dictionary<string, object>(), _user, _viewID );
		}

		//	FRIEND_LIST (FriendListReceiver): friends, a JSON list of friend JSON texts.
		private Result FriendList( User _user )
		{
			List<string> _list = new List<string>();
			foreach( string _viewID in _user.friends ) { User _f = users.FindByViewID( _viewID ); if( null != _f ) { _list.Add( Json.Serialize( FriendDic( _f, _user ) ) ); } }
			return Done( new Dictionary<string, object> { { "friends", Json.Serialize( _list ) } }, _user, _list.Count + " friends" );
		}

		/// <summary>
		/// FRIEND_ACTIVITY (FriendActivityReceiver): the activities friends sent the player, as
		/// {friend's view ID: [activity]} (plain JSON), the newest first.
		/// </summary>
		private Result FriendActivity( User _user )
		{
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			for( int i = _user.activities.Count - 1; i >= 0; --i )
			{
				Activity _a = _user.activities[i];
				if( !_user.friends.Contains( _a.fromViewID ) ) { continue; }
				if( !_reply.ContainsKey( _a.fromViewID ) ) { _reply.Add( _a.fromViewID, new List<object>() ); }
				( (List<object>)_reply[_a.fromViewID] ).Add( new Dictionary<string, object> { { "id", _a.id }, { "dataID", _a.dataID }, { "createdTime", _a.createdTime },
					{ "isLiked", _a.isLiked }, { "params", new List<object>( _a.param ) } } );
			}
			return Done( _reply, _user, _reply.Count + " friends active" );
		}

		/// <summary>
		/// LIKE_ACTIVITY (LikeActivityReceiver): friendID, activityID. Liked once (DATA_SETTLED);
		/// the liker gets the activityParam row's item. Reply: result (item info, tag LIKE_ACTIVITY).
		/// </summary>
		private Result LikeActivity( User _user, Dictionary<string, object> _data )
		{
			Activity _a = _user.activities.Find( a => a.id == Str( _data, "activityID" ) && a.fromViewID == Str( _data, "friendID" ) );
			if( null == _a || _a.isLiked ) { Refuse( ErrorID.ID.ERR_ID_SVR_DATA_SETTLED ); }
			_a.isLiked = true;
			Ledger _ledger = NewLedger( _user );
			MasterData.Activity _row = master.activities.Find( r => r.id == _a.dataID );
			if( null != _row ) { _ledger.Give( "LIKE_ACTIVITY", _row.item ); }
			return Done( new Dictionary<string, object> { { "result", Json.Serialize( _ledger.Info() ) } }, _user, _a.id );
		}

		/// <summary>
		/// An activity of the first activityParam row of the type, sent to the player's friends (or
		/// to those of them listed); each keeps its latest ACTIVITY_NUM. Returns how many got it.
		/// </summary>
		private int PostActivity( User _user, ActivityType.ID _type, List<object> _param, List<string> _to = null )
		{
			MasterData.Activity _row = master.activities.Find( a => _type.ToString() == a.type );
			if( null == _row ) { return 0; }
			int _num = 0;
			foreach( string _viewID in _user.friends )
			{
				User _friend = users.FindByViewID( _viewID );
				if( null == _friend || ( null != _to && !_to.Contains( _viewID ) ) ) { continue; }
				_friend.activities.Add( new Activity { id = users.NewHex( 16 ), fromViewID = _user.viewID, dataID = _row.id, createdTime = now, param = ListOfDic( _param ) } );
				if( ACTIVITY_NUM < _friend.activities.Count ) { _friend.activities.RemoveAt( 0 ); }
				_num++;
			}
			return _num;
		}

		//========== ========== ========== ========== ==========
		//	GET_MESSAGE (GetMessageReceiver): messages, a JSON list of message JSON texts (not deleted).
		private Result GetMessage( User _user )
		{
			return Done( new Dictionary<string, object> { { "messages", MessagesJson( _user ) } }, _user, null );
		}

		/// <summary>
		/// EXEC_MESSAGE (MessageExecuteReceiver): execCode (1 consent, 2 cancel, 3 delete),
		/// messageIDs. Consent takes a gift (tag RECEIVE_MESSAGE) or accepts a friend request (both
		/// under their friend limit: FRIEND_OVER, TARGET_FRIEND_OVER); consent and cancel settle the
		/// message (an answered friend request is removed), delete removes it. Reply: received (item info), messages.
		/// </summary>
		private Result ExecMessage( User _user, Dictionary<string, object> _data )
		{
			int _code = Int( _data, "execCode" );
			List<Message> _targets = new List<Message>();
			foreach( object _o in JsonList( _data, "messageIDs" ) )
			{
				Message _m = _user.messages.Find( m => m.id == Convert.ToString( _o ) && STATE_DELETED != m.state );
				if( null != _m && !_targets.Contains( _m ) ) { _targets.Add( _m ); }
			}
			if( EXEC_CONSENT == _code )
			{
				foreach( Message _m in _targets )
				{
					User _sender = users.FindByViewID( _m.senderID );
					if( STATE_CREATED == _m.state && CONTENTS_FRIEND_REQUEST == _m.contentType && null != _sender && !_user.friends.Contains( _sender.viewID ) ) { CheckFriendLimit( _user, _sender ); }
				}
			}
			Ledger _ledger = NewLedger( _user );
			foreach( Message _m in _targets )
			{
				if( EXEC_DELETE == _code ) { _m.state = STATE_DELETED; continue; }
				if( STATE_CREATED != _m.state ) { continue; }
				if( EXEC_CONSENT == _code && CONTENTS_GIFT == _m.contentType ) { _ledger.Give( "RECEIVE_MESSAGE", _m.item ); }
				if( EXEC_CONSENT == _code && CONTENTS_FRIEND_REQUEST == _m.contentType )
				{
					User _sender = users.FindByViewID( _m.senderID );
					if( null != _sender ) { _user.friends.Add( _sender.viewID ); _sender.friends.Add( _user.viewID ); }
				}
				// An answered friend request is no longer listed; a gift stays, settled.
				if( EXEC_CONSENT == _code || EXEC_CANCEL == _code ) { _m.state = ( CONTENTS_FRIEND_REQUEST == _m.contentType ) ? STATE_DELETED : STATE_SETTLED; }
			}
			Dictionary<string, object> _reply = new Dictionary<string, object>();
			_reply.Add( "received", Json.Serialize( _ledger.Info() ) );
			_reply.Add( "messages", MessagesJson( _user ) );
			return Done( _reply, _user, "code " + _code + " on " + _targets.Count );
		}

		/// <summary>
		/// The messages as MessageDataConverter reads them; a friend request carries its sender.
		/// </summary>
		private string MessagesJson( User _user )
		{
			List<string> _list = new List<string>();
			foreach( Message _m in _user.messages )
			{
				if( STATE_DELETED == _m.state ) { continue; }
				User _sender = ( SENDER_GUILD == _m.senderType ) ? users.FindByViewID( _m.senderID ) : null;
				Dictionary<string, object> _dic = new Dictionary<string, object>();
				_dic.Add( "id", _m.id );
				_dic.Add( "title", _m.title );
				_dic.Add( "text", _m.text );
				_dic.Add( "textType", _m.textType );
				_dic.Add( "senderID", _m.senderID );
				_dic.Add( "senderType", _m.senderType );
				_dic.Add( "contentType", _m.contentType );
				_dic.Add( "state", _m.state );
				_dic.Add( "created", _m.created );
				_dic.Add( "item", ( null != _m.item && Ledger.IsReadable( _m.item.cate ) ) ? Json.Serialize( Ledger.GoodsDic( _m.item.cate, _m.item.itemID, _m.item.num ) ) : string.Empty );
				_dic.Add( "sender", ( null != _sender ) ? Json.Serialize( FriendDic( _sender, _user ) ) : string.Empty );
				_dic.Add( "params", new List<object>( _m.param ) );
				_list.Add( Json.Serialize( _dic ) );
			}
			return Json.Serialize( _list );
		}
	}
}
