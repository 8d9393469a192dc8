/*
 * Waits until both the item and the card parameter managers report completion, then builds one
 * item and one card from fixed ids and copies each with `Clone`. The null checks make each pair be
 * built only once.
 */
using UnityEngine;


namespace Sollanex{
	public class TestResLoad : MonoBehaviour{
		string txt_ = null;

		UI2DSprite sp_;

		public ItemWork item1_ = null;
		public ItemWork item2_ = null;

		public CardWork card1_ = null;
		public CardWork card2_ = null;

		private void Start()
		{
		}

		private void Update()
		{
			if( SolviVik.ParamDataManagerBase<ItemDataManager>.IsComplete() && SolviVik.ParamDataManagerBase<CardDataManager>.IsComplete() ) {
				if( null == item1_ ) {
					item1_ = new ItemWork();
					item2_ = new ItemWork();

					item1_.Set( "ITEM_ID_100001_00" );
					// Replaces the empty `ItemWork` created above with a clone of `item1_`.
					item2_ = item1_.Clone();
				}
				if( null == card1_ ) {
					card1_ = new CardWork();
					card2_ = new CardWork();
					card1_.SetByCardID( "CARD_ID_10000051_1000", 0, 1, 0 );
					// Likewise, `card2_` ends up as a clone of the configured `card1_`.
					card2_ = card1_.Clone();
				}
			}
		}
	}
}
