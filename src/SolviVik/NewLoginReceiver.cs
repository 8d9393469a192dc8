/*
 * Handles the reply that creates a new account. It needs five strings, under "pass", "loader",
 * "hash", "checksum" and "backup". If any is missing, it sets ERR_ID_SVR_FAILED_CREATE_USER and
 * stops before the login bonus and config. Throughable errors open a retry window instead of the
 * base handling.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	
	public class NewLoginReceiver : BaseReceiver
	{
		/// <summary>
		/// Response keys for the five required fields; each maps to the field of the same order
		/// below.
		/// </summary>
		private static readonly string USER_ID_KEY_NAME = "pass";
		private static readonly string VIEW_ID_KEY_NAME = "loader";
		private static readonly string ENCRYPT_KEY_NAME = "hash";
		private static readonly string TERMINAL_ID_KEY_NAME = "checksum";
		private static readonly string CONNECT_ID_KEY_NAME = "backup";
		
		private string userID_;
		private string viewID_;
		private string key_;
		private string terminalID_;
		private string connectID_;
		private LoginBonusConverter loginBonus_;

		// Properties
		public string userID { get { return this.userID_; } }
		public string viewID { get { return this.viewID_; } }
		public string key { get { return this.key_; } }
		public string terminalID { get { return this.terminalID_; } }
		public string connectID { get { return this.connectID_; } }
		public LoginBonusConverter loginBonus { get { return this.loginBonus_; } }
		public LangType.ID lang { get; private set; }

		// Constractors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public NewLoginReceiver() : base() {
			// Without a reply, all five fields get fixed non-null strings.
			this.userID_ = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA";
			this.viewID_ = "000000000";
			this.key_ = "BBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBB";
			this.terminalID_ = "CCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCC";
			this.connectID_ = "DDDDDDDDDDDDDDDDDDD";
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_response">Response.</param>
		public NewLoginReceiver(Dictionary<string, object> _response) : base(_response) {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_error">Error.</param>
		public NewLoginReceiver(ErrorID.ID _error) : base(_error) {}

		// Callbacks

		public override bool HandleError()
		{
			if (!isError) return true;
			
			// A throughable error opens a retry window showing its error code and returns false.
			// The base handler is never called for it.
			if (ErrorManager.IsThroughable(this.error))
			{
				this.OpenRetryWindow(ErrorManager.GetErrorCode(this.error));
				return false;
			}

			bool isHandled = false;

			switch (error) {
			default:
				isHandled = base.HandleError();
				break;
			}

			return isHandled;
		}

		protected override void Parse(Dictionary<string, object> _response)
		{
			string str = string.Empty;
			foreach (var pair in _response)
			{
				str += pair.Key + " : " + pair.Value + "\n";
			}
			
			// Each field is reset to null before reading, so the check below can detect any
			// missing key.
			this.userID_ = null;
			if (_response.ContainsKey(NewLoginReceiver.USER_ID_KEY_NAME))
			{
				this.userID_ = (string)_response[NewLoginReceiver.USER_ID_KEY_NAME];
			}
			
			this.viewID_ = null;
			if (_response.ContainsKey(NewLoginReceiver.VIEW_ID_KEY_NAME))
			{
				this.viewID_ = (string)_response[NewLoginReceiver.VIEW_ID_KEY_NAME];
			}
			
			this.key_ = null;
			if (_response.ContainsKey(NewLoginReceiver.ENCRYPT_KEY_NAME))
			{
				this.key_ = (string)_response[NewLoginReceiver.ENCRYPT_KEY_NAME];
			}
			
			this.terminalID_ = null;
			if (_response.ContainsKey(NewLoginReceiver.TERMINAL_ID_KEY_NAME))
			{
				this.terminalID_ = (string)_response[NewLoginReceiver.TERMINAL_ID_KEY_NAME];
			}
			
			this.connectID_ = null;
			if (_response.ContainsKey(NewLoginReceiver.CONNECT_ID_KEY_NAME))
			{
				this.connectID_ = (string)_response[NewLoginReceiver.CONNECT_ID_KEY_NAME];
			}
			
			// All or nothing: one missing field fails the whole login. For example, a reply
			// without "hash" leaves key_ null and returns here.
			if (this.userID_ == null
			    || this.viewID_ == null
			    || this.key_ == null
			    || this.terminalID_ == null
			    || this.connectID_ == null)
			{
				this.error = ErrorID.ID.ERR_ID_SVR_FAILED_CREATE_USER;
				return;
			}
			
			if (_response.ContainsKey("loginBonus")) {
				string loginbonusjson = (string)_response["loginBonus"];
				this.loginBonus_ = new LoginBonusConverter(loginbonusjson);
			}
			// loginBonus is non-null whenever the five fields were all present.
			if(this.loginBonus_ == null){
				this.loginBonus_ = new LoginBonusConverter();
			}
			
			// The config is read with SafeGetValue and applied to Work. This is reached only after
			// all five fields were found.
			ConfigDataConverter config = new ConfigDataConverter(_response.SafeGetValue("config") as Dictionary<string, object>);

			config.SetWork();
		}
	}
}
