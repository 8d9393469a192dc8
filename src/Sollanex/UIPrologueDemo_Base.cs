/*
 * Abstract contract for prologue-demo screens: Create, plus Close and Destroy, each taking a
 * callback.
 */
using UnityEngine;

namespace Sollanex
{
    public abstract class UIPrologueDemo_Base : UIBase
    {
        public abstract void Create();
        public abstract void Close( EventDelegate.Callback _callback );
        public abstract void Destroy( EventDelegate.Callback _callback );
    }
}
