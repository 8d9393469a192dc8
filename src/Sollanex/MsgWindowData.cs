/*
 * Holds one message for display. FromRecvParam builds it from a received MessageDataConverter: it
 * resolves the text and title through the message tables, appends the gift item's name and count,
 * and wraps the sender in a FriendWork. Init resets the strings to empty and the types to their
 * NULL values, and isNull detects an unset message from msgType. giftItem builds a new CardWork or
 * ItemWork from the stored converter on every read.
 */
using System;
using SolviVik;


namespace Sollanex {
	public class MsgWindowData
	{
		private string title_ = string.Empty;
		private string text_ = string.Empty;
		private string senderID_ = string.Empty;
		private string messageID_ = string.Empty;

		private bool isOk_ = false;
		/// <summary>
		/// Holds an age, the difference between GameTime.ticks and the creation time, not a
		/// timestamp.
		/// </summary>
		private long date_ = 0;

		private FriendWork senderData_;
		private MSG_TYPE msgType_ = MSG_TYPE.TYPE_NULL;
		private TEXT_TYPE textType_ = TEXT_TYPE.TYPE_NULL;
		private MSG_STATE messageState_ = MSG_STATE.STATE_CREATED;
		private CONTENTS_TYPE contentsType_ = CONTENTS_TYPE.TYPE_NULL;
		private int giftItemNum_ = 0;
		private ItemDataConverter giftItem_ = null;

		//============================================================

		public enum MSG_TYPE
		{
			TYPE_NULL = 0,

			TYPE_GUILD,
			
			TYPE_OFFICIAL,
		}


		public enum CONTENTS_TYPE
		{
			TYPE_NULL = 0,

			TYPE_GIFT,
			TYPE_MESSAGE_ONLY,
			TYPE_FRIEND_REQUEST,
		}


		public enum MessageExecuteCode
		{
			MESSAGE_CONCENT = 1,
			MESSAGE_CANCEL,
			MESSAGE_DELETE,
		}


		public enum TEXT_TYPE
		{
			TYPE_NULL = 0,

			TYPE_PLANE_TEXT,
			
			TYPE_DATA_ID,
		}

		public enum MSG_STATE
		{
			STATE_CREATED = 0,
			
			STATE_SETTLED,
			
			STATE_DELETED,
		}

		//============================================================

		public MsgWindowData()
		{
			Init();
		}
		

		public void Init()
		{
			date_ = 0;

			text_ = string.Empty;

			title_ = string.Empty;

			senderID_ = string.Empty;

			messageID_ = string.Empty;

			msgType_ = MSG_TYPE.TYPE_NULL;

			textType_ = TEXT_TYPE.TYPE_NULL;

			contentsType_ = CONTENTS_TYPE.TYPE_NULL;

			messageState_ = MSG_STATE.STATE_CREATED;

			giftItem_ = null;
		}


		/// <summary>
		/// Resets the message first, so only the three given types are set afterwards.
		/// </summary>
		public void Set_Debug( MSG_TYPE _mType, TEXT_TYPE _tType, CONTENTS_TYPE _cType )
		{
			Init();

			msgType_ = _mType;
			
			textType_ = _tType;

			contentsType_ = _cType;
		}
		

		public void SetState( MSG_STATE _state )
		{
			messageState_ = _state;
		}


		// 言語対応箇所
		public void FromRecvParam( MessageDataConverter _mdc )
		{
			// Elapsed time since the message was created, measured in GameTime ticks.
			date_ = GameTime.ticks - _mdc.created;

			// テキスト
			if( _mdc.textType == TEXT_TYPE.TYPE_DATA_ID ) {
				// The text is treated as a message ID with replacement parameters; a null result
				// falls back to a plain system-message lookup.
				text_ = MsgReplaceManager.Replace( _mdc.text, _mdc.paramList );

				// Without replace parameters the message ID is looked up as it is.
				if( text_ == null )
					text_ = MsgManager.GetText( _mdc.text, MsgType.ID.MSG_TYPE_SYSTEM );
			}

			// Plain text is used as it is; for any other text type, text_ keeps its prior value.
			if( _mdc.textType == TEXT_TYPE.TYPE_PLANE_TEXT ) {
				text_ = _mdc.text;
			}
			
			// タイトル
			title_ = _mdc.title;
			
			// The title is also tried as a system message ID; if the lookup returns null, the raw
			// title is kept.
			string temp = MsgManager.GetText( title_, MsgType.ID.MSG_TYPE_SYSTEM );
			
			if( temp != null )
				title_ = temp;
			
			// 送信者
			senderID_ = _mdc.senderID;
			
			// メッセージID
			messageID_ = _mdc.id;

			// テキストタイプ
			textType_ = _mdc.textType;

			// メッセージのタイプ
			msgType_ = _mdc.senderType;

			// コンテンツタイプ
			contentsType_ = _mdc.contentType;

			// メッセージの状態
			messageState_ = _mdc.state;

			// アイテムデータ
			giftItem_ = _mdc.item;

			// Reading giftItem builds a new work object. The item count is set only when a gift
			// exists; for example, a count of 3 adds " x3" after the item name in the text.
			if( giftItem != null )
			{
				// アイテム数
				giftItemNum_ = _mdc.item.num;

				// 文言にアイテムの名前を
				text_ = MsgManager.ReplaceItem( text_, giftItem.GetItemName() + " x" + giftItemNum_.ToString() );
			}

			// 送信者の情報
			senderData_ = new FriendWork();

			// senderData_ is never null after this method, but it is filled only when a sender is
			// present.
			if( _mdc.sender != null )
				senderData_.FromRecvParam( _mdc.sender, true );
		}

		
		public bool isNull { get { return msgType_ == MSG_TYPE.TYPE_NULL; } }
		
		
		public bool isGuild { get { return msgType_ == MSG_TYPE.TYPE_GUILD; } }

		public bool isOfficial { get { return msgType_ == MSG_TYPE.TYPE_OFFICIAL; } }


		public bool isOk { get { return isOk_; } }
		

		public long date { get { return date_; } }


		public string title { get { return title_; } }


		public string text { get { return text_; } }


		public string messageID { get { return messageID_; } }


		public string senderID { get { return senderID_; } }


		public MSG_TYPE msgType { get { return msgType_; } }


		public TEXT_TYPE textType { get { return textType_; } }


		public CONTENTS_TYPE contentsType { get { return contentsType_; } }


		public MSG_STATE messageState { get { return messageState_; } }


		public int giftItemNum { get { return giftItemNum_; } }


		/// <summary>
		/// Returns a new object on each read: a CardWork for the card category and an ItemWork for
		/// any other category, or null without an item.
		/// </summary>
		public CardWork_Base giftItem { get {
			if( giftItem_ == null ) return null;
			
			if( ItemCategoryType.IDX_TO_ID( giftItem_.cate ) == ItemCategoryType.ID.CATE_CARD ) {
				CardWork temp = new CardWork();
				temp.FromRecvParam( giftItem_ );
				return temp;
			}
			else {
				ItemWork temp = new ItemWork();
				temp.FromRecvParam( giftItem_ );
				return temp;
			}
		} }


		public FriendWork senderData { get { return senderData_; } }
	}
}
