/*
 * Keeps background parameters from json/bgParam in a dictionary keyed by background ID. CreateDic
 * passes the rows of that single file to CreateParamData, and GetBgParam looks entries up through
 * the singleton. With no manager, the lookup returns an empty BgParamData whose IsNull is true,
 * and the bool overload turns that into false.
 */
using System.Collections.Generic;
using UnityEngine;

using SolviVik;

namespace Sollanex {
    public class BgDataManager : ParamDataManagerBase<BgDataManager> {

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
        // json/bgParam 形式で記載
        private static readonly string[] JSON_URL_LIST = new [] {

            "json/bgParam",
        };

        // 各URLの分類「ID」
        private enum JSON_URL_TYPE {

            /// <summary>
            /// BG_PARAM is 0, the position of json/bgParam in JSON_URL_LIST; CreateDic relies on
            /// this match.
            /// </summary>
            BG_PARAM,                   // 背景パラメータ
        };

        #endregion

        //=============================================================================
        //
        //  ReadParam
        //
        //=============================================================================

        #region ReadParam

        #region メンバ変数

        // 背景IDで保持用の辞書
        private Dictionary<string, BgParamData> dicBgParam_ = 
            new Dictionary<string, BgParamData>();
        #endregion //メンバ変数

        #region static系

        //-----------------------------------------------------------------------------
        /// <summary>
        /// 背景パラメータの取得
        /// </summary>
        /// <param name="_bgID">取得したいID</param>
        /// <returns>指定したIDの背景パラメータ</returns>
        //-----------------------------------------------------------------------------
        public static BgParamData GetBgParam( string _bgID ) {

            // The empty instance has an empty bgID, so IsNull on it is true.
            var retData = new BgParamData();

            var ins = BgDataManager.instance;

            // With no manager instance, the empty instance is returned instead of null.
            if( null == ins ) {
                return retData;
            }

            // Keys are the bgID values returned by BgParamData.GetKey; an unknown ID gives back
            // the empty instance passed as the fallback.
            retData = ins.dicBgParam_.SafeGetValue( _bgID, retData );

            return retData;
        }

        public static bool GetBgParam( string _bgID, ref BgParamData _ret ) {

            // _ret is replaced even on failure; a true result means the entry has a non-empty
            // bgID.
            _ret = GetBgParam( _bgID );

            return ( !_ret.IsNull() );
        }
        #endregion //static系

        #endregion //ReadParam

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

            // Indices other than BG_PARAM have no case and are ignored.
            switch( (JSON_URL_TYPE)_idx ) {

            case JSON_URL_TYPE.BG_PARAM:		// 背景パラメータ
                CreateParamData( dicBgParam_, _listJson );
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
        private void VerifyDic( Dictionary<string, BgParamData> _dic ) {
        }
        #endregion //生成・削除

        #region ParamManagerBase

        //-----------------------------------------------------------------------------
        // Name: GetURL
        // Desc: コンフィグURLリストを取得
        //-----------------------------------------------------------------------------
        protected override string[] GetURL() {

            // Returns the JSON path list for this manager, which has one entry.
            return JSON_URL_LIST;
        }
        #endregion //ParamManagerBase
    }
}
