namespace Sollanex
{
	/// <summary>
	/// Depths of a window's event blocker (UIEventInvalidObj) among the widgets of the window's panel.
	/// </summary>
	public static class UIInvalidObj
	{
		public static class WATCH_ID
		{
			/// <summary>The first layer: above the panel's background, below the window shown over it.</summary>
			public const int UI_LAYER_1 = 1;
		}
	}
}
