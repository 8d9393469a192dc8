/*
 * Reads the transfer password from "transferPass" and marks a generic server error when it is
 * missing.
 */
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	
	public class GetPassReceiver : BaseReceiver
	{
		private string pass_;
		
		// Properties
		public string pass { get { return this.pass_; } }
		
		// Constractors
		public GetPassReceiver()
			: base()
		{
			// Without a reply, pass holds this fixed value instead of null.
			this.pass_ = "abcdefghijkl";
		}
		public GetPassReceiver(Dictionary<string, object> _response) : base(_response) {}
		public GetPassReceiver(ErrorID.ID _error) : base(_error) {}
		
		
		// Callbacks
		protected override void Parse(Dictionary<string, object> _response)
		{
			// Cleared first, so a missing key leaves pass null along with the error.
			this.pass_ = null;
			
			if (_response.ContainsKey("transferPass"))
			{
				this.pass_ = (string)_response["transferPass"];
			}
			else
			{
				this.error = ErrorID.ID.ERR_ID_SVR_SOMETHING;
			}
		}
	}
}
