namespace Sollanex {
	/// <summary>
	/// 行動ログ種別. NetworkManager.Request_Log sends the value as the "action" text ("1", ...).
	/// </summary>
	public static class LogActionCode {
		//定義データ.
		public enum ID {
			ACTION_NULL			= 0,
			SCENE_TRANSITION	= 1,	//シーン遷移 (SceneTransitionDetail).
			PRESS_BUTTON		= 2,	//ボタン押下 (PressButtonDetail).
			FIRST_TITLE_CALL	= 3,	//初回タイトル表示 (詳細なし).
			OPENING_DEMO		= 4,	//オープニングデモ (OpeningDemoDetail).
			TUTORIAL_BATTLE		= 5,	//チュートリアルバトル (TutorialBattleDetail).
			TUTORIAL_END		= 6,	//チュートリアル終了 (詳細なし).
		}
	}
}
