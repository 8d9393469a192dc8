/*
 * Handles a consume reply. Parse accepts any response that has a "purchased" key and marks every
 * other response with ERR_ID_SVR_SOMETHING, which HandleError then acts on.
 */
using System.Collections.Generic;
using Sollanex;
using UnityEngine;

namespace SolviVik{
	public class ConsumeReceiver : BaseReceiver{

		public ConsumeReceiver(){
		}

		public ConsumeReceiver(Dictionary<string, object> _response) : base(_response){
        }

		public ConsumeReceiver(ErrorID.ID _error) : base(_error){
        }

		protected override void Parse (Dictionary<string, object> _response)
		{
            if(_response.ContainsKey("purchased"))
            {
            }
            else
            {
                error = ErrorID.ID.ERR_ID_SVR_SOMETHING;
            }
		}
	}
}
