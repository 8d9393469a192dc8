namespace Sollanex
{
	/// <summary>
	/// Tween groups that the common shop windows set on their UIPlayTweenCtrlBase (as
	/// UIWindowBase.UI_TWEEN_GROUP_OPEN / _CLOSE).
	/// </summary>
	public static class UICommonPlayTweenCtrl
	{
		public enum TWEEN_GROUP { GROUP_CLOSE = 1, GROUP_OPEN = 2 }
	}
}
