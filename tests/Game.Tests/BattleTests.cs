using System;
using System.Collections.Generic;
using System.Linq;
using Sollanex;
using SolviVik;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The battle's rules with no battle scene: CardBattle's steps and the card views need the
	/// scene's objects, so a step runs here through BattleWork, the actions' targets and power,
	/// the calculator, the buff managers, the effect queue (leader skills) and the enemy AI, as
	/// the battle drives them.
	/// </summary>
	[Collection( "game" )]
	public class BattleTests
	{
		const string NORMAL_ATTACK = "SKILL_ID_00000000_0001";

		readonly BootedGame game_;
		public BattleTests( BootedGame _game ) { game_ = _game; }

		// Quest start -> the step's enemies from the data -> the leader skill -> hits until one side is down.
		[Fact]
		public void AStepIsWonWhenEveryEnemyIsDownAndLostWhenEveryCardIs()
		{
			QuestTests.Refresh( game_, 20 );
			QuestTests.Start( game_, StageID.ID.STAGE_M001, null );
			BattleWorkFieldPlayer _players = Work.battle.fieldPlayer;
			BattleWorkFieldEnemy _enemies = Work.battle.fieldEnemy;
			GameObject _panel = null;
			try
			{
				OpenStep();
				Assert.Equal( 2, _enemies.GetCardList( true, false ).Count );
				BattleWorkCardBase _leader = _players.GetLeader();
				BatEff_ActLeaderSkillBase _skill = CardBattleActionManager.GetActionObject( _leader.cardWork.leaderSkill ) as BatEff_ActLeaderSkillBase;
				_skill.Set( _leader, _players, _enemies, true );
				int _id = _skill.Regist( true );
				Assert.True( game_.Run( () => { BattleEffectManager.Update(); return !BattleEffectManager.IsEffect( _id ); }, 10 ) );
				foreach( BattleWorkCardBase _card in _players.GetCardList( true, false ) )
				{
					Assert.Equal( _card.cardWork.pubAtk + (int)( 0.1f * _card.cardWork.pubAtk ), _card.atk );
					Assert.Equal( _card.cardWork.pubSpd, _card.spd );
				}

				PlayersAttack();
				Assert.True( _enemies.isAllDead );
				int _core = 0;
				foreach( BattleWorkCardBase _enemy in _enemies.GetCardList( false, false ) ) { _core += _enemy.GetRewardCore(); }
				Assert.Equal( _core, Work.quest.execData.GetRewardCore( QuestData.REWARD_TYPE.STEP ) );

				Work.quest.EndStep( true );
				Work.battle.NextQuestStep();
				OpenStep();
				List<BattleWorkCardBase> _foes = _enemies.GetCardList( true, false );
				List<AI_Base> _ais = _foes.ConvertAll( c => Ai( c ) );
				for( int i = 0; i < 10000 && !Work.battle.isEnd; i++ )
				{
					for( int n = 0; n < _foes.Count; n++ )
					{
						_ais[n].ProgressCount();
						if( !_foes[n].isDead && _ais[n].CanAttack() ) { _foes[n].countAction.Use(); Hit( _foes[n] ); }
					}
				}
				Assert.True( _players.isAllDead );
				Assert.False( _enemies.isAllDead );

				// The loss's window opens (CardBattle waits for that before it offers to continue).
				GameObject _prefab = (GameObject)Resources.Load( "Prefab/ui/window/PH_battle_result_lose_root" );
				if( null == _prefab.GetComponent<UIWidget>() ) { _prefab.AddComponent<UIWidget>(); }
				_panel = new GameObject( "panel20_UI" );
				int _window = UIManager.CreateUI( UIName.ID.BATTLE_RESULT_WINDOW_LOSE );
				Assert.True( game_.Run( () => UIManager.IsLoaded( _window ) && UIManager.GetUI<UIBattleResultWindow>( _window ).isOpened, 100 ) );
			}
			finally { UIManager.DestroyUI( UIName.ID.BATTLE_RESULT_WINDOW_LOSE ); UnityEngine.Object.Destroy( _panel ); CardBattle.Destroy(); }
		}

		// The attacker's attribute table scales the damage; an advantage reports the attacker's attribute.
		[Fact]
		public void AttributeAffinityScalesTheDamage()
		{
			OpenLocal( QuestID.ID.QUEST_M0001 );
			try
			{
				BattleWorkCardBase _wood = Work.battle.fieldEnemy.listCard.Find( c => "CARD_ID_10000051_1000" == c.cardWork.id );
				BattleWorkCalcResult.CalcResult _fire = Calc( Player( "CARD_ID_10000001_1000" ), _wood, 18 );
				BattleWorkCalcResult.CalcResult _water = Calc( Player( "CARD_ID_10000002_1000" ), _wood, 18 );
				Assert.Equal( (int)( _fire.damage * 1.5f ), _fire.calcDamage );
				Assert.Equal( (int)AttrType.ID.ATTR_FIRE, _fire.attr );
				Assert.Equal( (int)( _water.damage * 0.75f ), _water.calcDamage );
				Assert.Equal( 0, _water.attr );
			}
			finally { CardBattle.Destroy(); }
		}

		// Critical hits come at the table's rate, raised toward 15% for slow cards, hit 1.5 times as hard, and never with the no-critical flag.
		[Fact]
		public void CriticalHitsFollowTheTableAndTheSpeed()
		{
			OpenLocal( QuestID.ID.QUEST_M0001 );
			try
			{
				BattleWorkCardBase _atk = Player( "CARD_ID_10000001_1000" );
				BattleWorkCardBase _def = Work.battle.fieldEnemy.GetCardList( true, false )[0];
				List<BattleWorkCalcResult.CalcResult> _hits = new List<BattleWorkCalcResult.CalcResult>();
				for( int i = 0; i < 3000; i++ ) { _hits.Add( Calc( _atk, _def, 18 ) ); }
				List<BattleWorkCalcResult.CalcResult> _crits = _hits.FindAll( h => (int)HitType.ID.DMG_CRITICAL == h.hitType );
				float _rate = 0.1f + ( 1f - _atk.spd / 4f ) * 0.05f;
				Assert.InRange( _crits.Count / 3000f, _rate - 0.025f, _rate + 0.025f );
				int _normalMax = _hits.FindAll( h => !_crits.Contains( h ) ).ConvertAll( h => h.damage ).Max();
				Assert.True( _crits.ConvertAll( h => h.damage ).Min() > _normalMax );

				Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_PLAYER_NO_CRITICAL, true );
				for( int i = 0; i < 500; i++ ) { Assert.Equal( (int)HitType.ID.DMG_NORMAL, Calc( _atk, _def, 18 ).hitType ); }
			}
			finally { Work.flag.SetFlag( LocalFlagID.ID.LOCAL_FLAG_BATTLE_PLAYER_NO_CRITICAL, false ); CardBattle.Destroy(); }
		}

		// A heal is never critical and gives at least 1.
		[Fact]
		public void HealingIsNeverCriticalAndAtLeastOne()
		{
			OpenLocal( QuestID.ID.QUEST_M0001 );
			try
			{
				BattleWorkCardBase _card = Work.battle.fieldPlayer.GetLeader();
				for( int i = 0; i < 300; i++ )
				{
					int _hp = 40;
					BattleWorkCalcResult _result = new BattleWorkCalcResult();
					CardBattleCalculator.CalcRecvHp( _card, _card, ref _hp, _result, true );
					Assert.Equal( 40, _hp );
					Assert.Equal( (int)HitType.ID.DMG_NORMAL, _result.listResult[0].hitType );
				}
				int _none = 0;
				CardBattleCalculator.CalcRecvHp( _card, _card, ref _none, null );
				Assert.Equal( 1, _none );
			}
			finally { CardBattle.Destroy(); }
		}

		// A timed buff holds through the frames' reset and update of the buff manager, then drops off.
		[Fact]
		public void ABuffHoldsForItsTime()
		{
			SetLocal( QuestID.ID.QUEST_M0001 );
			BattleWorkCardBase _card = Work.battle.fieldPlayer.GetLeader();
			int _atk = _card.atk;
			BatEff_ActBuffChangeStatus _buff = new BatEff_ActBuffChangeStatus { atk = 2f, def = 1f, intelligence = 1f, mnd = 1f, coolTimeOffSet = 1f, time = 0.5f };
			_buff.Set( _card, Work.battle.fieldPlayer, Work.battle.fieldEnemy, true );
			_buff.listTargetBw = new List<BattleWorkCardBase> { _card };
			_buff.Add( _card );
			for( float t = 0f; t < 0.45f; t += Time.deltaTime )
			{
				_card.buffMng.ResetParam();
				_card.buffMng.Update();
				Assert.Equal( 2 * _atk, _card.atk );
			}
			for( int i = 0; i < 3; i++ ) { _card.buffMng.ResetParam(); _card.buffMng.Update(); }
			Assert.Empty( _card.buffMng.buffList );
			Assert.Equal( _atk, _card.atk );
		}

		// An abnormal state lands by the rate plus 1% a level above the target, times the target's resistance; never on the dead.
		[Fact]
		public void AbnormalStatesFollowTheLevelsAndTheResistance()
		{
			SetLocal( QuestID.ID.QUEST_M0005 );
			Work.battle.StartQuestStep();
			BattleWorkCardBase _player = Work.battle.fieldPlayer.GetLeader();
			BattleWorkCardBase _enemy = Work.battle.fieldEnemy.GetCardList( true, false )[0];
			Assert.Equal( 9, _enemy.lv - _player.lv );
			int _landed = 0, _missed = 0;
			for( int i = 0; i < 300; i++ )
			{
				if( CardBattleCalculator.IsAbnormal( _enemy, _player, 0.05f, AbnormalType.ID.PARALYSIS ) ) { _landed++; }
				if( CardBattleCalculator.IsAbnormal( _player, _enemy, 0.05f, AbnormalType.ID.PARALYSIS ) ) { _missed++; }
			}
			Assert.True( 0 < _landed );
			Assert.Equal( 0, _missed );

			_player.abnormalProba[(int)AbnormalType.ID.PARALYSIS] = 0f;
			Assert.False( CardBattleCalculator.IsAbnormal( _enemy, _player, 1f, AbnormalType.ID.PARALYSIS ) );
			_enemy.hp = 0;
			Assert.False( CardBattleCalculator.IsAbnormal( _player, _enemy, 2f, AbnormalType.ID.PARALYSIS ) );
		}

		// The AI row of each enemy picks its class and skill; it attacks once its gauge has run its speed, not while paralysed.
		[Fact]
		public void TheEnemyAiOfTheDataChoosesItsActions()
		{
			OpenLocal( QuestID.ID.QUEST_M0005 );
			try
			{
				Work.battle.fieldEnemy.SetCard( QuestDataManager.GetStepData( "STEP_M0005_02" ) );
				BattleWorkCardBase _boss = Work.battle.fieldEnemy.listCard.Find( c => c.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL && ( (BattleWorkCardEnemy)c ).epd.isBoss );
				BattleWorkCardBase _minion = Work.battle.fieldEnemy.listCard.Find( c => c.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL && !( (BattleWorkCardEnemy)c ).epd.isBoss );
				AI_Base _bossAi = Ai( _boss );
				AI_Base _ai = Ai( _minion );
				Assert.IsType<AI_EnemySkill>( _bossAi );
				Assert.Equal( "SKILL_ID_00000001_0001", _bossAi.actionSkill.param.skillID );
				Assert.Equal( 1.5f, _boss.countSkill.ariaTime );
				Assert.IsType<AI_EnemyNoSkill>( _ai );
				Assert.Null( _ai.actionSkill );

				float _time = 0f;
				while( !_ai.CanAttack() && _time < 10f ) { _ai.ProgressCount(); _time += Time.deltaTime; }
				Assert.InRange( _time, 0f, _minion.spd + 0.1f );
				_minion.abnormal[(int)AbnormalType.ID.PARALYSIS] = true;
				Assert.False( _ai.CanAttack() );
			}
			finally { CardBattle.Destroy(); }
		}

		/// <summary>
		/// A quest's first step fought by a deck of the three first cards at level 1, with no quest
		/// started (BattleWork's own way then); OpenLocal also opens the battle.
		/// </summary>
		static void SetLocal( QuestID.ID _quest )
		{
			Work.quest.execData.Init();
			DeckWork _deck = new DeckWork();
			foreach( string _id in new[] { "CARD_ID_10000001_1000", "CARD_ID_10000002_1000", "CARD_ID_10000003_1000" } ) { _deck.Add( new CardWork( _id, -1, 1 ) ); }
			Work.quest.execData.SetDeckData( _deck );
			Work.battle.SetQuest( _quest, 0 );
		}

		static void OpenLocal( QuestID.ID _quest )
		{
			SetLocal( _quest );
			OpenStep();
		}

		static BattleWorkCardBase Player( string _cardID ) { return Work.battle.fieldPlayer.listCard.Find( c => _cardID == c.cardWork.id ); }

		/// <summary>
		/// BattleScene.Init for the quest's current step: StartQuestStep, CardBattle.Create (its
		/// constructor finds the scene's drop-point layer); each enemy logged as its card view logs
		/// it when it enters.
		/// </summary>
		internal static void OpenStep()
		{
			Work.battle.StartQuestStep();
			foreach( BattleWorkCardBase _card in Work.battle.fieldEnemy.GetCardList( true, false ) )
			{
				BattleWorkCardEnemy _enemy = (BattleWorkCardEnemy)_card;
				Work.quest.execData.logConverter.AddEnemy( Work.quest.execData.execStep, _enemy.epd.id, _enemy.cardWork.id, _enemy.epd.dropIDCard, _enemy.lv );
			}
			if( null == GameObject.Find( "layer_dropSkillPoint" ) ) { new GameObject( "layer_dropSkillPoint" ); }
			CardBattle.Create();
		}

		/// <summary>The started quest's step, won by the player cards' normal attacks.</summary>
		internal static void WinStep()
		{
			OpenStep();
			PlayersAttack();
		}

		/// <summary>Every living player card attacks in turn until one side is down.</summary>
		static void PlayersAttack()
		{
			for( int i = 0; i < 1000 && !Work.battle.isEnd; i++ ) { foreach( BattleWorkCardBase _card in Work.battle.fieldPlayer.GetCardList( true, false ) ) { Hit( _card ); } }
		}

		/// <summary>The AI the enemy's data names, set on a card object of it (as BattleCardEnemy.Init, less the card view).</summary>
		static AI_Base Ai( BattleWorkCardBase _enemy )
		{
			BattleCardBase _obj = new BattleCardBase();
			_obj.SetWork( _enemy );
			AI_Base _ai = EnemyManager.GetAIObject( ( (BattleWorkCardEnemy)_enemy ).epd.aiID );
			_ai.Set( _obj );
			return _ai;
		}

		/// <summary>
		/// One normal attack as the battle deals it (none with no target left): the action's first
		/// target and power (BatEff_ActPhysicalAtk.Think), the calculator's damage (CalcResult),
		/// taken through the target's buffs into its HP, the kill's drop (BatEff_Damage,
		/// BatEff_Die: their effects need the scene's card views).
		/// </summary>
		static void Hit( BattleWorkCardBase _atk )
		{
			BattleWorkFieldBase _mine = _atk.isEnemy ? (BattleWorkFieldBase)Work.battle.fieldEnemy : Work.battle.fieldPlayer;
			BatEff_Act _act = CardBattleActionManager.GetActionObject( NORMAL_ATTACK );
			_act.Set( _atk, _mine, _atk.isEnemy ? (BattleWorkFieldBase)Work.battle.fieldPlayer : Work.battle.fieldEnemy, true );
			List<BattleWorkCardBase> _targets = _act.GetTarget();
			if( 0 == _targets.Count ) { return; }
			_targets[0].hp -= _targets[0].buffMng.CalcDmg( Calc( _atk, _targets[0], _act.GetPower() ).calcDamage );
			if( _targets[0].isDead ) { _targets[0].DropItem(); }
		}

		static BattleWorkCalcResult.CalcResult Calc( BattleWorkCardBase _atk, BattleWorkCardBase _def, float _pow )
		{
			BattleWorkCalcResult _result = new BattleWorkCalcResult();
			CardBattleCalculator.CalcAtkDmg( _atk, _def, _pow, false, _result );
			return _result.listResult[0];
		}
	}
}
