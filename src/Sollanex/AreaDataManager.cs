/*
 * Loads area and junction parameters from two JSON resources and keeps them in dictionaries keyed
 * by area ID and by junction ID. OnInitialize marks the load as in progress and starts a
 * coroutine. The coroutine requests both resources, waits frame by frame until each exists, then
 * runs Setup. Setup creates both dictionaries, fills them through SetData, and only then sets the
 * state that IsComplete reports. The static getters read the singleton instance, and the
 * dictionaries exist only after Setup, so lookups depend on loading having finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SolviVik;

/** 
 * [summary]
 * エリアパラメータ管理クラス
 */

namespace Sollanex {
    public class AreaDataManager : SingletonMonoBehaviour<AreaDataManager> {

        /// <summary>
        /// WAIT is the field's default value, so a manager whose OnInitialize has not run reports
        /// IsWaiting as true.
        /// </summary>
        private enum LOAD_STATE {
            WAIT,
            LOADING,
            COMPLETE
        }

        private const string AREA_PARAM     = "json/areaParam";
        private const string JUNCTION_PARAM = "json/junctionParam";

        // 各データ
        private Dictionary<AreaID.ID, AreaParamData> areaParam
        { get; set; }

        private Dictionary<string, JunctionParamData> junctionParam
        { get; set; }

        private LOAD_STATE LoadState;

        //=============================================================================
        //
        // 関数
        //
        //=============================================================================
        #region ファイル読み込み
        //-----------------------------------------------------------------------------------
        // Name : Setup
        // Desc : 初期化処理
        //-----------------------------------------------------------------------------------
        private void Setup() {

            // 初期化
            areaParam    = new Dictionary<AreaID.ID, AreaParamData>();
            // The dictionaries are replaced rather than cleared each time Setup runs.
            junctionParam = new Dictionary<string, JunctionParamData>();


            // Both files are parsed before LoadState becomes COMPLETE, so IsComplete does not
            // report true while a dictionary is only partly filled.
            SetData( AREA_PARAM );
            SetData( JUNCTION_PARAM );

            LoadState = LOAD_STATE.COMPLETE;
        }

        //-----------------------------------------------------------------------------------
        // Name : SetData
        // Desc : データのセット
        //-----------------------------------------------------------------------------------
        void SetData( string _url ) {

            // Expects the resource to be loaded already; InitCoroutine waits for both paths before
            // Setup calls this.
            var text  = SolviVik.ResourceManager.GetResTextAsset( _url ).text;
            var json  = new JsonData( text );
            // areaID carries across loop iterations. It holds the last area named by a row, and
            // rows without an areaID are applied to that area.
            var areaID = AreaID.ID.AREA_ID_NULL;

            foreach ( var obj in json.jsonList ) {
                // The switch is on the file path, so every row of one file goes through the same
                // case.
                switch ( _url ) {
                    case AREA_PARAM:
                        var dataPool = new AreaBaseParamData();
                        dataPool.SetByObject( obj as Dictionary<string, object> );

                        // エリアの基本情報の場合
                        if ( dataPool.areaID != AreaID.ID.AREA_ID_NULL ) {
                            // A row that names an area starts that area's entry; SafeAddDictionary
                            // is given a new empty AreaParamData for the ID.
                            areaID = dataPool.areaID;

                            var param = new AreaParamData();
                            dataPool.SafeAddDictionary( areaParam, areaID, param );
                        }

                        // Example: a row [areaID A, TYPE_PARAM] followed by a row [blank areaID,
                        // TYPE_STAGE, param1 1, param2 S] both land in areaParam[A], and the
                        // second appends S to A's stageList. If the file's first row has no
                        // areaID, this indexer looks up AREA_ID_NULL and throws
                        // KeyNotFoundException unless that key is present.
                        areaParam[areaID].SetData( dataPool );
                        break;

                    case JUNCTION_PARAM:
                        var dataParam = new JunctionParamData();
                        dataParam.SetByObject( obj as Dictionary<string, object> );

                        // Junction rows stand alone; each is stored under its own junctionID.
                        dataParam.SafeAddDictionary( junctionParam, dataParam.junctionID, dataParam );

                        break;
                }
            }
        }
        #endregion

        #region 完了状態返却
        // 初期化が終了しているかどうか
        public static bool IsComplete() {
            AreaDataManager self = SingletonMonoBehaviour<AreaDataManager>.instance;
            if ( self == null )
                return false;

            // Returns false both before OnInitialize and while the coroutine is still waiting.
            return ( self.LoadState == LOAD_STATE.COMPLETE );
        }

        // 初期化待機状態かどうか
        public static bool IsWaiting() {
            AreaDataManager self = SingletonMonoBehaviour<AreaDataManager>.instance;
            if ( self == null )
                return false;

            return ( self.LoadState == LOAD_STATE.WAIT );
        }
        #endregion

        #region 初期化
        //-----------------------------------------------------------------------------------
        // Name : OnInitialize
        // Desc : 初期化処理
        //-----------------------------------------------------------------------------------
        public override void OnInitialize() {
            // The state moves to LOADING at once, so IsWaiting turns false before the resources
            // arrive.
            LoadState = LOAD_STATE.LOADING;
            StartCoroutine( InitCoroutine() );
        }


        //-----------------------------------------------------------------------------
        /// <summary>
        /// コルーチン関数
        /// </summary>
        private IEnumerator InitCoroutine() {

            ResourceManager.Load( AREA_PARAM );
            ResourceManager.Load( JUNCTION_PARAM );
            // yield return 0 resumes on the next frame, so these loops poll once per frame until
            // each resource exists.
            while ( !ResourceManager.IsExist( AREA_PARAM ) )
                yield return 0;
            while ( !ResourceManager.IsExist( JUNCTION_PARAM ) )
                yield return 0;

            // マネージャ作成
            Setup();
        }
        #endregion

        //=============================================================================
        //
        // 静的関数
        //
        //=============================================================================
        #region AreaParamData取得
        // AreaParamDataを取得
        public static AreaParamData GetAreaParam( AreaID.ID _areaID ) {
            // Returns an empty AreaParamData, whose IsNull is true, when the instance or the ID is
            // missing.
            var param = new AreaParamData();
            GetAreaParam( _areaID, ref param );

            return param;
        }

        // AreaParamDataを取得
        public static bool GetAreaParam( AreaID.ID _areaID, ref AreaParamData _ret ) {

            AreaDataManager self = SingletonMonoBehaviour<AreaDataManager>.instance;
            if ( self == null ) {
                _ret = new AreaParamData();
                return false;
            }

            // areaIDに対応するパラメータの取得
            if ( !self.areaParam.TryGetValue( _areaID, out _ret ) ) {
                _ret = new AreaParamData();
                return false;
            }

            return true;
        }

        // 全areaParamData取得
        public static AreaParamData[] AreaParamValues() {


            AreaDataManager self = SingletonMonoBehaviour<AreaDataManager>.instance;
            // Returns null, not an empty array, when there is no instance.
            if ( self == null )
                return null;

            // The array is sized from the current count and filled by CopyTo. It holds the same
            // AreaParamData objects as the dictionary.
            AreaParamData[] listAreaParam = new AreaParamData[self.areaParam.Values.Count];

            // 値をコピー
            self.areaParam.Values.CopyTo( listAreaParam, 0 );

            // 戻り値
            return listAreaParam;
        }

        // 全areaID取得
        public static List<AreaID.ID> GetAllAreaID() {
            var setAreaID = new List<AreaID.ID>();

            // Reads the instance and its dictionary without a null check, so this needs the
            // manager to exist and Setup to have run.
            foreach ( var v in SingletonMonoBehaviour<AreaDataManager>.instance.areaParam.Keys ) {
                setAreaID.Add( v );
            }

            return setAreaID;
        }
        #endregion

        #region JunctionParamData取得
        // JunctionParamDataを取得
        public static JunctionParamData GetJunctionParam( string _junctionID ) {
            var param = new JunctionParamData();
            // TryGetValue overwrites param with null on a miss, so an unknown junction ID yields
            // null, not the empty instance created above.
            SingletonMonoBehaviour<AreaDataManager>.instance.junctionParam.TryGetValue( _junctionID, out param );
            return param;
        }

        // 全junctionParamData取得
        public static List<JunctionParamData> GetAllJunctionParam() {
            var setJunctionParam = new List<JunctionParamData>();

            // Has the same precondition as GetAllAreaID. The list holds the stored objects, not
            // copies.
            foreach ( var v in SingletonMonoBehaviour<AreaDataManager>.instance.junctionParam.Values ) {
                setJunctionParam.Add( v );
            }

            return setJunctionParam;
        }

        // 全junctionID取得
        public static List<string> GetAllJunctionID() {
            var setJunctionID = new List<string>();

            // Returns a new list, so changes to it leave the junction dictionary unchanged.
            foreach ( var v in SingletonMonoBehaviour<AreaDataManager>.instance.junctionParam.Keys ) {
                setJunctionID.Add( v );
            }

            return setJunctionID;
        }
        #endregion
    }
}
