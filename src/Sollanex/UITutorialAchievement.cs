/*
 * Achievement screen variant whose Create, Close and Destroy overrides all have empty bodies.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex {
	public class UITutorialAchievement : UIAchievement_Base {
		public override void Create() {
      
        }

        public override void Close(EventDelegate.Callback _callback) {
        }

        public override void Destroy(EventDelegate.Callback _callback) { }
    }
}
