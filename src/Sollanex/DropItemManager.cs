using System.Collections.Generic;

namespace Sollanex {
	/// <summary>
	/// ドロップの抽選
	/// </summary>
	public static class DropItemManager {
		/// <summary>
		/// 抽選のタイミング
		/// </summary>
		public enum TIMING_TYPE {
			TYPE_BATTLE,	//バトル中(敵を倒した時)
		}

		/// <summary>
		/// ドロップテーブル(DropDataManager)を抽選する
		/// </summary>
		public static DropItem CreateDropItem( string _dropID, TIMING_TYPE _timing ) {
			DropItem dropItem = new DropItem();
			// A table type other than TYPE_ONE or TYPE_SUM leaves the result empty.
			dropItem.Lottery( DropDataManager.GetDropParam( _dropID ) );
			return dropItem;
		}
	}
}
