/*
 * Plays the leader-skill cut-ins, first for the player's leader and then for the guild card. The
 * screen fades to half, and the cards are lifted with LocalToGlobal. For each card with a leader
 * skill, two effects are created paused, filled with the card's art and skill name once loaded,
 * and left to play until they are destroyed. Update is a chain of separate if blocks, so several
 * sub steps can pass in one call. A fade-out, a wait and canRunNext_ close the effect, and Regist
 * may skip playback and return −1.
 */
namespace Sollanex {
	/// <summary>
	/// リーダーになっているキャラのカードを表示するだけのエフェクト.
	/// </summary>
	public class BatEff_ShowAllLeaderSkill : BatEff
	{
		//================================================.
		// 定数.
		//================================================.
		/** ウィンドウフェードインにかかるフレーム. */
		protected const float	FADE_FRAME = 0.16f;
		/** サブステップ(RUNになると0から). */
		protected enum STEP_SUB {
			/// <summary>
			/// Stored in step_.subStep and only moved forward; a card without a skill skips its own
			/// steps.
			/// </summary>
			INIT = 0,				// 準備.
			FADEIN,					// フェードイン.
			PLAYER_EFFECT,			// プレイヤのリーダー演出.
			PLAYER_EFFECT_WAIT,		// プレイヤのリーダー演出待ち.
			FRIEND_EFFECT,			// フレンドのリーダー演出.
			FRIEND_EFFECT_WAIT,		// フレンドのリーダー演出待ち.
			FRIEND_EFFECT_END,		// フレンドのリーダー演出終了.
			FADEOUT,				// フェードアウト.
			END,					// 終了.
			FINISH,					// 完了.
		}
		
		//================================================.
		// 内部データ.
		//================================================.
		/** プレイヤのリーダーにリーダースキルがあるか. */
		protected bool 			isPlayerLeaderskill_;
		/** フレンドのリーダーにリーダースキルがあるか. */
		protected bool			isFriendLeaderskill_;
		/** サブステップ */
		protected SolviVik.Step	subStep_ = new SolviVik.Step();

		//================================================.
		// メインコード.
		//================================================.
		/** コンストラクタ */
		public BatEff_ShowAllLeaderSkill()
		{
		}
		/** @brief	エフェクトの登録.
			@return
				成功した場合,エフェクトの番号(エフェクト削除時に利用する).
				衝突した場合,-1を返す.  */
		public override int Regist( bool _isRunEff )
		{
			// Reset runs before the presence check, so the effect is reset even when it is not
			// queued.
			Reset();
			// バトルが終了していたら再生後に戻る
			if( !CardBattle.IsPresence() ) {
				// With no battle present, the effect is never queued; CalcResult runs instead and
				// Regist returns −1.
				_isRunEff = false;
			}

			if( _isRunEff ){
				return BattleEffectManager.SetEffect( this, BattleEffectManager.PRIORITY.HIGHT );		// 高優先
			}else{
				 CalcResult(); // 演出を再生しない場合でも結果は反映する.
				 return -1;
			}
		}
		
		/** 再生した場合としない場合で同じ処理をしたいのでその処理. */
		private void CalcResult()
		{
				
		}
		
		/** @brief	クラス内の変数を初期化する.  */
		protected override void Reset()
		{
			base.Reset();
			
			subStep_ = new SolviVik.Step();
		}
		/** ウィンドウフェードイン. */
		public virtual void FadeIn()
		{
			// Update calls LocalToGlobal on the leaders right after FadeIn, so running this reset
			// afterwards would undo that lift.
			CardBattle.cardMng.GlobalToLocalAll();
			
			// Fades from 0 to 0.5 over FADE_FRAME seconds, and FadeOut runs the same values in
			// reverse.
			CardBattle.uiBtl.uiFader.SetFade( true, 0.0f, 0.5f, FADE_FRAME, UIGameFader.TYPE.NORMARL );
		}
		
		/** ウィンドウフェードアウト. */
		public virtual void FadeOut()
		{
			CardBattle.cardMng.GlobalToLocalAll();
			
			CardBattle.uiBtl.uiFader.SetFade( false, 0.5f, 0.0f, FADE_FRAME, UIGameFader.TYPE.NORMARL );
		}
		
		/** 更新.
			@return
				終了時にtrue.  */
		public override bool Update()
		{
			if( !isRun ){
				return isEnd;
			}
			
			if( step_.IsSubStep( (int)STEP_SUB.INIT ) ){
				BattleCardBase	card	= CardBattle.cardMng.playerMng.GetLeader();
				
				isPlayerLeaderskill_ = ( card.leaderSkill != null );
				
				card				= CardBattle.cardMng.playerMng.GetGuild();
				
				// The guild card counts only if it exists, has a leader skill, and the quest's
				// friend data has isFriend set.
				isFriendLeaderskill_ = ( card != null && card.leaderSkill != null && Work.quest.execData.friend.isFriend );
				
				// With neither skill present, the sub step becomes FINISH, which the last if block
				// handles in this same call, so the effect ends with no fade.
				if( isPlayerLeaderskill_ || isFriendLeaderskill_ ) {
					// ウインドウ表示
					FadeIn();
					
					if( isPlayerLeaderskill_ ) {
						card				= CardBattle.cardMng.playerMng.GetLeader();
						card.uiCard.LocalToGlobal();
					}
					
					if( isFriendLeaderskill_ ) {
						card				= CardBattle.cardMng.playerMng.GetGuild();
						card.uiCard.LocalToGlobal();
					}
					
					step_.subStep = (int)STEP_SUB.FADEIN;
				}
				else {
					step_.subStep = (int)STEP_SUB.FINISH;
				} 
			}
			
			// ウインドウ表示待ち
			if( step_.IsSubStep( (int)STEP_SUB.FADEIN ) && ( step_.subTime > 0.24f ) ){
				if( !isPlayerLeaderskill_ ) {
					step_.subStep = (int)STEP_SUB.FRIEND_EFFECT;
				}
				else {
					BattleCardBase card	= CardBattle.cardMng.playerMng.GetLeader();
					
					EffectBase		effectBase;
					
					// カットインEffect生成
					effectBase			= EffectManager.CreateEffect( card.uiCard.locCardFx.transform, 
					                                                      "UA_EFFECT_ID_LEADER_CUT_IN",
					                                                      CardBattle.uiBtl.goPanel41.transform );
					// Both effects start paused and are appended in order, so Count−2 is the
					// cut-in (background) and Count−1 is the skill-name effect for later checks.
					effectBase.isAutoPlay = false;
					listEffObj_.Add( effectBase );

					effectBase			= EffectManager.CreateEffect( CardBattle.uiBtl.goPanel41.transform, 
					                                                      "UA_EFFECT_ID_CUT_IN_L_SKILL_NAME" );
					effectBase.transform.localPosition += new UnityEngine.Vector3( 0, -350, 0 );
					effectBase.isAutoPlay = false;
					listEffObj_.Add( effectBase );
					
					step_.subStep = (int)STEP_SUB.PLAYER_EFFECT;
				}
			}

			// プレイヤーエフェクト終了待ち
			if( step_.IsSubStep( (int)STEP_SUB.PLAYER_EFFECT ) &&
			    listEffObj_[ listEffObj_.Count - 1 ].isLoaded &&		// EffectObj名前ラベル
			    listEffObj_[ listEffObj_.Count - 2 ].isLoaded ){		// EffectObj背景ラベル
				// Both effects must report isLoaded before their children are edited.
				BattleCardBase card	= CardBattle.cardMng.playerMng.GetLeader();
				
				// The leader skill is registered only here, once the cut-in effects have loaded.
				card.leaderSkill.Regist( true );
				
				CardParamData cardParam = card.bwCard.cardWork.GetCardParam();				
				
				// 背景柄の差し替え
				EffectBase effectBase = listEffObj_[ listEffObj_.Count - 2 ];
				
				UISpritePj sprite		= effectBase.transform.SafeFindChildren( "dummy" ).GetComponent< UISpritePj >();
				
				// The background's dummy sprite gets the card art: an atlas prefab loaded from
				// CARD_GRAPHIC_PATH + cardImgFileS, the sprite cardImgName, and that atlas's
				// material.
				UnityEngine.GameObject atlasObj = UnityEngine.Resources.Load< UnityEngine.GameObject >( CardSpriteBase.CARD_GRAPHIC_PATH + cardParam.cardImgFileS );
				
				sprite.atlas		= atlasObj.GetComponent< UIAtlas >();
				sprite.spriteName	= cardParam.cardImgName;
				sprite.mNewMatrial	= sprite.atlas.spriteMaterial;
				
				effectBase.isAutoPlay = true;
				
				// リーダースキル名の差し替え
				effectBase				= listEffObj_[ listEffObj_.Count - 1 ];
				
				UILabel label			= effectBase.transform.SafeFindChildren( "label_skill" ).GetComponent< UILabel >();
				
				// The label shows the name of the skill found by the card's leadSkillID.
				CardSkillParamData skillParam = CardDataManager.GetSkillParam( cardParam.leadSkillID );
			
				label.text				= skillParam.skillName;
				
				// Playback starts only after both effects are filled in.
				effectBase.isAutoPlay = true;
				
				step_.subStep = (int)STEP_SUB.PLAYER_EFFECT_WAIT;
			}
			
			if( step_.IsSubStep( (int)STEP_SUB.PLAYER_EFFECT_WAIT ) &&
			    listEffObj_[ listEffObj_.Count - 1 ].isDestroy &&		// EffectObj名前ラベル
			    listEffObj_[ listEffObj_.Count - 2 ].isDestroy ){		// EffectObj背景ラベル
				// The friend part starts only after both player effects report isDestroy.
				step_.subStep = (int)STEP_SUB.FRIEND_EFFECT;
			}
			
			if( step_.IsSubStep( (int)STEP_SUB.FRIEND_EFFECT ) ){
				if( !isFriendLeaderskill_ ) {
					// Without a friend skill, FRIEND_EFFECT_END checks the last two effects, which
					// are the player's already destroyed ones, so the fade-out starts in the same
					// call.
					step_.subStep = (int)STEP_SUB.FRIEND_EFFECT_END;
				}
				else {
					BattleCardBase card	= CardBattle.cardMng.playerMng.GetGuild();
					
					EffectBase		effectBase;
					
					// カットインEffect生成
					effectBase = EffectManager.CreateEffect( card.uiCard.locCardFx.transform, 
					                                             "UA_EFFECT_ID_LEADER_CUT_IN",
					                                             CardBattle.uiBtl.goPanel41.transform );
					effectBase.isAutoPlay = false;
					listEffObj_.Add( effectBase );

					effectBase = EffectManager.CreateEffect( CardBattle.uiBtl.goPanel41.transform, 
					                                             "UA_EFFECT_ID_CUT_IN_L_SKILL_NAME" );
					effectBase.transform.localPosition += new UnityEngine.Vector3( 0, -350, 0 );
					effectBase.isAutoPlay = false;
					listEffObj_.Add( effectBase );
					
					step_.subStep = (int)STEP_SUB.FRIEND_EFFECT_WAIT;
				}
			}

			// フレンドエフェクト終了待ち
			if( step_.IsSubStep( (int)STEP_SUB.FRIEND_EFFECT_WAIT ) &&
			    listEffObj_[ listEffObj_.Count - 1 ].isLoaded &&		// EffectObj名前ラベル
			    listEffObj_[ listEffObj_.Count - 2 ].isLoaded ){		// EffectObj背景ラベル
				// This is the same fill-in as the player branch, done for the guild card.
				BattleCardBase	card	= CardBattle.cardMng.playerMng.GetGuild();
				
				card.leaderSkill.Regist( true );
				
				CardParamData cardParam = card.bwCard.cardWork.GetCardParam();				
				
				// 背景柄の差し替え
				EffectBase			effectBase = listEffObj_[ listEffObj_.Count - 2 ];
				
				UISpritePj			sprite		= effectBase.transform.SafeFindChildren( "dummy" ).GetComponent< UISpritePj >();
				
				UnityEngine.GameObject	atlasObj	= UnityEngine.Resources.Load< UnityEngine.GameObject >( CardSpriteBase.CARD_GRAPHIC_PATH + cardParam.cardImgFileS );
				
				sprite.atlas					= atlasObj.GetComponent< UIAtlas >();
				sprite.spriteName				= cardParam.cardImgName;
				sprite.mNewMatrial				= sprite.atlas.spriteMaterial;
				
				effectBase.isAutoPlay 			= true;
				
				// リーダースキル名の差し替え
				effectBase						= listEffObj_[ listEffObj_.Count - 1 ];
				
				UILabel				label		= effectBase.transform.SafeFindChildren( "label_skill" ).GetComponent< UILabel >();
				
				CardSkillParamData	skillParam	= CardDataManager.GetSkillParam( cardParam.leadSkillID );
			
				label.text					= skillParam.skillName;
				
				effectBase.isAutoPlay 		= true;
				
				// There is no separate friend wait step; FRIEND_EFFECT_END itself waits for the
				// friend effects to be destroyed.
				step_.subStep = (int)STEP_SUB.FRIEND_EFFECT_END;
			}
			
			if( step_.IsSubStep( (int)STEP_SUB.FRIEND_EFFECT_END ) &&
			    listEffObj_[ listEffObj_.Count - 1 ].isDestroy &&		// EffectObj名前ラベル
			    listEffObj_[ listEffObj_.Count - 2 ].isDestroy ){		// EffectObj背景ラベル
				step_.subStep = (int)STEP_SUB.FADEOUT;
			}
			
			if( step_.IsSubStep( (int)STEP_SUB.FADEOUT ) ){
				// FADEOUT and END each wait until subTime passes FADE_FRAME. subTime is advanced
				// by FxIncSubTime at the end of each running Update.
				if( step_.subTime > FADE_FRAME ) {
					FadeOut();

					step_.subStep = (int)STEP_SUB.END;
				}
			}
			
			// ウインドウ消える待ち.
			if( step_.IsSubStep( (int)STEP_SUB.END ) ){
				if( step_.subTime > FADE_FRAME ) {
					step_.subStep = (int)STEP_SUB.FINISH;
				}
			}
			
			// ウインドウが消えたことを確認したら終了
			if( step_.IsSubStep( (int)STEP_SUB.FINISH ) ){
				// canRunNext_ is set only on this path, just before the main step ends.
				canRunNext_ = true;
				step_.step = (int)STEP.END;
			}
			
			step_.FxIncSubTime();
			
			return isEnd;
		}
		
		/** 派生先用の更新処理.
			@return
				終了の場合 true.  */
		protected virtual bool SubUpdate()
		{
			// Returns true without doing anything; derived classes may override it.
			return( true );
		}
	}
}
