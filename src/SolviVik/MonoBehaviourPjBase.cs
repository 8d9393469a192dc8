// 処理遅延対策
using UnityEngine;

namespace SolviVik
{
	public class MonoBehaviourPjBase : MonoBehaviour
	{
		// Update is called once per frame
		protected virtual void Update()
		{
		}

		/// <summary>
		/// Derived classes override this to report that their work is finished; the base class
		/// always returns false.
		/// </summary>
		public virtual bool isComplete
		{
			get
			{
				return false;
			}
		}
	}
}
