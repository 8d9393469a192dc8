/*
 * Declares the create, close and destroy calls that each menu page must implement.
 */
using UnityEngine;

namespace Sollanex
{
	public abstract class UIMenu_Base : UIBase
	{
		/* 作成 */
		public abstract void Create();
		/* クローズ */
		public abstract void Close( EventDelegate.Callback _callback );
		/* 解放 */
		public abstract void Destroy();
	}
}
