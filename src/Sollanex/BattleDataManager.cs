/*
 * Holds battle tuning data from two JSON files: static battle parameters keyed by StaticParamType,
 * and hit-type modifiers keyed by HitType. CreateDic routes each file's rows to its dictionary by
 * index. The static getters read through the singleton and return empty instances when there is no
 * manager. GetDmgPowLv turns a damage value into a level using the DMG_POW_LV threshold list. The
 * hit-rate and damage-rate helpers each read a single field of a hit-type entry.
 */
using System.Collections.Generic;
using UnityEngine;

using SolviVik;

namespace Sollanex {
    public class BattleDataManager : ParamDataManagerBase<BattleDataManager> {

        //=============================================================================
        //
        //  Json取得系
        //
        //=============================================================================

        #region Json取得系
        //-----------------------------------------------------------------------------
        // Json Info.
        //-----------------------------------------------------------------------------

        // 検索対象ジェイソンのパス
        // json/battleBgExploreBg 形式で記載
        private static readonly string[] JSON_URL_LIST = new [] {

            "json/battleStaticBattleParam",
            "json/battleHitTypeParam",
        };

        // 各URLの分類「ID」
        private enum JSON_URL_TYPE {

            /// <summary>
            /// CreateDic casts its index to this enum, so the member order must match
            /// JSON_URL_LIST: position 0 feeds the static parameters and position 1 the hit types.
            /// </summary>
            STATIC_BATTLE_PARAM,    // バトルの静的パラメータ
            HIT_TYPE_PARAM,         // ヒットタイプの補正値
        };
        #endregion

        //=============================================================================
        //
        //  ReadParam
        //
        //=============================================================================

        #region ReadParam

        #region メンバ変数

        // 各辞書群
        private Dictionary<StaticParamType.ID, StaticBattleParamData> dicStaticBattleParam_ = 
            new Dictionary<StaticParamType.ID, StaticBattleParamData>();

        /// <summary>
        /// Keyed by the hitType each HitTypeParamData returns from GetKey, which is read from the
        /// row's name field.
        /// </summary>
        private Dictionary<HitType.ID, HitTypeParamData> dicHitTypeParam_ = 
            new Dictionary<HitType.ID, HitTypeParamData>();
        
        #endregion //メンバ変数

        #region static系

        //-----------------------------------------------------------------------------
        /// <summary>
        /// バトルの静的パラメータ群の取得
        /// </summary>
        /// <param name="_type">取得したい静的パラメータタイプ</param>
        /// <returns>指定したパラメータ群の</returns>
        //-----------------------------------------------------------------------------
        public static StaticBattleParamData GetStaticBattleData( StaticParamType.ID _type ) {

            // A new StaticBattleParamData has TYPE_NULL and an empty listParam. It serves both as
            // the no-manager result and as the fallback for an unknown type.
            var retData = new StaticBattleParamData();

            var ins = BattleDataManager.instance;

            if( null == ins ) {
                return retData;
            }

            retData = ins.dicStaticBattleParam_.SafeGetValue( _type, retData );

            return retData;
        }

        public static bool GetStaticBattleData( StaticParamType.ID _type, ref StaticBattleParamData _ret ) {

            // _ret is overwritten in every case. The result is true only when the entry's type is
            // not TYPE_NULL.
            _ret = GetStaticBattleData( _type );

            return ( !_ret.IsNull() );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// ダメージ値の大小レベルを取得
        /// </summary>
        /// <param name="_dmg">レベルを取得したいダメージ値</param>
        /// <returns>戻り値 : ダメージ値の大小レベル</returns>
        //-----------------------------------------------------------------------------
        public static int GetDmgPowLv( int _dmg ) {

            // The thresholds are read in ascending order. The result is the index of the first
            // threshold greater than _dmg, or the threshold count if none is greater.
            var listP = GetStaticBattleData( StaticParamType.ID.DMG_POW_LV ).listParam;
            var i = 0;
            // Example with thresholds [100, 500, 1000]: 50 gives 0, 450 gives 1, 500 gives 2 and
            // 1000 gives 3, because equality does not stop the loop. With no thresholds the result
            // is 0.
            for ( ; i < listP.Count; ++i ) {
                if ( _dmg < listP[i] ) {
                    break;
                }
            }

            return i;
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// ヒットタイプパラメータの取得
        /// </summary>
        /// <param name="_hitType">取得するヒットタイプのID</param>
        /// <returns>ヒットタイプのパラメータ</returns>
        //-----------------------------------------------------------------------------
        public static HitTypeParamData GetHitTypeParamData( HitType.ID _hitType ) {

            // An empty HitTypeParamData has hitType NULL and both rates at 0.0, so the rate
            // helpers below return 0 when there is no manager.
            var retData = new HitTypeParamData();

            var ins = BattleDataManager.instance;

            if( null == ins ) {

                return retData;
            }

            retData = ins.dicHitTypeParam_.SafeGetValue( _hitType, retData );

            return retData;
        }

        public static bool GetHitTypeParamData( HitType.ID _hitType, ref HitTypeParamData _ret ) {

            _ret = GetHitTypeParamData( _hitType );

            return ( !_ret.IsNull() );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// ヒットレートの取得
        /// </summary>
        /// <param name="_hitType">ヒットタイプ</param>
        /// <returns>ヒットレート</returns>
        //-----------------------------------------------------------------------------
        public static float GetHitTypeHitRate( HitType.ID _hitType ) {

            // There is no existence check; the rate comes from whatever GetHitTypeParamData
            // returns, which is 0.0 for an empty instance.
            return GetHitTypeParamData( _hitType ).hitRate;
        }
        //-----------------------------------------------------------------------------
        /// <summary>
        /// ダメージ補正値の取得
        /// </summary>
        /// <param name="_hitType">ヒットタイプ</param> 
        /// <returns>ダメージ補正値</returns>
        //-----------------------------------------------------------------------------
        public static float GetHitTypeDmgRate( HitType.ID _hitType ) {

            // Follows the same rule as GetHitTypeHitRate, for dmgRate.
            return GetHitTypeParamData( _hitType ).dmgRate;
        }
        #endregion //Static系

        #endregion

        //=============================================================================
        //
        //  生成・削除
        //
        //=============================================================================

        #region 生成・削除
        //-----------------------------------------------------------------------------
        /// <summary>
        /// 各辞書の生成
        /// </summary>
        /// <param name="_idx">URL種類</param>
        /// <param name="_listJson">辞書情報</param>
        //-----------------------------------------------------------------------------
        protected override void CreateDic( int _idx, List<object> _listJson ) {

            // Indices with no case reach default and leave both dictionaries untouched.
            switch ( (JSON_URL_TYPE)_idx ) {

            case JSON_URL_TYPE.STATIC_BATTLE_PARAM:		// バトルの静的パラメータ
                CreateParamData( dicStaticBattleParam_, _listJson );
                break;

            case JSON_URL_TYPE.HIT_TYPE_PARAM:			// ヒットタイプ
                CreateParamData( dicHitTypeParam_, _listJson );
                break;

            default:
                break;
            }
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 生成した辞書の種類が多いゆえ、不備がないか確認する
        /// </summary>
        /// <param name="_dic">各辞書</param>
        //-----------------------------------------------------------------------------
        [System.Diagnostics.Conditional( "ENABLE_VERIFY_DIC" )]
        private void VerifyDic( Dictionary<StaticParamType.ID, StaticBattleParamData> _dic ) {
        }

        [System.Diagnostics.Conditional( "ENABLE_VERIFY_DIC" )]
        private void VerifyDic( Dictionary<HitType.ID, HitTypeParamData> _dic ) {
        }
        #endregion //生成・削除

        #region ParamManagerBase

        //-----------------------------------------------------------------------------
        // Name: GetURL
        // Desc: コンフィグURLリストを取得
        //-----------------------------------------------------------------------------
        protected override string[] GetURL() {

            // Hands back the JSON path list that CreateDic's index refers to.
            return JSON_URL_LIST;
        }
        #endregion //ParamManagerBase
    }
}
