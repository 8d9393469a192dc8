/*
 * Returns the button behind the current click as a MsgBtn, else null.
 */
using UnityEngine;
using SolviVik;


namespace Sollanex
{
	public class MsgBtn : UIBtn
	{
		public static MsgBtn currentBtn
		{
			get { return UIBtnBase.currentOnClick_ as MsgBtn; }
		}
	}
}
