namespace Sollanex {
	/// <summary>
	/// UIパネルの深度. Layers from the back: background, game, UI, UI over UI. A blocker at
	/// BG-1 lets everything through, UI-1 blocks what lies under the UI, UI+1 blocks everything.
	/// </summary>
	public static class UIDepth {
		public static class PANEL {
			public const int BG		= 0;	//背景.
			public const int GAME	= 10;	//ゲーム.
			public const int UI		= 20;	//UI (panel20_UI).
			public const int UI_2	= 30;	//UIの上のUI.
		}
	}
}
