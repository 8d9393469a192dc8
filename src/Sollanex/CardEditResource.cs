/*
 * Lists the prefabs the card-edit screen preloads: the top-menu table plus the deck and card
 * selection table. PH_title appears in both tables.
 */
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// 育成画面で必要なリソース
	/// </summary>
	[System.Serializable]
	public class CardEditResource : SolviVik.ResourceList
	{
		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			base.Init();
			
			// CreateList starts the list from the top-menu table, and AddList then appends the
			// selection table after it.
			CreateList( URL_TBL_TOP );
			AddList( URL_TBL_SELECT_DECK );
		}
		
		static readonly string[] URL_TBL_TOP =			//トップメニュー
		{
			"Prefab/ui/btn/PH_title",
			"Prefab/ui/btn/PH_btn_common_card",							// カード詳細ボタン
			"Prefab/ui/card_edit/PH_card_icon_deck",
            "Prefab/ui/card_edit/PH_card_icon_levelup",
			"Prefab/ui/card_edit/PH_card_icon_gradeup",
			"Prefab/ui/card_edit/PH_card_icon_equip",
			"Prefab/ui/card_edit/PH_card_icon_sell",
			"Prefab/ui/card_edit/PH_card_icon_playercard",				// プレイヤーカード
		};

		static readonly string[] URL_TBL_SELECT_DECK =						// カードや素材の選択画面
		{
			"Prefab/ui/btn/PH_title",
			"Prefab/ui/btn/PH_btn_common",
			
			// デッキ進行
			"Prefab/ui/common/deck/PH_deck",													// 黒帯
			"Prefab/ui/common/deck/PH_deck_num",												// デッキ番号
			"Prefab/ui/common/deck/PH_deck_scrollL",											// スクロールボタン左
			"Prefab/ui/common/deck/PH_deck_scrollR",											// スクロールボタン右
			"Prefab/ui/common/deck/PH_deckcard",												// デッキカード
            "Prefab/ui/common/skill/PH_skill_leader",                                   // リーダースキル
		};
	}
}
