/*
 * Shows a text message in a window that closes itself after a set time or, if asked, on a single
 * touch. Open puts the text, lifetime and touch flag in a dictionary given to param.Init, and adds
 * x and y. CreateUI reads these from param_ into fields when UpdateInit runs. UpdateStay then adds
 * frame time to a timer each frame and compares it with the lifetime. SetMsg can replace the label
 * text later, but only once CreateUI has found the label.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;
namespace Sollanex
{
	public class UIBattleMsgWindow : UIWindowBase
	{
		//==============================
		// 変数定義
		//==============================
		/// <summary>
		/// UIウィンドウファイル
		/// </summary>
		private static string UI_FILE = "Prefab/ui/window/PH_window_02";
		
		/// <summary>
		/// 辞書データ用キー
		/// </summary>
		public static string DIC_KEY_MSG_ID  = "DIC_KEY_MSG_ID";
		public static string DIC_KEY_TIME	 = "DIC_KEY_TIME";
		public static string DIC_KEY_CLOSE_WITH_TOUCH = "DIC_KEY_CLOSE_WITH_TOUCH";
		
		private float lifeTime_;
		private float nowTIme_;
		private bool isCloseWithTouch_;

		private UILabel uiLabel_;
		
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
			CreateUI();
			
			base.UpdateInit();
		}
		
		/// <summary>オープン</summary>
		protected override void UpdateOpen()
		{
			base.UpdateOpen();
		}
		
		/// <summary>滞留</summary>
		protected override void UpdateStay()
		{
			// タップで閉じる
			if(step_.IsSubStep((int)STAY_SUB.NOP))
			{
				// Exactly one active touch is required. The timer below still runs in the same
				// frame.
				if(isCloseWithTouch_ && 1 == UICamera.touchCount)
				{
					step_.step = (int)STEP.CLOSE;
				}
				
				// Time is counted only while the stay substep is NOP.
				nowTIme_ += Time.deltaTime;

				// A lifetime of zero or less turns the timeout off. Example: lifeTime_ 2.0 closes
				// once nowTIme_ reaches 2.0. With a lifetime of 0 and touch closing off, the
				// window never closes itself.
				if(nowTIme_ >= lifeTime_ && lifeTime_ > 0.0f)
				{
					step_.step = (int)STEP.CLOSE;
				}
			}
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
			
			//テキストボックスを探す
			//とりあえず1つだけあるとみなす
			uiLabel_ = gameObject.GetComponentInChildren<UILabel>();
			
			// This unboxes, so the value must be stored as a float, as Open stores it.
			lifeTime_= (float)param_.param_[DIC_KEY_TIME];
			
			nowTIme_ = 0.0f;

			
			// The stored string is shown as given, and no message lookup happens here.
			uiLabel_.text = (string)param_.param_[DIC_KEY_MSG_ID];

			isCloseWithTouch_ = (bool)param_.param_[DIC_KEY_CLOSE_WITH_TOUCH];

			setActiveUI = false ;

			transform.SetLocalPositionX( (float)ImpOperator.Cast(param["x"]) );
			transform.SetLocalPositionY( (float)ImpOperator.Cast(param["y"]) );			
		}
		
		public void SetMsg(string _msg)
		{
			// Before CreateUI has run the label is still null, so the call is ignored.
			if(uiLabel_ == null)
			{
				return;
			}
			uiLabel_.text = _msg;
		}
		
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="_msgID">文言</param>
		/// <param name="_lifeTime">生存時間</param>
		/// <param name="_isCloseWithTouch">タップで消去するかどうか</param>
		/// <returns>UIディレクタID</returns>
		public static int Open(string _msgID,float _lifeTime,bool _isCloseWithTouch)
		{
			// Opens at local position (0, 0).
			return Open(0.0f,0.0f,_msgID,_lifeTime,_isCloseWithTouch);
		}
		
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="_x"></param>
		/// <param name="_y"></param>
		/// <param name="_msgID">文言</param>
		/// <param name="_lifeTime">生存時間</param>
		/// <param name="_isCloseWithTouch">タップで消去するかどうか</param>
		/// <returns>UIディレクタID</returns>
		public static int Open(float _x, float _y, string _msgID,float _lifeTime,bool _isCloseWithTouch)
		{
			//------------------------------------
			UIParam param = new UIParam();
			Dictionary<string,object> dic = new Dictionary<string, object>();
			dic.Add(DIC_KEY_MSG_ID,_msgID);
			dic.Add(DIC_KEY_TIME,_lifeTime);
			dic.Add(DIC_KEY_CLOSE_WITH_TOUCH,_isCloseWithTouch);
			
			param.Init(UIName.ID.BATTLE_USE_SKILL_WINDOW,
					   UI_FILE,
					   typeof(UIBattleMsgWindow),
					   "panel20_UI",
					   dic);
			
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
