namespace Sollanex {
	/// <summary>
	/// Screens of the quest selection reached from the map. QuestBtn passes MAIN_MENU as the step
	/// from the map (QUEST_SELECT) to the quest detail (QUEST_DETAIL), so it must stay 1.
	/// </summary>
	public static class QuestBG {
		public enum ID {
			NULL		= 0,	//マップ.
			MAIN_MENU	= 1,	//クエスト詳細.
		}
	}
}
