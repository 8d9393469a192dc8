/*
 * Drives one quest step of a card battle as a scene. GetPreloadUrl gathers the asset paths the
 * step needs: the background, player card art and skill effects, enemy art and effects for every
 * step, shared battle effects and fixed prefabs. SceneManager loads these before swapping scenes.
 * Init prepares the battle work and creates CardBattle. UpdateFrameLimit runs the battle each
 * tick; when it ends, it requests either the result scene or the same scene type again after
 * advancing the quest step.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class BattleScene : SceneBase
	{
		public BattleScene()
		{
			// For step 0 this clears the flag SceneManager reads to decide whether it fades the
			// loading panel out itself, and whether it may skip the fade-in when the assets are
			// already loaded.
			if( Work.quest.execData.execStep == 0 ) { isAutoLoadingDestoryUI_ = false; }
		}
		
		public override void Destroy()
		{
            CardBattle.Destroy();
		}
		
		public override void OpenScene()
		{
            ApplicationLoadLevelAsync( SceneName.BattleNormal, false );
		}
        
		public override void Init()
		{
			scenario_ = new ScenarioBattleNormal();
			
			Work.battle.StartQuestStep( );						// バトルワークの設定
			CardBattle.Create();	                        // バトルシステムの生成
		}
		
		public override string[] GetPreloadUrl()
		{
			// Paths are appended as found and not de-duplicated here, so an effect shared by two
			// cards appears twice.
			List<string> preloadUrl = new List<string>();
			
			// 背景情報から読む
			QuestParamData questParam = QuestDataManager.GetQuestData( Work.quest.execData.selectQuestID );	// パラメータの取得
			// A missing quest record just skips the background entries; the rest of the list is
			// still built.
			if( questParam != null )
			{
				BgParamData bg = BgDataManager.GetBgParam( questParam.bgID );
				List<string> bgData	= new List<string>( bg.param );
				preloadUrl.AddRange( bgData.ToArray() );
			}
			
			// エフェクトの情報から読む
			preloadUrl.AddRange( BatEffParts_TargetLocusSkillChild.LOCUS_PATH );
			
			// カードのスキルから読む
            CardSkillParamData skilldata = null;
			// Empty slots contribute no art or effects.
			foreach( BattleWorkCardBase work in Work.battle.fieldPlayer.listCard )
			{
				if( work.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL ) { continue; }
				
				// カードの画像
				preloadUrl.Add( CardSpriteBase.CARD_GRAPHIC_PATH + work.cardWork.GetCardParam().cardImgFileM + ".prefab" );
				
				// スキルエフェクト
				skilldata = work.cardWork.skill;
				// Each effect ID of the active skill is resolved through EffectDataManager to its
				// file name; empty IDs are skipped.
				foreach( string effectID in skilldata.effect )
				{
					// 生成用エフェクトファイル名取得
					if( effectID == string.Empty ) { continue; }
					preloadUrl.Add( EffectDataManager.GetEffectParam( effectID ).GetFileName() );
				}
				
                // リーダースキルエフェクト
				skilldata = work.cardWork.leaderSkill;
				// The leader skill's effects are resolved the same way as the active skill's, with
				// empty IDs skipped.
				foreach( string effectID in skilldata.effect )
				{
					// 生成用エフェクトファイル名取得
					if( effectID == string.Empty ) { continue; }
					preloadUrl.Add( EffectDataManager.GetEffectParam( effectID ).GetFileName() );
				}
			}
			
			// ステップのエネミー情報から読む
			QuestStepParamData stepdata	= null;
			// Step IDs come from the quest start data; when that data is marked null, the full
			// step list of TEST_QUEST_1 is used instead.
			List<string> stepIDList = new List<string>( Work.quest.execData.questStartData.stepIDList );
			if( Work.quest.execData.questStartData.isNull == true )
			{
				QuestParamData questdata = QuestDataManager.GetQuestData( QuestID.ID.TEST_QUEST_1 );	// パラメータの取得
				stepIDList = new List<string>( questdata.stepIDList );	// 全ステップ分
			}
			
	        // 描画ステップ分カードを取得
			for( int i = 0; i < stepIDList.Count; i++ )
			{
				// Every step of the quest is scanned, not only the current one, so enemy assets
				// for later steps are gathered up front.
				stepdata = QuestDataManager.GetStepData( stepIDList[i] );
				
				// ステップの情報からエネミーを割り出す
				EnemyBundle bundle		= EnemyManager.GetEnemyBundle( stepdata.paramID );
				
				// エネミーの数読み込み
				CardParamData cardData  = null;
                EnemyAIParam aiData     = null;
				// For each enemy in the step's bundle this adds its card art, then the effects of
				// every AI skill, its own skill and its leader skill.
				for( int no = 0; no < bundle.enemyList.Count; no++ )
				{
					// カード画像
					cardData = CardDataManager.GetCardParam( bundle.enemyList[no].cardIDName );
					preloadUrl.Add( CardSpriteBase.CARD_GRAPHIC_PATH + cardData.cardImgFileM + ".prefab" );
					
					// エフェクト
					aiData = EnemyManager.GetEnemyAIParam( bundle.enemyList[no].aiID );
					foreach( string aiskillId in aiData.skillID )
					{
						skilldata = CardDataManager.GetSkillParam( aiskillId );
						foreach( string effectID in skilldata.effect )
						{
							// 生成用エフェクトファイル名取得
							if( effectID == string.Empty ) { continue; }
							preloadUrl.Add( EffectDataManager.GetEffectParam( effectID ).GetFileName() );
						}
					}

					// The enemy card's skillID and leadSkillID are looked up like the AI skills,
					// with empty effect IDs skipped in each.
					skilldata = CardDataManager.GetSkillParam( cardData.skillID );
					foreach( string effectID in skilldata.effect )
					{
						// 生成用エフェクトファイル名取得
						if( effectID == string.Empty ) { continue; }
						preloadUrl.Add( EffectDataManager.GetEffectParam( effectID ).GetFileName() );
					}
					
					skilldata = CardDataManager.GetSkillParam( cardData.leadSkillID );
					foreach( string effectID in skilldata.effect )
					{
						// 生成用エフェクトファイル名取得
						if( effectID == string.Empty ) { continue; }
						preloadUrl.Add( EffectDataManager.GetEffectParam( effectID ).GetFileName() );
					}
				}
			}
			
			// バトル共通のエフェクト
			string[] addURL = new string[]
            { 
				"UA_EFFECT_ID_CUT_IN",
				"UA_EFFECT_ID_ENEMY_DIE_1",
				"UA_EFFECT_ID_ENEMY_DIE_2",
				"UA_EFFECT_ID_ENEMY_DIE_3",
				"UA_EFFECT_ID_HAHEN",						// 破片
				"UA_TRANS_CARD_DMG",						// ダメージ数値
				"EFFECT_ID_HIT_CRITICAL",
				"EFFECT_ID_HIT_00",
				"UA_EFFECT_ID_ENEMY_ITEM_DROP",				// ドロップアイテムのゲットアニメ
                "UA_EFFECT_ID_IS_THE_BOSS_01",				// VSエフェクトワイド
				"UA_EFFECT_ID_IS_THE_BOSS_02",				// VSエフェクトスター

            };
			// These IDs go through EffectDataManager like the card effects, so the list holds
			// resolved file names rather than the IDs themselves.
			EffectParamData param = null;
			foreach( string id in addURL )
			{
				param = EffectDataManager.GetEffectParam( id );
				preloadUrl.Add( param.GetFileName() );
			}
			
            // カードのエフェクト以外
            string[] addSoloURL = new string[]
            { 
                "Prefab/effect/battle/other/PH_effect_dropSkillPoint",
                "Prefab/ui/battle/PH_battle_target_green",              // 予測移動ターゲット
                "Prefab/ui/battle/PH_battle_target_red",                // 予測移動ターゲット
                
			};
            // These entries are already resource paths and are added unchanged.
            foreach( string url in addSoloURL )
			{
                preloadUrl.Add( url );
            }
            
			return( preloadUrl.ToArray( ) );
		}
		
		/// <summary>
		/// Once an end was requested, isEnd_ is set before CardBattle.Update. This tick still
		/// updates the battle but returns true, so SceneManager goes on to load the next scene.
		/// </summary>
		public override bool UpdateFrameLimit()
		{
		    if( isReqEnd_ == true )
			{
				isEnd_ = true;
			}
			
			CardBattle.Update();			// バトルの実行
			
			// The isReqEnd_ check keeps a finished battle from requesting the transition again
			// while an end request is pending.
			if( ( CardBattle.isEnd == true ) && ( isReqEnd_ == false ) )
			{
				// クエスト→リザルトへ遷移
				// 現在ステートが戦闘不能であれば終わり
				if( ( Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_LOSE) ) || ( Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_GIVEUP) ) || ( Work.battle.isEndQuestStep ) )
				{
					// Lose, give-up, or the last step finished all lead to the quest result scene.
					SceneManager.ReqNextScene( SceneType.ID.QUEST_RESULT );
				}else
				{
					// Otherwise the step advances and the same scene type is requested again, so
					// SceneManager builds a fresh BattleScene for the next step.
					Work.battle.NextQuestStep( );
					SceneManager.ReqNextScene( SceneManager.nowSceneType );
				}
			}
			
			return( isEnd );
		}
	}
}
