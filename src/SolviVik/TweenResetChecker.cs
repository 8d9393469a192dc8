/*
 * When reset is ticked in the inspector, the next Update rewinds every UITweener in the tweenGroup
 * under this object, including inactive ones, then clears the flag so the rewind runs only once.
 */
using UnityEngine;

namespace SolviVik
{
	public class TweenResetChecker : MonoBehaviour
	{
		[SerializeField]
		bool	reset;
		[SerializeField]
		int		tweenGroup;

		void Update()
		{
			if( reset )
			{
				foreach( UITweener twn in this.GetComponentsInChildren<UITweener>( true ) )
				{
					if( twn.tweenGroup == tweenGroup )
					{
						twn.ResetToBeginning();
					}
				}
				reset = false;
			}
		}
	}
}
