/*
 * Holds one bgParam row: the background ID, its type string, and an ordered list of string params
 * read from param1 onward. SetByObject resets the instance with Init before reading. bgID serves
 * both as the dictionary key and as the validity test.
 */
using System.Collections.Generic;
using UnityEngine;

using SolviVik;

namespace Sollanex {
    public class BgParamData : ParamDataBase2<string> {
        
        public BgParamData() {

            // The list must exist before Init runs, because Init clears it; swapping these two
            // lines would throw NullReferenceException.
            param = new List<string>();

            Init();
        }

        #region AbstractParamData

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 各データを初期値に戻す
        /// </summary>
        public override void Init() {
            
            bgID = string.Empty;

            bgType = string.Empty;
            
            // Clearing keeps the same list object, so any reference to param held elsewhere sees
            // it emptied.
            param.Clear();
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Jsonから流し込むディクショナリから、自分の型にセット
        /// </summary>
        /// <param name="_obj">Jsonから流し込むディクショナリ</param>
        //-----------------------------------------------------------------------------
        public override void SetByObject( Dictionary<string, object> _obj ) {

            Init();

            bgID = (string)_obj.SafeGetObjectValue( "bgID" );
            
            bgType = (string)_obj.SafeGetObjectValue( "bgType" );

            // Reads param1, param2 and so on until a key is missing. An empty string value is
            // still added, whereas StaticBattleParamData stops at one.
            for( var i = 1; _obj.ContainsKey( "param" + i ); ++i ) {

                var _param = (string)_obj.SafeGetObjectValue( "param" + i );

                param.Add( _param );
            }

            return;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 取得したパラメータのキーを返すメソッド
        /// 呼び出される場所以下参照
        /// ・SolviVik.AbstractParamDataManager.CreateParamData
        /// Jsonから呼び出したフィールドの読み取りで使用
        /// </summary>
        /// <returns>IDを返す</returns>
        //-----------------------------------------------------------------------------
        public override string GetKey() {

            return bgID;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// パラメータが無効であるか、有効であるかを判定するメソッドを返す
        /// </summary>
        /// <returns>パラメータが無効ならtrue，有効だったらfalse</returns>
        //-----------------------------------------------------------------------------
        public override bool IsNull() {
            
            // A null bgID counts as invalid, the same as an empty one.
            return ( string.IsNullOrEmpty( bgID ) );
        }
        #endregion //AbstractParamData

        // 変数群
        public string bgID{ 
            get; private set;
        }
        
        public string bgType{ 
            get; private set;
        }

        // 背景に対するパラメータ配列
        public List<string> param{
            get; private set;
        }
    }
}
