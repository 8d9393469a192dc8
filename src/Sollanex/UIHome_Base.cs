/*
 * Abstract home screen base; subclasses implement create, and close and destroy with callbacks.
 */
using UnityEngine;

namespace Sollanex {
	// マスタークラスhome
	public abstract class UIHome_Base : UIBase {
		public abstract void Create();
		public abstract void Close( EventDelegate.Callback _callback );
		public abstract void Destroy( EventDelegate.Callback _callback );
	}
}
