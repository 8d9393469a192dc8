/*
 * Receiver for replies whose body needs no parsing, so only the error code and HandleError matter.
 */
using System.Collections.Generic;
using Sollanex;
using UnityEngine;

namespace SolviVik{
    public class NullReceiver : BaseReceiver
    {
        public NullReceiver() {
        }
        public NullReceiver(Dictionary<string, object> _response) : base(_response) {
        }
		public NullReceiver(ErrorID.ID _error) : base(_error) {
		}
		protected override void Parse(Dictionary<string, object> _response) {
        }
    }
}
