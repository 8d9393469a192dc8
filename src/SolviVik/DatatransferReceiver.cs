/*
 * Reads a server response dictionary into five string fields, which are exposed through read-only
 * properties. Parse fills each field from its key constant and sets ERR_ID_SVR_FAILED_CREATE_USER
 * if any field is absent. HandleError deals with the two hash errors itself and passes every other
 * error to BaseReceiver.
 */
using System;
using System.Collections.Generic;
using Sollanex;

namespace SolviVik
{
	public class DatatransferReceiver : BaseReceiver
	{
		/// <summary>
		/// Parse fills each field below from the key whose constant shares its prefix, for example
		/// key_ from "hash".
		/// </summary>
		private static readonly string USER_ID_KEY_NAME		= "pass";
		private static readonly string VIEW_ID_KEY_NAME		= "loader";
		private static readonly string ENCRYPT_KEY_NAME		= "hash";
		private static readonly string TERMINAL_ID_KEY_NAME	= "checksum";
		private static readonly string CONNECT_ID_KEY_NAME	= "backup";
		private string				userID_;
		private string				viewID_;
		private string				key_;
		private string				terminalID_;
		private string				connectID_;

		public DatatransferReceiver()
		{
			userID_ = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA";
			viewID_ = "000000000";
			key_ = "BBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBB";
			terminalID_ = "CCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCC";
			connectID_ = "DDDDDDDDDDDDDDDDDDD";
		}


		public DatatransferReceiver(Dictionary< string, System.Object > _response) : base( _response )
		{

		}


		public DatatransferReceiver(ErrorID.ID _error) : base(_error)
		{
			
		}


		/// <summary>
		/// Returns true when there is no error or when this method dealt with the error; the two
		/// hash errors clear the NetworkManager error and show the transfer system message in a
		/// window.
		/// </summary>
		public override bool HandleError()
		{
			if( isError == false )
			{
				return true;
			}

			bool returnVal = false;

			switch( error )
			{
				case ErrorID.ID.ERR_ID_SVR_HASH_NOT_FOUND:
				case ErrorID.ID.ERR_ID_SVR_HASH_DISCORD:
					returnVal = true;
					NetworkManager.RemoveError();
					string dialogMssage = MsgManager.GetText( "MSG_ID_SYS_ERROR_TRANSFER", MsgType.ID.MSG_TYPE_SYSTEM  );
					OpenThroughWindow( dialogMssage );
					break;

				default:
					returnVal = base.HandleError();
					break;
			}

			return returnVal;
		}


		protected override void Parse( Dictionary< string, System.Object > _response )
		{

			// Each field is set to null before the lookup, so a missing key leaves null rather
			// than a value from the constructor or an earlier Parse.
			userID_ = null;
			if( _response.ContainsKey( USER_ID_KEY_NAME ) )
			{
				// A non-string value makes this cast throw; a null value passes and is caught by
				// the check below.
				userID_ = (string)_response[ USER_ID_KEY_NAME ];
			}
			else
			{
			}

			viewID_ = null;
			if( _response.ContainsKey( VIEW_ID_KEY_NAME ) )
			{
				viewID_ = (string)_response[ VIEW_ID_KEY_NAME ];
			}
			else
			{
			}

			key_ = null;
			if( _response.ContainsKey( ENCRYPT_KEY_NAME ) )
			{
				key_ = (string)_response[ ENCRYPT_KEY_NAME ];
			}
			else
			{
			}

			terminalID_ = null;
			if( _response.ContainsKey( TERMINAL_ID_KEY_NAME ) )
			{
				terminalID_ = (string)_response[ TERMINAL_ID_KEY_NAME ];
			}
			else
			{
			}

			connectID_ = null;
			if( _response.ContainsKey( CONNECT_ID_KEY_NAME ) )
			{
				connectID_ = (string)_response[ CONNECT_ID_KEY_NAME ];
			}
			else
			{
			}

			// One missing field fails the whole response, but the fields already read keep their
			// values.
			if( ( userID_ == null ) || ( viewID_ == null ) || ( key_ == null ) || ( terminalID_ == null ) || ( connectID_ == null ) )
			{
				error = ErrorID.ID.ERR_ID_SVR_FAILED_CREATE_USER;
				return;
			}
		}


		public string userID
		{
			get
			{
				return userID_;
			}
		}

		public string viewID
		{
			get
			{
				return viewID_;
			}
		}

		public string key
		{
			get
			{
				return key_;
			}
		}

		public string terminalID
		{
			get
			{
				return terminalID_;
			}
		}

		public string connectID
		{
			get
			{
				return connectID_;
			}
		}
	}
}
