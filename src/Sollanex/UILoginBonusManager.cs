/*
 * Picks the login bonus screen by the bonus data's UI type, adds the 7-day or 28-day subclass
 * under panel20_UI and starts it through CreateUI. For any other UI type nothing is created and
 * null is returned.
 */
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// ログインボーナス管理クラス.
	/// </summary>
	public class UILoginBonusManager {
		public static UILoginBonus Create(int _depth, bool _isFade, string _bonusID, string _loginBonusID) {
			GameObject panel20 = GameObject.Find("panel20_UI");
			DailyBonusParamData data = DailyBonusDataManager.GetDailyBonusParam(_loginBonusID);
			UILoginBonus setup = null;
			switch(data.uiType) {
			case DailyBonusUIType.ID.TYPE_7DAYS:
				setup = NGUITools.AddChild<UILoginBonus_7>(panel20);
				break;

			case DailyBonusUIType.ID.TYPE_28DAYS:
				setup = NGUITools.AddChild<UILoginBonus_28>(panel20);
				break;
			}
			if(setup != null) {
				setup.name = "UILoginBonus";
				setup.CreateUI(_depth, _isFade, _bonusID, _loginBonusID);
			}
			return setup;
		}
	}
}
