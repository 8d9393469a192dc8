/*
 * Lottery resets the result, sets the draw range from the table type, draws one number and walks
 * the rows, summing rates until the sum passes it.
 */
using System.Collections.Generic;

namespace Sollanex {
	/// <summary>
	/// ドロップの抽選結果
	/// 乱数一つで結果が決まる(ログに残してサーバーで同じ抽選ができる)
	/// TYPE_ONE:必ず一つ。乱数は0～rateの合計未満、rateを順に足して乱数を超えた行
	/// TYPE_SUM:RATE_MAXのうちrateの合計だけ当たる。乱数は0～RATE_MAX未満、合計を超えたら無し
	/// </summary>
	public class DropItem {
		// TYPE_SUMの確率の母数
		public const int RATE_MAX = 1000000;

		// 当たった行
		public List<DropItemParam> resultList_ = new List<DropItemParam>();

		// 抽選に使った乱数(抽選しなかった時は-1)
		public int listRandVal = -1;

		/// <summary>
		/// 抽選
		/// </summary>
		public void Lottery( DropParamData _param ) {
			resultList_.Clear();
			listRandVal = -1;

			int max = 0;
			switch( _param.type ) {
			case DropType.ID.TYPE_ONE:
				max = _param.totalRate;
				break;
			case DropType.ID.TYPE_SUM:
				max = RATE_MAX;
				break;
			// TYPE_NULL and TYPE_SUMMON draw nothing here, and listRandVal stays -1.
			default:
				return;
			}
			if( 0 >= max ) { return; }

			listRandVal = UnityEngine.Random.Range( 0, max );

			int sum = 0;
			// For example, with TYPE_SUM rates 300000 and 200000, a draw of 450000 hits row two
			// and 600000 hits no row.
			foreach( DropItemParam item in _param.itemList ) {
				sum += item.rate;
				if( listRandVal < sum ) {
					// アイテムの無い行ははずれ
					if( !string.IsNullOrEmpty( item.itemID ) ) { resultList_.Add( item ); }
					return;
				}
			}
		}
	}
}
