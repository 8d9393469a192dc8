/*
 * Wraps one row of json/areaParam: the row's areaID and type, plus its param1, param2 and later
 * values in order. AreaDataManager reads each area row through this class, and
 * AreaParamData.SetData picks fields from it according to dataType. The positional properties give
 * the params different meanings for different row types.
 */
using System;
using System.Collections.Generic;

using SolviVik;

/** 
 * [summary]
 * areaParamJson保有型
 */

namespace Sollanex {
    public class AreaBaseParamData : ParamDataBase {

        /// <summary>
        /// These are indices into generalParameter, and the values repeat. A TYPE_PARAM row uses
        /// slots 0 to 2 for area type, name and BG ID. A TYPE_STAGE row uses slot 0 for the stage
        /// number and slot 1 for the stage ID.
        /// </summary>
        private enum ID {

            AREA_TYPE       = 0,    // エリア種別ID
            AREA_NAME       = 1,    // エリアタイプ
            AREA_BG_ID      = 2,    // BG ID
            STAGE_NUMBER    = 0,
            STAGE_ID        = 1
        }

        private List<string> generalParameter = new List<string>();

        public AreaBaseParamData() {
            areaID   = AreaID.ID.AREA_ID_NULL;
            dataType = string.Empty;
        }

        public override void SetByObject( Dictionary<string, object> _obj ) {

            dic = _obj;
            // A blank areaID leaves areaID at AREA_ID_NULL. AreaDataManager treats that as meaning
            // the row belongs to the last area a row named.
            if ((string)GetData( "areaID" ) != string.Empty) {
                areaID = AreaID.NAME_TO_ID( (string)GetData("areaID") );
            }

            dataType = (string)GetData( "type" );

            // Collects param1, param2 and so on, stopping at the first missing key, so a gap ends
            // the list.
            for ( int i = 1; IsValidKey( "param" + i ); i++ )
                generalParameter.Add( (string)GetData( "param" + i ) );
            
        }

        public bool IsNull() {
            return ( areaID == AreaID.ID.AREA_ID_NULL );
        }

        public AreaType.ID areaType {
            // Each of these getters indexes generalParameter directly, so the row needs enough
            // params. For example, reading slot 2 from a row with two params throws
            // ArgumentOutOfRangeException.
            get { return AreaType.NAME_TO_ID( generalParameter[(int)ID.AREA_TYPE] ); }
        }

        public string areaName {
            get { return ( String )ImpOperator.Cast( generalParameter[(int)ID.AREA_NAME] ); }
        }

        public string bgID {
            get { return ( String )ImpOperator.Cast( generalParameter[(int)ID.AREA_BG_ID] ); }
        }

        public int stageIndex {
            get {
                // Read only on TYPE_STAGE rows, where slot 0 holds the stage number rather than
                // the area type.
                return (int)ImpOperator.Cast( generalParameter[(int)ID.STAGE_NUMBER] );
            }
        }

        public StageID.ID stageID {
            get {
                return StageID.NAME_TO_ID( (string)ImpOperator.Cast(generalParameter[(int)ID.STAGE_ID] ) );
            }
        }

        public AreaID.ID areaID { get; private set; }
        public string dataType { get; private set; }
    }
}
