/*
 * Owns the deck list that DeckEditor edits by reference, and on Start creates the object that runs
 * DeckEditor; DeckEditor finds this component through an object named DeckWork.
 */
#pragma warning disable 0109
using System.Collections.Generic;

using UnityEngine;

using SolviVik;
using Sollanex;

public class DeckEditorMain : MonoBehaviour {

	public List<CardWork> deckData = new List<CardWork>();

	//===========================================================================
	//!	Start
	//===========================================================================
	void Start()
	{
		new GameObject { name = @"DeckEditorEngine" }.AddComponent<DeckEditor>();

	}

	//===========================================================================
	//!	Update
	//===========================================================================
	void Update()
	{
		for (int i = 0; i < deckData.Count; i++)
		{
		}
	}

}
