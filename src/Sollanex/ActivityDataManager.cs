/*
 * Holds activity parameters from json/activityParam in a dictionary keyed by activity ID and
 * serves them through static lookups. GetURL supplies the single JSON path, and CreateDic, given
 * that path's index, passes the rows to CreateParamData to fill dicActivityParam_. Every static
 * getter reads through the singleton instance. When there is no instance, a getter returns an
 * empty object or an empty collection instead of null. Callers that must tell a missing ID from a
 * real one use the bool overload of GetActivityParam, which checks IsNull on the result.
 */
using UnityEngine;
using System.Collections.Generic;

using SolviVik;
using Sollanex;

/*
 * [summary]
 * * アクティビティに関するJsonデータを取り扱うマネージャ
 * 
 * json/activityParamから、
 * アクティビティのIDコードを検索し、有効データの場合のみパラメータを渡します。
 */

namespace Sollanex {
    public class ActivityDataManager : ParamDataManagerBase<ActivityDataManager> {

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
        // json/activityParamと記載する
        private static readonly string[] JSON_URL_LIST  = new []  {
            "json/activityParam"
        };

        // 各URLの分類「ID」
        private enum JSON_URL_TYPE {

            /// <summary>
            /// ACTIVITY_PARAM has value 0, matching the only entry in JSON_URL_LIST.
            /// </summary>
            ACTIVITY_PARAM, // アクティビティパラメータ
        };

        #endregion //Json取得系

        //=============================================================================
        //
        //  ReadFile
        //
        //=============================================================================

        #region ReadFile

        #region メンバ変数

        // アクティビティパラメータのマネージャ
        private Dictionary<string, ActivityParamData> dicActivityParam_
            = new Dictionary<string, ActivityParamData>();
        #endregion //メンバ変数

        #region static系

        //-----------------------------------------------------------------------------
        /// <summary>
        /// アクティビティパラメータ群の取得
        /// </summary>
        /// <param name="_activityID">取得したいID</param>
        /// <returns>指定したIDの列挙子</returns>
        //-----------------------------------------------------------------------------
        public static ActivityParamData GetActivityParam( string _activityID ) {
            
            // Starts from an empty instance. Its id is empty after Init, so IsNull() on it is true
            // and callers can detect a missing activity.
            var retData = new ActivityParamData();

            var ins = ActivityDataManager.instance;

            // Without a live manager, the empty instance is returned instead of null.
            if( null == ins ) {
                return retData;
            }

            // The empty instance is passed as the fallback argument, so an unknown ID gives back
            // an object whose IsNull() is true.
            retData = ins.dicActivityParam_.SafeGetValue( _activityID, retData );

            return retData;
        }

        public static bool GetActivityParam( string _activityID, ref ActivityParamData _ret ) {

            // _ret is overwritten even when false is returned. The result is true only when the
            // entry found has a non-empty id.
            _ret = GetActivityParam( _activityID );

            return ( !_ret.IsNull() );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// アクティビティIDリスト群の取得
        /// </summary>
        /// <returns>マネージャがもっているアクティビティのIDリスト</returns>
        //-----------------------------------------------------------------------------
        public static List<string> GetActivityIDList() {

            // With no instance an empty list comes back, so callers can iterate without a null
            // check.
            ActivityDataManager ins = ActivityDataManager.instance;

            if( ins == null ) {
                return new List<string>();
            }

            // The list is a new copy of the current keys, so adding or removing items in it does
            // not change the manager's dictionary.
            return new List<string>(
                ins.dicActivityParam_.Keys );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// アクティビティパラメータリスト群の取得
        /// </summary>
        /// <returns>マネージャがもっているアクティビティのパラメータリスト</returns>
        //-----------------------------------------------------------------------------
        public static List<ActivityParamData> GetActivityParamList() {

            ActivityDataManager ins = ActivityDataManager.instance;

            if( ins == null ) {
                return new List<ActivityParamData>();
            }

            // The new list holds references to the stored ActivityParamData objects. The list is
            // separate, but the objects in it are shared with the dictionary.
            return new List<ActivityParamData>(
                ins.dicActivityParam_.Values );
        }

        //-----------------------------------------------------------------------------
        /// <summary>
        /// アクティビティパラメータを配列で取得
        /// </summary>
        /// <returns>マネージャがもっているアクティビティのパラメータ配列</returns>
        //-----------------------------------------------------------------------------
        public static ActivityParamData[] ActivityParamValues() {

            // The list is built first and then copied into an array, so with no manager this
            // yields an empty array, not null.
            return GetActivityParamList().ToArray();
        }
        #endregion //static系

        #endregion //ReadFile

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

            // The index is cast to JSON_URL_TYPE. An index with no matching case falls through and
            // leaves the dictionary untouched.
            switch( (JSON_URL_TYPE)_idx ) {

            case JSON_URL_TYPE.ACTIVITY_PARAM:
                CreateParamData( dicActivityParam_, _listJson );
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
        private void VerifyDic( Dictionary<string, ActivityParamData> _dic ) {

            // Because of the Conditional attribute, calls to this method are compiled only when
            // ENABLE_VERIFY_DIC is defined. Each valid id is added to typ2cnt, and Dictionary.Add
            // throws ArgumentException if the same id appears twice.
            Dictionary<string, int> typ2cnt = new Dictionary<string, int>();

            typ2cnt.Clear();

            foreach( var param in _dic.Values ) {

                // Entries whose id is null or empty are skipped and never reach typ2cnt.
                if( param.IsNull() ) {
                    continue;
                }

                typ2cnt.Add(
                    param.id,
                    0
                );
            }
        }
        #endregion //生成・削除

        #region ParamManagerBase

        //-----------------------------------------------------------------------------
        /// <summary>
        /// コンフィグURLリストを取得
        /// </summary>
        /// <returns>インタフェースを継承したマネージャで指定するURL情報</returns>
        //-----------------------------------------------------------------------------
        protected override string[] GetURL() {

            // Hands back the JSON path list that CreateDic's index refers to.
            return JSON_URL_LIST;
        }
        #endregion //ParamManagerBase
    }
}
