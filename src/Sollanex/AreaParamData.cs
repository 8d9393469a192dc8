/*
 * Collects everything known about one area from the areaParam rows routed to it: the header fields
 * from a TYPE_PARAM row, and one stage ID from each TYPE_STAGE row in row order. Until a
 * TYPE_PARAM row arrives, areaID stays AREA_ID_NULL and IsNull reports true.
 */
using System.Collections.Generic;

/**
 * [summary] 
 * areaParamJson保有型
 */

namespace Sollanex {
    public class AreaParamData : ParamDataBase {

        public AreaParamData() {
            areaID   = AreaID.ID.AREA_ID_NULL;
            number   = int.Parse( AreaID.ID_TO_NUMBER( areaID ) );
            name     = string.Empty;
            bgID     = string.Empty;
            stageList = new List<StageID.ID>();
        }

        public void SetData( AreaBaseParamData _dataPool ) {
            // Rows of any other dataType reach the default case and are ignored.
            switch ( _dataPool.dataType ) {

                // エリアのジャンル
                case "TYPE_PARAM":
                    SetAreaData( _dataPool.areaID, _dataPool.areaType, _dataPool.areaName, _dataPool.bgID );
                    break;

                // ステージのIDを利用した動的な処理
                case "TYPE_STAGE":
                    // The stage ID is appended before the check, so no error is logged only when
                    // stageIndex equals the new list length. For example, the third stage row
                    // needs stageIndex 3, and after a skipped row the next one logs. The entry is
                    // kept either way.
                    stageList.Add( _dataPool.stageID );

                    // 0から始まる仕様なので、ここでnullチェックはしない
                    if(stageList.Count != _dataPool.stageIndex) {
                        SolviVik.DebugUtils.LogError("该当エリアのstageID抜けがある可能性が非常に高いです");
                    }
                    break;

                default:
                    break;
            }
        }

        private void SetAreaData( AreaID.ID _areaID, AreaType.ID _type, string _name, string _bgID ) {
            areaID   = _areaID;
            type     = _type;
            name     = _name;
            // number is recomputed from the new areaID, replacing the value set in the
            // constructor.
            number   = int.Parse( AreaID.ID_TO_NUMBER( areaID ) );
            bgID     = _bgID;
        }

        public bool IsNull() {
            return ( areaID == AreaID.ID.AREA_ID_NULL );
        }
        
        public AreaID.ID areaID { get; private set; }
        public AreaType.ID type { get; private set; }
        public int number { get; private set; }
        public string name { get; private set; }
        public string bgID { get; private set; }

        // stageListを動的にしてしまっているのは実際に他のエリアを参照しようとすると、一時的にnullになるので、
        // 参照しようとした時に、随時更新されるように
        public List<StageID.ID>stageList { get; private set; }

    }
}
