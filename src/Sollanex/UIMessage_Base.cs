/*
 * Abstract message UI contract: subclasses implement Create, a callback-taking Close, and Destroy.
 */
using UnityEngine;

namespace Sollanex
{
    public abstract class UIMessage_Base : UIBase
    {
        public abstract void Create();
        public abstract void Close( EventDelegate.Callback _callback );
        public abstract void Destroy();
    }
}
