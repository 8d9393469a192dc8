/*
 * Shows the player's running battle result totals in the inspector. Awake's coroutine waits until
 * Work and its battle exist, then caches the battle and sets isComplete_.
 */
using System;
using System.Collections;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	[Serializable]
	public class DebugBattleWork : DebugMonobehaviourBase
	{
		//親オブジェクト
		[SerializeField]
				protected BattleWork battle_;

		/// <summary>
		/// The six totals come in Set/Get pairs per result type, read from the player field; they
		/// are overwritten every frame, so inspector edits do not last.
		/// </summary>
		[SerializeField]
				protected int playerTotalSetDmg_;
		[SerializeField]
				protected int playerTotalGetDmg_;
		[SerializeField]
				protected int playerTotalSetRevHp_;
		[SerializeField]
				protected int playerTotalGetRevHp_;
		[SerializeField]
				protected int playerTotalSetKill_;
		[SerializeField]
				protected int playerTotalGetKill_;

		void Awake() {
			StartCoroutine(InitCoroutine());
		}


		IEnumerator InitCoroutine()
		{
			while (Work.instance == null || Work.battle == null) {
				yield return 0;
			}
			this.battle_ = Work.battle;
			this.isComplete_ = true;
		}

		/// <summary>
		/// Reads through Work.battle rather than the cached battle_, refreshing every total each
		/// frame.
		/// </summary>
		override protected void Update() {
			this.playerTotalSetDmg_ = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.SET_DMG);
			this.playerTotalGetDmg_ = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.GET_DMG);
			this.playerTotalSetRevHp_ = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.SET_REC_HP);
			this.playerTotalGetRevHp_ = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.GET_REC_HP);
			this.playerTotalSetKill_ = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.SET_KILL);
			this.playerTotalGetKill_ = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.GET_KILL);
		}


	}
}
