/*
 * Runs the debug menu buttons that start the game. Update waits until GameRootManager.isRun is
 * true, then arms isEnable_ and disables itself. Until that happens, every handler does nothing.
 * Each handler ends by requesting the title scene through ReqNextScene, which clears isEnable_, so
 * the menu works only once. The debug starts also mark the story and tutorial flags as done and
 * send them to the network, and the sound variant additionally fills the player's data.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex{
//======================================================================
/// DebugMenu
//======================================================================
public class DebugMenu : MonoBehaviourPjBase
{
	//-------------------------------------------------------
	//! @name private menber
	//-------------------------------------------------------
	private bool isEnable_ = false;


	//-------------------------------------------------------
	//! @name protected func
	//-------------------------------------------------------
	protected override void Update ()
	{
		if( !GameRootManager.isRun ){ return; }
		
		isEnable_ = true;
		
		// Disabling the component stops further Update calls, so the check runs each frame only
		// until it first succeeds.
		this.enabled = false;
	}
	
	//-------------------------------------------------------
	//! @name public func
	//-------------------------------------------------------
	
	//------------------------------------
	/// タイトルスタート(すぐに)
	//------------------------------------
	public void OnGameStart_Debug()
	{
		if( !isEnable_ ){ return; }

		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_PROLOGUE, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_SCENARIO_OPENING, true );

		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_3, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BACK_HOME, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_NAME_SET, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_SUMMON, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_END, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_TOP, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_CARD_EDIT_DECK, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON, true );
		Work.flag.SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_GO_CARDEDIT, true );

		// Sends the whole user flag list, not only the flags changed above.
		NetworkManager.Request_UpdateFlag(Work.flag.GetUserFlagList(), null);

		ReqNextScene( SceneType.ID.TITLE );
	}
	
	//------------------------------------
	/// タイトルスタート(すぐに)+ 音テスト用カード大量GET
	//------------------------------------
	public void OnGameStart_Debug_Sound()
	{
		// This check must run here, because the call below clears isEnable_ while the code after
		// it still runs in the same call.
		if( !isEnable_ ){ return; }

		OnGameStart_Debug();

		// The experience is set first so the stamina rank follows the maximum rank.
		Work.exp.SetExp(Work.exp.expMax);
		Work.stamina.SetRank(Work.exp.rank);

		// Raises the bag level until IncBagHaveLv returns false, so the loop ends only when that
		// method refuses a further level.
		while (true)
		{
			if (!Work.bag.IncBagHaveLv())
			{
				break;
			}
		}

		// Adds one copy of every known card and marks each one as being obtained in the album.
		List<string>	vecCardIDList = CardDataManager.GetCardIDList();
		CardWork		work = null;
		CardParamData	param = null;
		foreach( string id in vecCardIDList ){
			param = CardDataManager.GetCardParam( id );

			// レア度が2以上ならレベル半分にする
			if (param.rare >= RarityType.ID.RARE)
			{
				// The level is truncated: a card with maxLv 75 gets level 37.
				work = new CardWork(id, -1, (int)(param.maxLv * 0.5f), 0);
				Work.bag.Add(work);
				Work.album.SetState(work, AlbumWork.STATE.OBTAINING);
			}
			else
			{
				work = new CardWork(id, -1, param.maxLv, 0);
				Work.bag.Add(work);
				Work.album.SetState(work, AlbumWork.STATE.OBTAINING);
			}
		}

		ItemWork itemWork = null;
		// Adds ten each of two fixed items.
		for (int i = 0; i < 10; ++i)
		{
			itemWork = new ItemWork("ITEM_ID_025");
			Work.bag.Add(itemWork);
		}
		for (int i = 0; i < 10; ++i)
		{
			itemWork = new ItemWork("ITEM_ID_026");
			Work.bag.Add(itemWork);
		}
	}
	
	//------------------------------------
	/// タイトルスタート
	//------------------------------------
	public void OnGameStart()
	{
		if( !isEnable_ ){ return; }

		ReqNextScene( SceneType.ID.TITLE );

		isEnable_ = false;
	}
	
	//-------------------------------------------------------
	//! @name private func
	//-------------------------------------------------------
	
	//------------------------------------
	/// ゲームスタートをリクエスト
	//------------------------------------
	private void ReqNextScene( SceneType.ID _scnID )
	{
		SceneManager.ReqNextScene( _scnID );
		// Clearing the flag here makes every path that requests a scene disarm the menu.
		isEnable_ = false;
	}
}

}// ns
