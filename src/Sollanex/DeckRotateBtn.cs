/*
 * Exposes the click delegate list of the inner button btn_ held by the base class.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Sollanex
{
	public class DeckRotateBtn : UIBtnBase
	{
		public List<EventDelegate> onClick { get { return btn_.onClick; } }
	}
}
