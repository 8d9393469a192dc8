/*
 * Holds the footer menu buttons and enables or disables them all together. When the scene changes,
 * it marks as selected the button whose scene matches the current one. A static interrupt
 * callback, shared by every caller, can block navigation because buttons ask ExecIntrCB before
 * acting.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Sollanex
{
	public class UICommonMenu : UIBase
	{
		public delegate bool EventCB();

		private List<UICommonMenuBtn> listUIBtn_ = new List<UICommonMenuBtn>();
		private SceneType.ID sceneID_;
		private bool isEnable_;

		private static EventCB funcIntrCB_;	// 割り込みCB

		/// <summary> フッターの数 </summary>
		private static readonly int UI_COMMON_MENU_BTN_NUM = 5;

		public bool isEnable
		{
			get{ return this.isEnable_; }
			set
			{
				foreach( var a in this.listUIBtn_ )
				{
					a.isEnable = value;
				}
				this.isEnable_ = value;
			}
		}

		protected override void Awake()
		{
			this.CreateUI();
		}

		protected override void Update()
		{
			var sceneID = SceneManager.nowSceneType;

			if( !this.sceneID_.Equals( sceneID ) )
			{
				this.sceneID_ = sceneID;
				
				foreach( var a in this.listUIBtn_ )
				{
					a.isSelect = a.sceneID.Equals( this.sceneID_ );
				}
			}
		}

		private void CreateUI()
		{
			for( int i = 0; i < UI_COMMON_MENU_BTN_NUM; ++i )
			{
				// Buttons are looked up as children L_PH_btn_menu_0 to L_PH_btn_menu_4, and
				// missing ones are skipped, so the list can hold fewer than five.
				var b = this.transform
							.SafeFindChildren( "L_PH_btn_menu_" + i )
							.SafeGetComponentInChildren<Sollanex.UICommonMenuBtn>( );
				if( null != b )
				{
					b.Set( i );
					this.listUIBtn_.Add( b );
				}
			}

			this.isEnable = true;
		}
	  
		public static void SetInterCB( EventCB _func )
		{
			funcIntrCB_ = _func;
		}
		/// <summary>
		/// With no callback set, navigation is allowed; otherwise the callback's result decides,
		/// and SetInterCB(null) clears it.
		/// </summary>
		public static bool ExecIntrCB()
		{
			if( null == funcIntrCB_ )
			{
				return true;
			}

			return funcIntrCB_();
		}
	}
}
