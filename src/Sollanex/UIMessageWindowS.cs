/*
 * Opens a smaller message window that behaves like UIMessageWindow but uses its own prefab and is
 * registered under MESSAGE_WINDOW_S.
 */
namespace Sollanex {
  public class UIMessageWindowS : UIMessageWindow {

	private static readonly string UI_MESSAGE_WINDOW_S_FILE = "Prefab/ui/window/PH_window_00";

	/// <summary>
	/// This has the same signature as the base Open, so it hides it, and the call below resolves to
	/// this class's positional overload.
	/// </summary>
	public static int Open(BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2 = "", SolviVik.EventBase.EventCB _eventCB = null) {
	  return Open(0f, 0f, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, true, _eventCB);
	}
	public static int Open(float _x, float _y, BTN_MODE _btnMode, string _strTitle, string _strText, string _strBtn1, string _strBtn2, bool _isUseFade, SolviVik.EventBase.EventCB _eventCB) {
	  UIParam uiP = new UIParam();
	  uiP.Init(UIName.ID.MESSAGE_WINDOW_S, UI_MESSAGE_WINDOW_S_FILE, typeof(UIMessageWindowS), "panel20_UI", null);
	  // This uses the short Open_ form, so depthFirst is 0 and a click on the fade does not act as
	  // a press.
	  uiP = Open_(uiP, _x, _y, _btnMode, _strTitle, _strText, _strBtn1, _strBtn2, true, _isUseFade, _eventCB);

	  return UIManager.CreateUI(uiP);
	}
  }
}
