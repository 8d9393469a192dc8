/*
 * Holds one user's identifiers as given to the constructor; userID, viewID, key and terminalID are
 * readonly, while connectID can be replaced later. UserManager builds one for each login path and
 * overwrites connectID after a successful login.
 */
namespace SolviVik
{
	public class UserInfoParam
	{
		public UserInfoParam( string _userID, string _viewID, string _key, string _terminalID, string _connectID )
		{
			userID_		= _userID	  ;
			viewID_		= _viewID	  ;
			key_		= _key		  ;
			terminalID_	= _terminalID ;
			connectID_	= _connectID  ;
		}

		public string connectID
		{
			set { connectID_ = value; }
			get { return connectID_; }
		}

		public string userID    { get { return userID_    ;} } 
		public string viewID    { get { return viewID_    ;} } 
		public string key       { get { return key_       ;} } 
		public string terminalID{ get { return terminalID_;} } 

		private readonly string userID_		= null;
		private readonly string viewID_		= null;
		private readonly string key_		= null;
		private readonly string terminalID_	= null;
		private         string connectID_	= null;
	}
}
