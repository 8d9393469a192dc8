/*
 * Base debug component whose isComplete reports a protected flag that starts false and is left for
 * subclasses to set.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex{
//======================================================================
/// DebugMonobehaviourBase
//======================================================================

public class DebugMonobehaviourBase : MonoBehaviourPjBase
{
	/// <summary>
	/// Only subclasses can set this to report completion.
	/// </summary>
	protected bool isComplete_ = false;

	//-------------------------------------------------------
	//! getter
	//-------------------------------------------------------
	public override bool isComplete {get {return isComplete_;}}
}
}
