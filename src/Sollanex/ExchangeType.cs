// Type:M_Exchange.
namespace Sollanex {
	/// <summary>
	/// Exchange kind, read from exchangeParam "type"; each shop exchange page lists the rows of
	/// one kind. TYPE_NULL is the fallback for an unknown name.
	/// </summary>
	public static class ExchangeType {
		//定義データ.
		public enum ID {
			TYPE_NULL,			//空白.
			STAMINA,			//スタミナ回復.
			ITEM_TO_ITEM,		//アイテム交換.
			ECRYSTAL_TO_ITEM,	//eクリスタル交換.
		}
	}
}
