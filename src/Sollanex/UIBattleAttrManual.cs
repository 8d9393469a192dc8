/*
 * Opens a single-instance window from a prefab and places it at caller-given coordinates. Open
 * stores x and y in the UI parameters and hands them to UIManager.CreateUI, which returns the
 * director id. When UpdateInit later runs, CreateUI reads those values back and moves the window
 * before the base initialisation continues.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// UI戦闘属性マニュアル
	/// </summary>
	public class UIBattleAttrManual : UIWindowBase
	{
		/// <summary>
		/// UIウィンドウファイル
		/// </summary>
		private static string UI_FILE = "Prefab/ui/window/PH_window_element";

		/// <summary>
		/// Awak関数
		/// </summary>
		protected override void Awake ()
		{
		}
		
		// Use this for initialization
		protected override void Start () 
		{
			base.Start();
		}
		/// <summary>初期化</summary>
		protected override void UpdateInit()
		{
			// CreateUI runs before the base step, so the window is active and positioned before
			// base initialisation proceeds.
			CreateUI();
		
			base.UpdateInit();
		}
		
		/// <summary>オープン</summary>
		protected override void UpdateOpen()
		{
			base.UpdateOpen();
		}
		
		/// <summary>クローズ</summary>
		protected override void UpdateClose()
		{
			base.UpdateClose();
		}
		
		/// <summary>
		/// 作成
		/// </summary>
		private void CreateUI()
		{
			setActiveUI = true;

			// These are the "x" and "y" entries that Open stored as floats.
			transform.SetLocalPositionX( (float)ImpOperator.Cast(param["x"]) );
			transform.SetLocalPositionY( (float)ImpOperator.Cast(param["y"]) );
		}
		/// <summary>
		/// 生成
		/// </summary>
		/// <returns>UIディレクタID</returns>
		public static int Open(float _x, float _y)
		{
			//------------------------------------
			UIParam param = new UIParam();
			param.Init(UIName.ID.BATTLE_ATTR_MANUAL,
					   UI_FILE,
					   typeof(UIBattleAttrManual),
					   "panel20_UI",
					   null);
			param.param_["x"] = _x;
			param.param_["y"] = _y;
			
			//------------------------------------
			// 汎用的なUIパラメータ以外の設定
			param.isMulti_ = false;
			param.isUseGoUI_ = true;
			return UIManager.CreateUI(param);
		}		
	}
}
