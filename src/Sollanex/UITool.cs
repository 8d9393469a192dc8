namespace Sollanex
{
	/// <summary>
	/// Tween groups of the menu panels that slide up to open and down to close (as
	/// UIWindowBase.UI_TWEEN_GROUP_OPEN / _CLOSE).
	/// </summary>
	public static class UITool
	{
		public enum UpDown { DOWN = 1, UP = 2 }
	}
}
