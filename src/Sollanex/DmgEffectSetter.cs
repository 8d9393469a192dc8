/*
 * Hands a damage effect to the given strategy, which sets it up.
 */
using UnityEngine;

using SolviVik;
using Sollanex;

namespace Sollanex
{
	public class DmgEffectSetter
	{
		public static void Request(DmgEffect _dmgEffect, DmgStrategy _strategy)
		{
			_strategy.SetupDmgEffect(_dmgEffect);
		}
	}
}
