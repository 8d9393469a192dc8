/*
 * Abstract UIBase requiring result screens to implement Create, Close and Destroy.
 */
using UnityEngine;

namespace Sollanex
{
	public abstract class UIQuestResult_Base : UIBase
	{
		public abstract void Create();
		public abstract void Close(EventDelegate.Callback _callback);
		public abstract void Destroy();
	}
}
