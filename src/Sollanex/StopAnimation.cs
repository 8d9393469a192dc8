/*
 * On Awake, hands this object to AnimUtil.StopAnimChildren so that the animations of its children
 * are stopped as soon as it loads.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	// ========================================================
	/// <summary>
	/// 子オブジェクトのアニメーションを止める
	/// </summary>
	public class StopAnimation : MonoBehaviour 
	{
		//========================================================
		// パブリック処理
		//========================================================
		void Awake()
		{
			AnimUtil.StopAnimChildren( gameObject );
		}
		
	}
}
