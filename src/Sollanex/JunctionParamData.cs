/*
 * Holds one junctionParam row: the junction ID, the parent and child stage IDs, a link type, and
 * string params read from param1 onward. AreaDataManager stores each instance under its
 * junctionID.
 */
using System.Collections.Generic;

using SolviVik;

/** 
 * [summary]
 * junctionParamマネージャ
 */

namespace Sollanex {
    public class JunctionParamData : ParamDataBase {

        public JunctionParamData() {
            junctionID      = string.Empty;
            parentID        = StageID.ID.STAGE_ID_NULL;
            childID         = StageID.ID.STAGE_ID_NULL;
            type            = LinkType.ID.LINK_TYPE_NULL;
            paramList       = new List<string>();
        }

        public override void SetByObject( Dictionary<string, object> _obj ) {
            // dic is assigned first, because the reads below go through GetData and IsValidKey.
            dic = _obj;

            junctionID  = (string)GetData( "junctionID" );
            parentID    = GetData<StageID.ID>( "parent", parentID );
            childID     = GetData<StageID.ID>( "child", childID );
            type        = GetData<LinkType.ID>( "type", type );

            // Stops at the first missing paramN key. paramList is not cleared here, so it starts
            // from the constructor's empty list.
            for ( int i = 1; IsValidKey( "param" + i ); i++ )
                paramList.Add( (string)GetData( "param" + i ) );
        }

        public bool IsNull() {
            // Only an empty string counts as invalid here; the test is plain equality, not
            // IsNullOrEmpty.
            return junctionID == string.Empty;
        }

        public string junctionID { get; private set; }
        public StageID.ID parentID { get; private set; }
        public StageID.ID childID { get; private set; }
        public LinkType.ID type { get; private set; }
        public List<string>paramList { get; private set; }
    }
}
