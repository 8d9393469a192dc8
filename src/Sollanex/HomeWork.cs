/*
 * Serializable holder of the selected bottom-menu tab; Init resets it to HOME, and IsSelectMenu
 * compares the stored value with a given tab.
 */
using System;

using UnityEngine;

namespace Sollanex
{
	[Serializable]
	public class HomeWork
	{

		// 下部メニュー
		public enum	COMMON_MENU {
				HOME	= 0,
				CARD,
				SUMMON,
				SHOP,
				MENU,
			}

		[SerializeField]
		private COMMON_MENU	selectMenu_;

		public HomeWork()
		{
		}

		public void Init()
		{
			selectMenu	= COMMON_MENU.HOME;
		}

		public COMMON_MENU		selectMenu
		{
			set { selectMenu_ = value; }
			get { return selectMenu_; }
		}

		public bool IsSelectMenu(COMMON_MENU _menu)
		{
			return selectMenu_.Equals(_menu);
		}
	}
}
