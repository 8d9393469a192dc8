/*
 * Unlocks quest stages by walking the junction table from AreaDataManager, where each entry links
 * a parent stage to a child stage. CheckJunction applies every entry: "always" links open a locked
 * child outright, "clear" links mark it OPEN_NOW once the parent and a stage named in the entry's
 * parameters are cleared, and "bonus" links change nothing.
 */
using System.Collections.Generic;

namespace Sollanex
{
	public class QuestJunctionManager
	{
		/////////////////////////////////////////////////////
		///	public method
		/////////////////////////////////////////////////////
		// constructor
		public QuestJunctionManager ()
		{
		}

		/// <summary>
		/// Returns the parent from the first entry whose childID matches, or STAGE_ID_NULL when
		/// none does, including an empty table.
		/// </summary>
		public static StageID.ID GetParent( StageID.ID _childID )
		{
			List<JunctionParamData> allPrm = AreaDataManager.GetAllJunctionParam() ;

			foreach( JunctionParamData data in allPrm ) {
				if( data.childID == _childID ) {
					return data.parentID ;
				}
			}

			return StageID.ID.STAGE_ID_NULL ;
		}

		public static void CheckJunction()
		{
			List<JunctionParamData> allPrm = AreaDataManager.GetAllJunctionParam() ;

			foreach( JunctionParamData data in allPrm ) {
				SwitchProc( data ) ;
			}
		}

		/////////////////////////////////////////////////////
		///	private method
		/////////////////////////////////////////////////////
		private static void SwitchProc( JunctionParamData _juncData )
		{
			switch( _juncData.type ) {
				case LinkType.ID.LINK_TYPE_ALWAYS:
				{
					StageWork work = Work.quest.GetStageWork( _juncData.childID ) ;
					// Only locked children change, so stages already opened or cleared keep their
					// state.
					if( work.IsLock() == true ) {
						work.stageState = StageWork.STATE.OPEN ;
					}
				}
				break ;
			
				case LinkType.ID.LINK_TYPE_CLEAR:
				{
					// The first parameter is a stage name, converted to the extra stage that must
					// also be cleared.
					ProcClear( _juncData.parentID, StageID.NAME_TO_ID( _juncData.paramList[0] ), _juncData.childID ) ;
				}
				break ;
			
				case LinkType.ID.LINK_TYPE_BONUS:
				{  }
				break ;
			}
		}

		private static void ProcClear( StageID.ID _parentID, StageID.ID _targetID, StageID.ID _childID )
		{
			StageWork parentWork = Work.quest.GetStageWork( _parentID ) ;
			StageWork targetWork = Work.quest.GetStageWork( _targetID ) ;
			StageWork childWork  = Work.quest.GetStageWork( _childID ) ;

			// If either stage is not cleared, or the child is already unlocked, the child's state
			// stays as it is.
			if( parentWork.IsClear() == true && targetWork.IsClear() == true && childWork.IsLock() == true ) {
				childWork.stageState = StageWork.STATE.OPEN_NOW ;
			}
		}
	}
}
