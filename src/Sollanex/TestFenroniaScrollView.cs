/*
 * On the first frame after the game root runs, this takes every card in the bag and attaches a
 * `UICommonScrollView` to the `PH_drag_scroll_view2` child. The view is initialised with those
 * cards and enabled. The stored component reference keeps this to a single setup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex{
	public class TestFenroniaScrollView : MonoBehaviour{
		private List<CardWork_Base> listCard_ = new List<CardWork_Base>();
		private UICommonScrollView uiCSView_;

		private void Start()
		{
		}
		
		private void Update()
		{
			if( false == GameRootManager.isRun ) return;
			if( null == uiCSView_ ) {
				listCard_ = Work.bag.GetAllCard();
				uiCSView_ = PjGameObjectExtention.SafeAddComponent<UICommonScrollView>( transform.SafeFindChildren("PH_drag_scroll_view2").SafeGetGameObject() );
				uiCSView_.Init( listCard_, null );
				uiCSView_.isEnable = true;
			}
		}

	}
}
