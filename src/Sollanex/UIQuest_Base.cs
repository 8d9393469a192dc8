/*
 * Base for quest screens, which open with the TWEEN_IN group and close with TWEEN_OUT.
 */
using UnityEngine;

namespace Sollanex{
	public abstract class UIQuest_Base : UIBase {		
		// UIPlayTweenのグループ(開く・閉じる)
		protected const int TWEEN_IN	= 2;
		protected const int TWEEN_OUT	= 1;

 		public abstract void Create();
 		public abstract void Close(EventDelegate.Callback _callback);
		public abstract void Destroy(EventDelegate.Callback _callback);
	}
}
