/*
 * Runs a deck editor screen. Cards from the card data pass through a filter into a scrollable card
 * grid, and clicking one appends it to a deck list shared with DeckEditorMain and shows it in a
 * preview strip. OnInitialize adds the data managers, builds four scroll views and starts a
 * coroutine that waits for the managers before Init fills the views and switches state so Update
 * calls Action each frame. Action handles, in order, filter toggles, card picks, preview selection
 * and the option buttons, then recomputes the HP total. deckData and deckPreview entries are kept
 * index-aligned throughout.
 */
#pragma warning disable 0109
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SolviVik;
using Sollanex;

public class DeckEditor : SingletonMonoBehaviour<DeckEditor> {

	private enum PROC_STATE {
		INIT,
		ACTION,
	};

	/// <summary>
	/// Stays INIT, where Update does nothing, until Init has filled the views; only then does
	/// Action run.
	/// </summary>
	private PROC_STATE state;

	/// <summary>
	/// Same list object as DeckEditorMain.deckData, so every add, replace and removal here is seen
	/// there; entry i matches deckPreview entry i.
	/// </summary>
	private List<CardWork> deckData;
	private ScrollView cardWindow;
	private ScrollView filterWindow;
	private ScrollView optionWindow;
	private ScrollView deckPreview;

	private string[] attrStr    = new string[] { "火", "水", "木", "光", "闇" };
	/// <summary>
	/// Order matches ViewData.FILTER, so a button's index goes straight to the filter flags: 0-4
	/// are attributes, 5-9 rarities.
	/// </summary>
	private string[] filterStr  = new string[] { "火", "水", "木", "光", "闇", "☆1", "☆2", "☆3", "☆4", "☆5" };
	/// <summary>
	/// Button index drives Action's switch: 0 lowers the level, 1 shows the selected card's level,
	/// 2 raises it, 3 shows the HP total, 4 removes the card.
	/// </summary>
	private string[] optionStr  = new string[] { "－１", "?? / ??", "＋１", "合計HP\n0", "削除" };

	/// <summary>
	/// Index into deckData and deckPreview of the highlighted card, or -1 when none is selected.
	/// </summary>
	private int select = -1;

	private ViewData viewData = new ViewData();

	public override void OnInitialize()
	{
		gameObject.AddComponent<ResourceManager>();
		gameObject.AddComponent<MsgManager>();
		gameObject.AddComponent<CardDataManager>();
		gameObject.AddComponent<ItemDataManager>();
		gameObject.AddComponent<EnemyManager>();
		SetupCardWindow();
		SetupFilterWindow();
		SetupOptionWindow();
		SetupDeckPreview();
		// Must run before Init so deckData is set when cards are appended; needs an object named
		// DeckWork carrying DeckEditorMain.
		ShareDeckData(ref GameObject.Find(@"DeckWork").GetComponent<DeckEditorMain>().deckData);
		StartCoroutine(InitCoroutine());
	}

	//===========================================================================
	//!	管理クラスの初期化を監視する
	//===========================================================================
	IEnumerator InitCoroutine()
	{
		// Waits until every manager reports complete.
		while (!MsgManager      .IsComplete()) { yield return 0; }
		while (!CardDataManager .IsComplete()) { yield return 0; }
		while (!ItemDataManager .IsComplete()) { yield return 0; }
		while (!EnemyManager    .IsComplete()) { yield return 0; }
		// Init reads card data through ViewData, so it has to wait until the managers have
		// finished loading.
		Init();
	}

	//===========================================================================
	//!	カード表示スクロールビューのセットアップ
	//===========================================================================
	void SetupCardWindow()
	{
		cardWindow = new ScrollView(UIGrid.Arrangement.Horizontal, UIScrollView.Movement.Vertical);

		// Four cards per row; each cell is 200 wide and 120 tall, the same 120 the arrow keys
		// scroll by in Update.
		cardWindow.gridComponent.maxPerLine = 4;
		cardWindow.SetScrollCellSpace(200.0f, 120.0f);
		cardWindow.SetGridPosition(-350.0f, 150.0f);

		cardWindow.SetPosition(0.0f, 150.0f);
		cardWindow.SetPanelSize(900, 800);
		cardWindow.SetScrollViewSize(800, 700);
		cardWindow.SetScrollBarSize(40, 500);
		cardWindow.SetScrollBarPosition(420.0f, 0.0f);

	}

	//===========================================================================
	//!	フィルター設定スクロールビューのセットアップ
	//===========================================================================
	void SetupFilterWindow()
	{
		filterWindow = new ScrollView(UIGrid.Arrangement.Horizontal, UIScrollView.Movement.Horizontal);

		filterWindow.SetPosition(0.0f, 600.0f);
		filterWindow.SetScrollCellSpace(90.0f, 0.0f);
		filterWindow.SetPanelSize(900, 80);
		filterWindow.SetScrollViewSize(900, 80);
		filterWindow.SetActive(false);

	}

	//===========================================================================
	//!	オプションスクロールビューのセットアップ
	//===========================================================================
	void SetupOptionWindow()
	{
		optionWindow = new ScrollView(UIGrid.Arrangement.Horizontal, UIScrollView.Movement.Horizontal);

		optionWindow.SetPosition(0.0f, -580.0f);
		optionWindow.SetScrollCellSpace(190.0f, 0.0f);
		optionWindow.SetPanelSize(950, 100);
		optionWindow.SetScrollViewSize(950, 100);
		optionWindow.SetActive(false);
	}

	//===========================================================================
	//!	デッキプレビューのセットアップ
	//===========================================================================
	void SetupDeckPreview()
	{
		deckPreview = new ScrollView(UIGrid.Arrangement.Horizontal, UIScrollView.Movement.Horizontal);

		deckPreview.SetPosition(0.0f, -400.0f);
		deckPreview.SetScrollCellSpace(150.0f, 0.0f);
		deckPreview.SetPanelSize(900, 250);
		deckPreview.SetScrollViewSize(900, 250);
		deckPreview.SetActive(false);

	}

	//===========================================================================
	//!	カード表示に項目を追加
	//===========================================================================
	void SetCardWindow( int _id, CardWork _cw, Vector3 _scale )
	{
		// Each card adds two items, its sprite first and then a labelled button, so card k owns
		// entries 2k and 2k+1 of BaseObjectList.
		GameObject spr = Instantiate(Resources.Load<GameObject>(@"Prefab/SampleCardSprite/CardBundle")) as GameObject;
		spr.GetComponent<CardSprite>().CreateBundle(_cw);

		cardWindow.Add(_id, spr, ScrollView.OBJ_TYPE.NGUI_SPRITE);
		// The entry just added is last in the list; scaling its parent sizes the card sprite, 0.3
		// in the grid.
		cardWindow.BaseObjectList[cardWindow.BaseObjectList.Count - 1].transform.parent.localScale = _scale;

		GameObject btn = Instantiate(Resources.Load<GameObject>(@"Prefab/SampleSV/OrangeButton")) as GameObject;
		btn.GetComponent<UILabel>().text = @"No." + _id + "\n" + _cw.card.cardName;
		btn.GetComponent<UILabel>().depth = 1;

		cardWindow.Add(_id, btn, ScrollView.OBJ_TYPE.BUTTON);

	}

	//===========================================================================
	//!	フィルター設定ビューに項目を追加
	//===========================================================================
	void SetFilterWindow( int _id, string _text, int _width, int _height )
	{
		GameObject btn = Instantiate(Resources.Load<GameObject>(@"Prefab/SampleSV/OrangeButton")) as GameObject;
		btn.GetComponent<UILabel>().text = _text;
		btn.GetComponent<UILabel>().depth = 1;
		btn.GetComponent<UILabel>().SetDimensions(_width, _height);
		btn.GetComponent<UISprite>().SetDimensions(_width, _height);

		filterWindow.Add(_id, btn, ScrollView.OBJ_TYPE.BUTTON);

	}

	//===========================================================================
	//!	オプションビューに項目を追加
	//===========================================================================
	void SetOptionWindow( int _id, string _text, int _width, int _height )
	{
		GameObject btn = Instantiate(Resources.Load<GameObject>(@"Prefab/SampleSV/OrangeButton")) as GameObject;
		btn.GetComponent<UILabel>().text = _text;
		btn.GetComponent<UILabel>().depth = 1;
		btn.GetComponent<UILabel>().SetDimensions(_width, _height);
		btn.GetComponent<UISprite>().SetDimensions(_width, _height);

		optionWindow.Add(_id, btn, ScrollView.OBJ_TYPE.BUTTON);

	}

	//===========================================================================
	//!	デッキプレビューに項目を追加
	//===========================================================================
	void SetDeckPreview( int _id, CardWork _cw, Vector3 _scale)
	{
		GameObject spr = Instantiate(Resources.Load<GameObject>(@"Prefab/SampleCardSprite/CardBundle")) as GameObject;
		spr.GetComponent<CardSprite>().CreateBundle(_cw);

		deckPreview.Add(_id, spr, ScrollView.OBJ_TYPE.NGUI_SPRITE);
		// Indexed by deckData.Count before the Add below; while preview and deck have the same
		// length this is the entry just added, and the card's preview index equals its deck
		// position.
		deckPreview.BaseObjectList[deckData.Count].transform.parent.localScale = _scale;
		deckPreview.UpdateScrollView();

		deckData.Add(_cw);
	}

	//===========================================================================
	//!	フィルターが選択されているかどうか調べる
	//===========================================================================
	int IsSelectFilter()
	{
		int select = -1;

		for (int number = 0; number < filterWindow.BaseObjectList.Count; number++)
		{
			// A filter click counts only while the card grid component is disabled.
			if (filterWindow.IsSelected(number) && !cardWindow.gridComponent.enabled)
			{
				// Each click toggles: grey means the filter is on and hides that attribute, white
				// means off.
				if (!viewData.GetFilterFlg(number))
				{
					filterWindow.BaseObjectList[number].GetComponent<UISprite>().color = Color.gray;
					viewData.FilterOn(number);
				}
				else
				{
					filterWindow.BaseObjectList[number].GetComponent<UISprite>().color = Color.white;
					viewData.FilterOff(number);
				}

				select = number;

				ScrollUtility.InitSelect();
				// Stops at the first selected button, so at most one filter changes per frame.
				break;
			}
		}

		// Returns the toggled filter index, or -1 if none changed; Action rebuilds the card grid
		// only in the first case.
		return select;
	}

	//===========================================================================
	//!	デッキデータをコピーする
	//===========================================================================
	void ShareDeckData( ref List<CardWork> _data)
	{
		// Stores the reference itself, so both components work on one list.
		deckData = _data;
	}

	//===========================================================================
	//!	データの初期化
	//===========================================================================
	void Init()
	{
		viewData.InitViewData();

		foreach (CardWork cw in viewData.GetViewData())
		{
			SetCardWindow(cw.card.cardNo, cw, new Vector3(0.3f, 0.3f, 1.0f));
		}
		cardWindow.UpdateScrollView();

		for (int i = 0; i < filterStr.Length; i++)
		{
			SetFilterWindow(i, filterStr[i], 80, 80);
		}
		filterWindow.UpdateScrollView();

		for (int i = 0; i < optionStr.Length; i++)
		{
			SetOptionWindow(i, optionStr[i], 180, 80);
		}
		optionWindow.UpdateScrollView();

		// Only after this does Update start calling Action.
		state = PROC_STATE.ACTION;
	}

	public void Action()
	{
		int filterSelect = IsSelectFilter();

		if (filterSelect != -1)
		{
			// Rebuilds the visible list with the new flags, then recreates all grid items from it.
			viewData.InitViewData();

			cardWindow.DeleteAll();
			foreach (CardWork cw in viewData.GetViewData())
			{
				SetCardWindow(cw.card.cardNo, cw, new Vector3(0.3f, 0.3f, 1.0f));
			}
			cardWindow.UpdateScrollView();
		}

		for (int number = 0; number < cardWindow.BaseObjectList.Count; number++)
		{
			// Picks are ignored once the deck holds DeckWork.CARD_MAX cards.
			if (cardWindow.IsSelected(number) && deckData.Count < DeckWork.CARD_MAX)
			{
				// number / 2 maps a grid entry back to its card, since each card has a sprite and
				// a button; entries 6 and 7 both add card 3 of the view list, and that CardWork
				// object itself is appended.
				SetDeckPreview(viewData.GetViewData()[number / 2].card.cardNo, viewData.GetViewData()[number / 2], new Vector3(0.5f, 0.5f, 1.0f));
				ScrollUtility.InitSelect();
				break;
			}
		}

		for (int i = 0; i < deckPreview.BaseObjectList.Count; i++)
		{
			if (deckPreview.IsSelected(i))
			{
				// The previous highlight returns to the normal 0.5 scale first.
				if (select != -1) { deckPreview.BaseObjectList[select].transform.parent.localScale = new Vector3(0.5f, 0.5f, 1.0f); }

				// Clicking another card highlights it at 0.6 and shows its level in option button
				// 1; clicking the same card again clears the selection.
				if (select != i)
				{
					optionWindow.BaseObjectList[1].GetComponent<UILabel>().text = deckData[i].lv.ToString() + @" / " + deckData[i].maxLv.ToString();
					deckPreview.BaseObjectList[i].transform.parent.localScale = new Vector3(0.6f, 0.6f, 1.0f);
					select = i;
				}
				else
				{
					optionWindow.BaseObjectList[1].GetComponent<UILabel>().text = @"?? / ??";
					select = -1;
				}

				ScrollUtility.InitSelect();
			}
		}

		for (int i = 0; i < optionWindow.BaseObjectList.Count; i++)
		{
			if (optionWindow.IsSelected(i))
			{
				// Option buttons act only while a deck card is selected.
				if (select != -1)
				{
					switch (i)
					{
						case 0:
						{
							// Level stays between 1 and maxLv; at lv 1 the -1 button does nothing.
							if (deckData[select].lv > 1)
							{
								CardWork cw = new CardWork();
								// A new CardWork is built for the new level and put back at the
								// same index, keeping deckData aligned with deckPreview.
								cw.SetByCardID(deckData[select].card.cardID, -1, deckData[select].lv - 1, 0);
								deckData.RemoveAt(select);
								deckData.Insert(select, cw);
								optionWindow.BaseObjectList[1].GetComponent<UILabel>().text = deckData[select].lv.ToString() + @" / " + deckData[select].maxLv.ToString();
							}
							break;
						}
						case 2:
						{
							if (deckData[select].lv < deckData[select].maxLv)
							{
								CardWork cw = new CardWork();
								cw.SetByCardID(deckData[select].card.cardID, -1, deckData[select].lv + 1, 0);
								deckData.RemoveAt(select);
								deckData.Insert(select, cw);
								optionWindow.BaseObjectList[1].GetComponent<UILabel>().text = deckData[select].lv.ToString() + @" / " + deckData[select].maxLv.ToString();
							}
							break;
						}
						case 4:
						{
							optionWindow.BaseObjectList[1].GetComponent<UILabel>().text = @"?? / ??";
							// Removes from both lists at the same index so they stay aligned, then
							// clears the selection.
							deckData.RemoveAt(select);
							deckPreview.DeleteAt(select);
							select = -1;
							break;
						}
					}
					ScrollUtility.InitSelect();
				}
			}
		}

		// Recomputed every frame from each deck card's hpMax; three cards with 1200, 900 and 1500
		// show 3600.
		int hpTotal = 0;
		for (int i = 0; i < deckData.Count; i++)
		{
			hpTotal += deckData[i].hpMax;
		}
		optionWindow.BaseObjectList[3].GetComponent<UILabel>().text = @"合計HP" + "\n" + hpTotal.ToString();

	}

	//===========================================================================
	//!	Update
	//===========================================================================
	void Update()
	{

		switch (state)
		{
			case PROC_STATE.INIT:
			{
				break;
			}
			case PROC_STATE.ACTION:
			{
				Action();
				break;
			}
		}

		// GetKey is true while the key is held, so the grid scrolls one 120-unit row every frame
		// until release.
		if (Input.GetKey(KeyCode.UpArrow))
		{
			cardWindow.ManualScrollVertical(-120.0f);
			cardWindow.viewComponent.UpdateScrollbars();
		}
		if (Input.GetKey(KeyCode.DownArrow))
		{
			cardWindow.ManualScrollVertical(120.0f);
			cardWindow.viewComponent.UpdateScrollbars();
		}
	}

}
