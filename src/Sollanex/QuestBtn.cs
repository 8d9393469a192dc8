/*
 * Quest selection button. Next stores its stage, if one was set, and the selected quest's ID in
 * Work.quest, then advances QuestSequence toward the main menu background. Prev steps back.
 */
using SolviVik;
using UnityEngine;


namespace Sollanex {
//****************************************************************

	[RequireComponent(typeof(UIBtn))]
	public class QuestBtn : UIBtnBase {
//============================================================

		private	StageID.ID	stageID_;

//============================================================
		
		public QuestBtn() {
			// NOP
		}


		protected override void Awake() {
			base.Awake();
			
			isEnableBtn = true;
		}


		public void Next() {
			// Without an assigned stage, the earlier selection in Work.quest is kept and only the
			// sequence advances.
			if( stageID_ != StageID.ID.STAGE_ID_NULL ) {
				Work.quest.selectedStageID	= stageID_;
				Work.quest.selectedQuestID	= Work.quest.selectedQuest.questID;
			}
			
			QuestSequence.NextSequence(
				Work.quest.selectedQuestID ,
				(int)QuestBG.ID.MAIN_MENU
			);
		}


		public void Prev() {
			QuestSequence.PrevSequence();
		}

		public StageID.ID stageID { set { stageID_ = value; } }
	}
}
