/*
 * TimeUtil converts between DateTime ticks and Unix milliseconds, and formats durations as text.
 * ToStrTimeSpanEx builds the text from message templates fetched through MsgManager.
 * ToStrTimeSpanMS gives a plain minutes:seconds countdown.
 */
using System;

namespace SolviVik
{
	public static class TimeUtil
	{
		// ミリ秒
		public static readonly long MSEC_SECOND = 1000;
		public static readonly long MSEC_MINUITE = 60 * MSEC_SECOND;
		public static readonly long MSEC_HOUR = 60 * MSEC_MINUITE;
		public static readonly long MSEC_DAY = 24 * MSEC_HOUR;

		// ナノ秒
		public static readonly long NSEC_SECOND = 10000000;
		/// <summary>
		/// NSEC_ values count 100-nanosecond DateTime/TimeSpan ticks: 10,000,000 per second.
		/// </summary>
		public static readonly long NSEC_MINUITE = 60 * NSEC_SECOND;
		public static readonly long NSEC_HOUR = 60 * NSEC_MINUITE;
		public static readonly long NSEC_DAY = 24 * NSEC_HOUR;

		/// <summary>
		/// 10,000 ticks make one millisecond.
		/// </summary>
		public static readonly long MSEC_TO_NSEC = 10000;

		public enum NO_TIME_TEXT
		{
			NULL,
			END,
			BEFORE,
		}

		private static readonly DateTimeOffset UNIX_EPOCH = new DateTimeOffset( 1970, 1, 1, 0, 0, 0, 0, TimeSpan.Zero );

		// UTCのTickをUnixTimeに変換
		public static long ToUnixTime( long _ticksUTC )
		{
			// Ticks are counted from the epoch and divided by 10,000, giving Unix time in
			// milliseconds. Example: epoch plus 10,000,000 ticks gives 1000. Integer division
			// drops leftover sub-millisecond ticks.
			return ( _ticksUTC - UNIX_EPOCH.UtcTicks ) / MSEC_TO_NSEC;
		}

		// UnixTimeをUTCのTickに変換
		public static long ToDateTime( long _unixTimeUTC )
		{
			// This is the inverse of ToUnixTime, turning milliseconds back into UTC ticks.
			return _unixTimeUTC * MSEC_TO_NSEC + UNIX_EPOCH.UtcTicks;
		}

		/// <summary>
		/// The largest unit decides the text. Three days or more show days only. One to two days
		/// show days, then hours joined by a full-width space; for example, 1 day 5 hours fills in
		/// 1 and then 5. Otherwise the text shows hours, minutes or seconds alone. A span under one
		/// second, or a negative one, returns the END or BEFORE message directly without the
		/// received wrapper. With NULL it falls through with empty text.
		/// </summary>
		public static string ToStrTimeSpanEx( long _timeSpanTicks, NO_TIME_TEXT _text = NO_TIME_TEXT.NULL, bool _isAddAgo = true )
		{
			TimeSpan timeSpan = new TimeSpan( _timeSpanTicks );
			// ベーステキスト設定
			string baseText = string.Empty;
			// 日付
			if( 3 <= timeSpan.Days )
			{
				string msg = MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_DAYS", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				baseText = MsgManager.ReplaceNum( msg, new int[]{ timeSpan.Days } );
			}
			// 日付・時間
			else if( 1 <= timeSpan.Days )
			{
				string msg = MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_DAYS", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				msg = MsgManager.ReplaceNum( msg, new int[]{ timeSpan.Days } );
				msg += "　" + MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_HOURS", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				baseText = MsgManager.ReplaceNum( msg, new int[]{ timeSpan.Hours } );
			}
			// 時間
			else if( 1 <= timeSpan.Hours )
			{
				string msg = MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_HOURS", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				baseText = MsgManager.ReplaceNum( msg, new int[]{ timeSpan.Hours } );
			}
			// 分
			else if( 1 <= timeSpan.Minutes )
			{
				string msg = MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_MINUTES", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				baseText = MsgManager.ReplaceNum( msg, new int[]{ timeSpan.Minutes } );
			}
			// 秒
			else if( 0 < timeSpan.Seconds )
			{
				string msg = MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_SECONDS", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				baseText = MsgManager.ReplaceNum( msg, new int[]{ timeSpan.Seconds } );
			}
			else
			{
				switch( _text )
				{
				case NO_TIME_TEXT.END:
					return MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_END", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				case NO_TIME_TEXT.BEFORE:
					return MsgManager.GetText( "MSG_ID_SYS_FRIEND_LOGIN_BEFORE", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				}
			}
			// 受信日時
			if( _isAddAgo )
			{
				string msg = MsgManager.GetText( "MSG_ID_SYS_MESSAGE_RECEIVED", Sollanex.MsgType.ID.MSG_TYPE_SYSTEM );
				baseText = MsgManager.ReplaceName( msg, new string[]{ baseText } );
			}
			return baseText;
		}

		public static string ToStrTimeSpanMS( long _timeSpanTicks )
		{
			// A positive span gets one extra second, so partial seconds round upward: 2.5 s
			// becomes 3.5 s and shows "0:03". A zero or negative span becomes 0 and yields an
			// empty string.
			_timeSpanTicks = ( 0 < _timeSpanTicks ) ?  _timeSpanTicks + NSEC_SECOND : 0;
			TimeSpan timeSpan = new TimeSpan( _timeSpanTicks );
			// Days and hours are folded into total minutes. Example: 1 h 2 min 0 s shows "62:00".
			int dh = timeSpan.Days * 24 * 60;
			int h = timeSpan.Hours * 60;
			int dmh = dh + h + timeSpan.Minutes;
			string text = string.Empty;
			if( 0 < dmh || 0 < timeSpan.Seconds )
			{
				text = string.Format( "{0}:{1:D2}", dmh, timeSpan.Seconds );
			}
			return text;
		}
	}
}
