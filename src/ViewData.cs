/*
 * Builds the list of cards shown in the deck editor from CardDataManager's card list, skipping
 * cards hidden by filter flags. InitViewData must be called again after flags change, since
 * filtering happens only there.
 */
using System.Collections.Generic;

using UnityEngine;

using SolviVik;
using Sollanex;

public class ViewData : MonoBehaviour {

	public enum FILTER
	{
		FIRE,
		WATER,
		WOOD,
		LIGHT,
		DARK,
		RARE1,
		RARE2,
		RARE3,
		RARE4,
		RARE5,
		MAX,
	}

	/// <summary>
	/// One flag per FILTER value, indexed by the same numbers as the filter buttons.
	/// </summary>
	private bool[] filterFlg = new bool[(int)FILTER.MAX];
	private List<CardWork> viewData = new List<CardWork>();

	public void InitViewData()
	{
		viewData = new List<CardWork>();
		foreach (CardParamData cpd in CardDataManager.GetCardParamList())
		{
			CardWork cw = new CardWork();
			// Each card is built at level 1.
			cw.SetByCardID(cpd.cardID, -1, 1, 0);
			if (!IsFilter(cw))
			{
				viewData.Add(cw);

			}
		}
	}

	bool IsFilter(CardWork _cw)
	{

		bool isFiltered = false;

		// A set flag hides cards of that attribute; with FIRE and WATER set, only wood, light and
		// dark cards stay.
		if (filterFlg[(int)FILTER.FIRE      ] && _cw.card.attr == AttrType.ID.ATTR_FIRE ) { isFiltered = true; }
		if (filterFlg[(int)FILTER.WATER     ] && _cw.card.attr == AttrType.ID.ATTR_WATER) { isFiltered = true; }
		if (filterFlg[(int)FILTER.WOOD      ] && _cw.card.attr == AttrType.ID.ATTR_WOOD ) { isFiltered = true; }
		if (filterFlg[(int)FILTER.LIGHT     ] && _cw.card.attr == AttrType.ID.ATTR_LIGHT) { isFiltered = true; }
		if (filterFlg[(int)FILTER.DARK      ] && _cw.card.attr == AttrType.ID.ATTR_DARK ) { isFiltered = true; }

		return isFiltered;

	}

	public void FilterOn(FILTER _id)
	{
		filterFlg[(int)_id] = true;

	}

	public void FilterOff(FILTER _id)
	{
		filterFlg[(int)_id] = false;

	}

	public void FilterOn(int _index)
	{
		filterFlg[_index] = true;

	}

	public void FilterOff(int _index)
	{
		filterFlg[_index] = false;

	}

	public bool GetFilterFlg(int _index)
	{
		return filterFlg[_index];

	}

	/// <summary>
	/// Returns the live list; InitViewData replaces it with a new list rather than clearing it.
	/// </summary>
	public List<CardWork> GetViewData()
	{
		return viewData;
	}

}
