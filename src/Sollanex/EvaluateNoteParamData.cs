// ==============================================================================
/*!
 *	@file	EvaluateNoteParamData.cs
 *	@brief	評価メモツールパラメータデータ型定義ファイル
 *	@date	2014/06/02
 */
// ==============================================================================

//======================================================================
//!	評価メモツールパラメータデータ情報型
//======================================================================

using System;
using System.Collections.Generic;


namespace Sollanex
{
	/// <summary>
	/// ツールパラメータデータ
	/// </summary>
	public class EvaluateNoteParamData : ParamDataBase
	{
		#region プロパティ
		/// <summary>
		/// データ最小値
		/// </summary>
		public int minValue{ get; private set; }


		/// <summary>
		/// データ最大値
		/// </summary>
		public int maxValue{ get; private set; }


		/// <summary>
		/// プレイ終了後に格納すべき評価値
		/// </summary>
		public int evalPoint{ get; private set; }


		/// <summary>
		/// 格納パラメータのリスト
		/// </summary>
		public List<int> paramList{ get; private set; }
		#endregion // プロパティ
		

		#region 定数
		public readonly int ADDITIONAL_TIME;
		#endregion // 定数

		#region 関数
	    /// <summary>
		/// コンストラクタ
		/// </summary>
		public EvaluateNoteParamData()
		{
			// maxValue and evalPoint start at -1, while minValue starts at 0.
			minValue  = 0;
			maxValue  = -1;
			evalPoint = -1;
			// The list is created once and SetByObject only appends to it, so a second SetByObject
			// call on the same instance adds more entries.
			paramList = new List<int>();
		}


		/// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">変換対象のデータ</param>
		public override void SetByObject( Dictionary<string,Object> _obj )
		{
			// The later GetData and IsValidKey calls take only a key, so the dictionary they read
			// has to be stored first.
			dic       = _obj;
			minValue  = (int)GetData( "minValue" );
			maxValue  = (int)GetData( "maxValue" );
			evalPoint = (int)GetData( "evalPoint" );
			// Reads param1, param2, and so on, stopping at the first missing key. With keys
			// param1, param2 and param4, only two values are added. Each value must be a boxed
			// int, or the cast throws InvalidCastException.
			for ( int i = 1; ; i++ ) 
			{
				if ( !IsValidKey( "param" + i ) ) break;
				paramList.Add( (int)GetData( "param" + i ) );
			}
		}
		

		/// <summary>
		/// Nullかどうか
		/// </summary>
		public bool IsNull() { return 0 == paramList.Count; }
		#endregion // 関数
	}

}
