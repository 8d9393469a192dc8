using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// Concrete goods panel with no overrides; it keeps all behaviour of the base class.
	/// </summary>
	public class UICommonGoodsExchange : UICommonGoodsExchangeBase
	{
	}
}
