/*
 * Holds one hitTypeParam row: the hit type read from the row's name field, plus a hit rate and a
 * damage rate. Init sets the type to NULL and both rates to zero. SetByObject runs Init before
 * reading, so values from a previous row are cleared first. The hit type serves both as the
 * dictionary key and as the validity test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SolviVik;

namespace Sollanex {
    public class HitTypeParamData : ParamDataBase2<HitType.ID> {

        public HitTypeParamData() {
            Init();
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 各データを初期値に戻す
        /// </summary>
        public override void Init() {

            hitType = HitType.ID.NULL;
            hitRate = 0.0f;
            dmgRate = 0.0f;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// Jsonから流し込むディクショナリから、自分の型にセット
        /// </summary>
        /// <param name="_obj">Jsonから流し込むディクショナリ</param>
        //-----------------------------------------------------------------------------
        public override void SetByObject( Dictionary<string, object> _obj ) {

            Init();

            // The current hitType, NULL after Init, is passed as the default for the name field.
            hitType = _obj.SafeGetObjectEnum( "name" , hitType );
            // These casts unbox, so each stored value must be a boxed float; a boxed double or int
            // would throw InvalidCastException.
            hitRate = ( float )_obj.SafeGetObjectValue( "hitRate" );
            dmgRate = ( float )_obj.SafeGetObjectValue( "dmgRate" );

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
        public override HitType.ID GetKey() {

            return hitType;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// パラメータが無効であるか、有効であるかを判定するメソッドを返す
        /// </summary>
        /// <returns>パラメータが無効ならtrue，有効だったらfalse</returns>
        //-----------------------------------------------------------------------------
        public override bool IsNull() {
            
            // The entry is invalid only while the type is still NULL.
            return ( hitType.Equals( HitType.ID.NULL ) );
        }


        // 変数群
        public HitType.ID hitType{
            get; private set;
        }
        public float hitRate
        {
            get; private set;
        }
         public float dmgRate
        {
            get; private set;
        }
    }

}
