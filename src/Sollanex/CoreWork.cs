/*
 * Core currency counter. A failed nonzero change posts the item name followed by a shortage or
 * overflow word; any other result clears the reason. Any positive amount, whether or not it
 * succeeded, adds to the ACV_ROOT_CORE trophy condition.
 */
using UnityEngine;

namespace Sollanex
{
	[System.Serializable]
	public class CoreWork : StackWorkBase
	{
		public static string ITEM_ID	{ get { return "ITEM_ID_100002_00"; } }

		public CoreWork() : base(ITEM_ID)
		{
		}

		/// <summary>
		/// 退避情報からリストアした際の初期化処理
		/// </summary>
		public override void Init()
		{
			base.Init();
			limit_	= -1;
		}

		protected override void	SetCalcReason(bool _ret, int _num)
		{
			if ( ! _ret && _num != 0 ){
				string		word	= (0 > _num) ? "たりない" : "あふれ";
				ItemManager.SetReasonText(ip.itemName + word);
			}
			else {
				ItemManager.InitReasonMsg();
			}
		}

		protected override void	SetCalcAction(bool _ret, int _num)
		{
			if ( 0 < _num ){
	            Work.trophy.AddCondCount("ACV_ROOT_CORE", _num);
			}
		}
	}
}
