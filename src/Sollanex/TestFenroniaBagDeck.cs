/*
 * On the first frame after the game root starts running, this clones the bag's deck and attaches a
 * deck-select UI to the `PH_card_window_deck` child, initialised with that clone; the non-null
 * component then stops it repeating.
 */
using UnityEngine;

namespace Sollanex {
	public class TestFenroniaBagDeck : MonoBehaviour {
		/// <summary>
		/// Serialized so the cloned deck can be inspected in the editor.
		/// </summary>
		[SerializeField]
		private DeckWork deck_;

		private UICardEditDeck_SelectCardDeck uiSelCardDeck_;

		private void Start()
		{
		}
		
		private void Update()
		{
			if( false == GameRootManager.isRun ) return;
			if( null == uiSelCardDeck_ ) {
				deck_ = Work.bag.GetCloneDeck();
				uiSelCardDeck_ = PjGameObjectExtention.SafeAddComponent<UICardEditDeck_SelectCardDeck>( transform.SafeFindChildren("PH_card_window_deck").SafeGetGameObject() );
				uiSelCardDeck_.Init( deck_, null );
			}
		}
	}
}
