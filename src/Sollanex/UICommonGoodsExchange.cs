/*
 * Exchange goods cell whose only addition is the name of the event its button raises.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonGoodsExchange : UICommonGoodsExchangeBase
	{
		public const string UI_BTN_GOODS_EXCHANGE_EVENT_NAME = "BTN_GOODS_EXCHANGE";	// 交換ボタンのイベント名.
	}
}
