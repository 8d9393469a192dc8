// ==============================================================================
/*!
 *	@file	EvaluateParamData.cs
 *	@brief	評価ツールパラメータデータ型定義ファイル
 *	@date	2014/05/30
 */
// ==============================================================================

//======================================================================
//!	評価ツールパラメータデータ情報型
//======================================================================

using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// ツールパラメータデータ
	/// </summary>
	public class EvaluateParamData : ParamDataBase
	{
		#region プロパティ
		/// <summary>
		/// 評価においての番号
		/// </summary>
		public string evalID{ get; private set; }


		/// <summary>
		/// 評価に使われるデータの種類
		/// </summary>
		public string evalType{ get; private set; }


		/// <summary>
		/// 格納すべき値を設定するための文言
		/// </summary>
		public string textMsgID{ get; private set; }
		

		/// <summary>
		/// 表示文言
		/// </summary>
		public string text { get { return MsgManager.GetText( textMsgID, MsgType.ID.MSG_TYPE_QUEST ); } }


		/// <summary>
		/// 格納データのパラメータ
		/// </summary>
		public List<EvaluateNoteParamData> paramList{ get; private set; }

		#endregion // プロパティ

		#region 関数
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EvaluateParamData()
		{
			// IsNull tests evalID against string.Empty, so an instance that has received only
			// TYPE_DATA rows still reports null.
			evalID	  = string.Empty;
			evalType  = string.Empty;
			textMsgID = string.Empty;
			paramList = new List<EvaluateNoteParamData>();
		}
		
		
		/// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">変換対象のデータ</param>
		public override void SetByObject( Dictionary<string,Object> _obj )
		{
			dic = _obj;
			EvaluateNoteParamData _dataPool;
			
			// Each call handles one row, and the row's type decides which part of the object it
			// fills. One instance is fed a single TYPE_PARAM row and any number of TYPE_DATA rows.
			switch ((string)GetData("type"))
			{
				// 評価ツールの基本パラメータを格納
				case "TYPE_PARAM":
					// A TYPE_PARAM row overwrites all three header fields, so a later one replaces
					// an earlier one.
					evalID    = (string)GetData("evalID");
					evalType  = (string)GetData("evalType");
					textMsgID = (string)GetData("textMsgID");
					break;

				// データのパラメータを格納
				case "TYPE_DATA":
					// The same row dictionary is handed to the note, which reads minValue,
					// maxValue, evalPoint and the numbered params from it.
					_dataPool = new EvaluateNoteParamData();
					_dataPool.SetByObject( _obj );
					paramList.Add( _dataPool );
					break;
					
				// Rows with any other type are ignored.
				default:
					break;
			}
		}
		
		
		/// <summary>
		/// Nullかどうか
		/// </summary>
		public bool IsNull() { return evalID == string.Empty; }

		#endregion // 関数
	}

}
