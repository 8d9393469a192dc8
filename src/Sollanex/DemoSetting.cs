/*
 * Holds a demo's parts in play order in a serialized list and returns a part by index, or null
 * when the index is out of range.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	/// <summary>
	/// デモ設定: デモのプレハブに付けて, そのデモのパートを再生順に持つ.
	/// </summary>
	public class DemoSetting : MonoBehaviour
	{
		[SerializeField]
		private List<DemoData> demoDataList_ = new List<DemoData>();

		public int count { get { return demoDataList_.Count; } }

		public DemoData GetDemoData( int _idx )
		{
			return ( 0 <= _idx && _idx < demoDataList_.Count ) ? demoDataList_[_idx] : null;
		}
	}
}
