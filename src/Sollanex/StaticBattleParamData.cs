/*
 * Holds one static battle parameter row: a StaticParamType read from the name field and a list of
 * float values parsed from param1 onward. BattleDataManager keys these rows by type, and
 * GetDmgPowLv reads the DMG_POW_LV row's list as damage thresholds. Init resets the type to
 * TYPE_NULL and empties the list, and SetByObject runs Init first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SolviVik;

namespace Sollanex {
    public class StaticBattleParamData : ParamDataBase2<StaticParamType.ID> {
        
        public StaticBattleParamData() {

            // The list is created before Init because Init calls Clear on it.
            listParam = new List<float>();

            Init();
        }

        #region AbstractParamData

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 各データを初期値に戻す
        /// </summary>
        public override void Init() {
            
            type = StaticParamType.ID.TYPE_NULL;
            listParam.Clear();
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Jsonから流し込むディクショナリから、自分の型にセット
        /// </summary>
        /// <param name="_obj">Jsonから流し込むディクショナリ</param>
        //-----------------------------------------------------------------------------
        public override void SetByObject( Dictionary<string, object> _obj ) {

            Init();

            type = _obj.SafeGetObjectEnum( "name" , type );

            // Reading ends at the first missing key or the first empty value. For example, param1
            // "1", param2 "2", param3 "" and param4 "5" give [1, 2].
            for( var i = 1; _obj.ContainsKey( "param" + i ); ++i ) {

                var param = (string)_obj.SafeGetObjectValue( "param" + i );

                if( string.IsNullOrEmpty( param ) ) {
                    break;
                }

                // Each string goes through ImpOperator.Cast, and the result is then unboxed as a
                // float.
                var value = (float)ImpOperator.Cast( param );

                listParam.Add( value );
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
        public override StaticParamType.ID GetKey() {

            return type;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// パラメータが無効であるか、有効であるかを判定するメソッドを返す
        /// </summary>
        /// <returns>パラメータが無効ならtrue，有効だったらfalse</returns>
        //-----------------------------------------------------------------------------
        public override bool IsNull() {
            
            // The entry is invalid only while the type is still TYPE_NULL.
            return ( type.Equals( StaticParamType.ID.TYPE_NULL ) );
        }
        #endregion //AbstractParamData


        // 変数郡
        public StaticParamType.ID type
        {
            get; private set;
        }
        public List<float> listParam
        {
            get; private set;
        }

        /// <summary>
        /// An alias for listParam; it returns the same list object, not a copy.
        /// </summary>
        public List<float> paramList{
            get{
                return listParam;
            }
        }
    }

}
