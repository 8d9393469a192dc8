/*
 * Holds the Facebook account values; GetDic puts them under the keys fbID, accessToken and
 * businessToken.
 */
using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// Facebookアカウント情報: the FACEBOOK_AUTH "fbInfo", a JSON object {fbID, accessToken,
	/// businessToken} (strings).
	/// </summary>
	public class FacebookAcountInfoConverter
	{
		public string fbID { get; set; }
		public string accessToken { get; set; }
		public string businessToken { get; set; }

		/// <summary>
		/// These empty defaults make GetDic write empty strings, not nulls, for any field that is
		/// never set.
		/// </summary>
		public FacebookAcountInfoConverter()
		{
			fbID = string.Empty;
			accessToken = string.Empty;
			businessToken = string.Empty;
		}

		public Dictionary<string, object> GetDic()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("fbID", fbID);
			dic.Add("accessToken", accessToken);
			dic.Add("businessToken", businessToken);
			return dic;
		}
	}
}
