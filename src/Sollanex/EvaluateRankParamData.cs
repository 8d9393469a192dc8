// ==============================================================================
/*!
 *	@file	EvaluateRankParamData.cs
 *	@brief	評価ランクツールパラメータデータ型定義ファイル
 *	@date	2014/06/02
 */
// ==============================================================================

//======================================================================
//!	評価ツールパラメータデータ情報型
//======================================================================

using System;
using System.Collections.Generic;


namespace Sollanex
{
	/// <summary>
	/// ツールパラメータデータ
	/// </summary>
	public class EvaluateRankParamData : ParamDataBase
	{
        #region プロパティ
        /// <summary>
        /// 評価ランクのID
        /// </summary>
        public string evalRankID { get; private set; }


        /// <summary>
        /// ポイント最小値
        /// </summary>
        public int minPoint { get; private set; }
        

        /// <summary>
        /// ポイント最大値
        /// </summary>
        public int maxPoint { get; private set; }


        /// <summary>
        /// 参照値
        /// </summary>
        public int value { get; private set; }
		#endregion // プロパティ

        #region 関数
        /// <summary>
        /// evalRankID stays null until SetByObject runs, so IsNull throws on a fresh instance.
        /// </summary>
        public EvaluateRankParamData() {}


        /// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">変換対象のデータ</param>
		public override void SetByObject( Dictionary<string,Object> _obj )
		{
			dic       = _obj;
			evalRankID  = (string)GetData( "evalRankID" );
			minPoint    = (int)GetData( "minPoint" );
			maxPoint   = (int)GetData( "maxPoint" );
			value   = (int)GetData( "value" );
		}


        /// <summary>
        /// ポイント条件を満たしたかどうか
        /// </summary>
        /// <param name="_point">基準を満たしたか</param>
        /// <returns> 基準を満たしたかどうか ( true/false ) </returns>
        public bool IsMinAndOver( int _point ) { return ( _point >= minPoint ); }


        /// <summary>
        /// ポイント条件を満たしたかどうかを確認し範囲のチェックをする（ -1 が入っていた場合は、最大値なし ）
        /// </summary>
        /// <param name="_point">基準を満たしたか</param>
        /// <returns> 基準を満たしたかどうか ( true/false ) </returns>
        public bool IsFromMinToMax( int _point )
        {
            // maxPoint -1 means no upper limit, and this returns true without checking minPoint
            // either.
            if ( maxPoint == -1 ){ return true; }
			// The range is half-open: with min 50 and max 80, 50 passes and 80 fails, so adjacent
			// ranks can share a boundary value.
			return ( minPoint <= _point && _point < maxPoint );
        }


        /// <summary>
		/// Nullかどうか
		/// </summary>
		public bool IsNull() { return 0 >= evalRankID.Length; }
        #endregion // 関数
	}

}
