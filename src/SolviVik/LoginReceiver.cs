/*
 * Reads a login reply: the connect ID, an optional login bonus, a date-change flag, and either a
 * config block applied to Work or a bare language value. A missing connect ID sets a generic
 * error, but parsing continues.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	
	public class LoginReceiver : BaseReceiver
	{
		/// <summary>
		/// Response key under which the connect ID arrives.
		/// </summary>
		private static readonly string CONNECT_ID_KEY_NAME = "backup";
						
		private string connectID_;
		private LoginBonusConverter loginBonus_;

		// Properties
		public string connectID { get { return this.connectID_; } }
		public bool isChangeDate { get; private set; }
		public LoginBonusConverter loginBonus { get { return this.loginBonus_; } }
		public LangType.ID lang { get; private set; }

		// Constractors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public LoginReceiver() : base() {
			// Without a reply, offline play gets the connect ID "dummy", while an online state is
			// marked as a generic server error.
			if(!NetworkManager.IsNetEnable()){
				// オフライン
				this.connectID_ = "dummy";
			}else{
				// オンライン
				this.error = ErrorID.ID.ERR_ID_SVR_SOMETHING;
			}
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_response">Response.</param>
		public LoginReceiver(Dictionary<string, object> _response) : base(_response) {}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="_error">Error.</param>
		public LoginReceiver(ErrorID.ID _error) : base(_error) {}

		// Callbacks
		public override bool HandleError ()
		{
			if (!isError) return true;

			bool isHandled = false;

			switch (error)
			{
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
			
			this.connectID_ = null;
			if (_response.ContainsKey(LoginReceiver.CONNECT_ID_KEY_NAME))
			{
				this.connectID_ = (string)_response[LoginReceiver.CONNECT_ID_KEY_NAME];
			}
			else
			{
				// Parsing continues after this error, so the bonus and config below are still
				// read.
				this.error = ErrorID.ID.ERR_ID_SVR_SOMETHING;
			}
			
			if (_response.ContainsKey("loginBonus")) {
				string loginbonusjson = (string)_response["loginBonus"];
				this.loginBonus_ = new LoginBonusConverter(loginbonusjson);
			}

			// isChangeDate stays false when the key is absent.
			if(_response.ContainsKey("isChangeDate"))
				this.isChangeDate = (bool)_response["isChangeDate"];
			
			// After Parse, loginBonus is never null.
			if(this.loginBonus_ == null){
				this.loginBonus_ = new LoginBonusConverter();
			}
			
			// A config block wins. "lang" is read only when there is no "config", so with config
			// the lang property keeps its default.
			if (_response.ContainsKey("config")) {
				ConfigDataConverter config = new ConfigDataConverter(_response["config"] as Dictionary<string, object>);
				config.SetWork();
			} else if (_response.ContainsKey("lang")) {
				// The raw value goes through ImpOperator.Cast to an int, then becomes the enum.
				int langInt = (int)ImpOperator.Cast(_response["lang"]);
				this.lang = (LangType.ID)langInt;
				// A "lang" of MSG_LANG_TYPE_NULL falls back to GameConfig.LANG_TYPE_DEFAULT.
				if (LangType.ID.MSG_LANG_TYPE_NULL.Equals(this.lang)) { this.lang = GameConfig.LANG_TYPE_DEFAULT; }
			}
		}
	}
}
