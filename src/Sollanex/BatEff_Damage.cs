/*
 * Applies one damage result to its defending card and plays the matching hit and death
 * presentation. The first update lowers HP by the damage after the target's buffs adjust it,
 * records result statistics, shows a damage label and adds skill points to both cards. A kill then
 * goes through sub-steps 1 and 2, where it waits for the card's animation. An enemy taking at
 * least twice its max HP instead goes through sub-step 10. Both paths reach 98, where a BatEff_Die
 * child is queued. Duration divides times by FX_TIME_SCALE.
 */
using System;
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// ダメージ演出クラス.
	/// </summary>
	public class BatEff_Damage : BatEff
	{
		protected BattleWorkCalcResult.CalcResult calcResult_;
		protected EffectBase		dieEff_;

		public BatEff_Damage()
		{
		}
		
		public virtual bool Regist(BattleWorkCalcResult.CalcResult _result)
		{	
			calcResult_ = _result;
			BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.NO_WAIT);
			
			return true;
		}
		
		protected float Duration(float _srcDuration)
		{
			return (_srcDuration / FX_TIME_SCALE);
		}
		
		public override bool Update() 
		{
			if (false == isRun)
			{
				return isEnd;
			}

			BattleWorkCardBase target = calcResult_.defCardObj.bwCard;
			BattleWorkCardBase atker = calcResult_.atkCardObj.bwCard;
			
			/// <summary>
			/// 初期化.
			/// </summary>
			if (step_.IsSubStep(0))
			{
				// A target that is already dead takes no damage, and the action ends at once.
				if(target.isDead)
				{
					step_.step = (int)STEP.END;
					return isEnd;
				}

				int dmg = calcResult_.calcDamage;
				
				dmg = target.buffMng.CalcDmg(dmg);
				// The attacker's affinity against the target's attribute picks the reaction. Above
				// 1.0 gives a hit with a strong shake and an extra colored effect. Exactly 1.0
				// gives a plain hit reaction. Below 1.0 gives none.
				float atkCardAttrMagni = atker.nowCardWork.attrAffinityAtk[target.attr];

				if(atkCardAttrMagni > 1.0f)//HIT_TYPE_WEEK 
				{
					// When there is a movement locus, the hit reaction uses its final move vector
					// as the direction.
					if(calcResult_.locus!=null)
					{
						calcResult_.defCardObj.uiCard.FxDamage(calcResult_.locus.finalMoveVec.x,calcResult_.locus.finalMoveVec.y);
					}
					else
					{
						calcResult_.defCardObj.uiCard.FxDamage();
					}					
					CardBattle.uiBtl.uiBg.Shake(UIBgBattle.SHAKE_TYPE.WEEK);

					EffectUA hahenFX = EffectManager.CreateEffect(calcResult_.defCardObj.uiCard.locCardFx.transform,"UA_EFFECT_ID_HAHEN") as EffectUA;
					Transform fxTrans = null;
					if(hahenFX.anim != null ){
						hahenFX.anim.gameObject.SetActive(true);
						fxTrans = hahenFX.transform.SafeFindChildren("color_change_thick");
						// Tints the effect's thick and thin parts with the attacker's attribute
						// colors.
						FilterManager.SetColorChildren(fxTrans.gameObject,CardDataManager.GetAttrAddThickColor((AttrType.ID)calcResult_.atkCardObj.bwCard.attr));
						fxTrans = hahenFX.transform.SafeFindChildren("color_change_thin");
						FilterManager.SetColorChildren(fxTrans.gameObject,CardDataManager.GetAttrAddThinColor((AttrType.ID)calcResult_.atkCardObj.bwCard.attr));
					}

				}
				else if(atkCardAttrMagni == 1.0f )
				{
					calcResult_.defCardObj.uiCard.FxDamage();
				}
				//case HIT_TYPE_SMART: 何もしない
				
				if(calcResult_.hitType == (int)HitType.ID.DMG_CRITICAL)
				{// 振動実行(会心のみ)
					CardBattle.uiBtl.uiBg.Shake(UIBgBattle.SHAKE_TYPE.NORMAL);
				}
				
				// Real and displayed HP both drop by the buff-adjusted amount, not by the raw
				// calcDamage.
				target.hp -= dmg;
				target.dispHp -= dmg;

				//リザルト計算に必要なので保存
				target.AddResult(BattleWorkCardBase.RESULT_TYPE.GET_DMG,dmg);
				atker.AddResult(BattleWorkCardBase.RESULT_TYPE.SET_DMG,dmg);

				DmgStrategy dStrategy = new ConcreteDmg(calcResult_.damage,dmg,Duration(1.0f),calcResult_.hitType,calcResult_.attr);
				
				// The label appears at a random offset of up to 40 sideways and 50 vertically from
				// the card.
				Vector3 originPos = new Vector3(UnityEngine.Random.Range(-40f,40f),UnityEngine.Random.Range(-50f,50f),0f);
				EffectManager.CreateEffectDamageLabel(calcResult_.defCardObj.uiCard.transform,dStrategy, originPos);

				/// SP加算.
				StaticBattleParamData paramData = BattleDataManager.GetStaticBattleData(StaticParamType.ID.ADD_SP_FROM_DMG);
				
				float maxSP = paramData.paramList[1];
				// SP gain scales with the share of max HP lost. E.g. dmg 300 on hpMax 1000 with
				// paramList[1]=10 gives spCost 3, so the defender gets paramList[0] plus cntMax
				// times 3.
				float spRate = ((float)dmg / target.hpMax);
				float spCost = spRate * maxSP;
				//ダメージ時に加算.
				calcResult_.defCardObj.CalcSkillPoint(paramData.paramList[0] + target.countSkill.cntMax * spCost);

				// The attacker's share also uses the target's hpMax, but its own cntMax and
				// paramList[2] and [3].
				maxSP = paramData.paramList[2];
				spRate = ((float)dmg / target.hpMax);
				spCost = spRate * maxSP;
				//ダメージを与えた時に加算.
				calcResult_.atkCardObj.CalcSkillPoint(paramData.paramList[3] + atker.countSkill.cntMax * spCost);

				
				if(target.isDead == true)
				{
					//リザルト用　記録されてなかったから追加
					calcResult_.defCardObj.bwCard.AddResult(BattleWorkCardBase.RESULT_TYPE.GET_KILL,1);
					calcResult_.atkCardObj.bwCard.AddResult(BattleWorkCardBase.RESULT_TYPE.SET_KILL,1);

					if(target.isEnemy)
					{
						// ワーク情報更新
						if(atkCardAttrMagni > 1.0f)
						{
							Work.battle.niceKilled++;
						}
						
						// Overkill example: with hpMax 500, a dmg of 1000 or more takes the
						// sub-step 10 path.
						if( target.hpMax * 2.0f <= dmg)
						{
							step_.subStep = 10;
						}
						else
						{
							step_.subStep = 1;
						}
					}
					else{
						step_.subStep = 1;
					}
				}
				else{
					step_.subStep = 99;
				}
				
			}

			if(step_.IsSubStep(1))
			{
				dieEff_ = EffectManager.CreateEffect(calcResult_.defCardObj.uiCard.locCardFx.transform, "UA_EFFECT_ID_ENEMY_DIE_1");
				dieEff_.isAutoDestroy = false;

				step_.subStep = 2;
				
			}
			
			if(step_.IsSubStep(2))
			{
				// Waits until the card's hit animation has ended before the final death effects.
				if(calcResult_.defCardObj.uiCard.isFxPlaying == false && 
				   calcResult_.defCardObj.bwCard.isDead)
				{
					if(dieEff_){
						// Lets the first death effect, kept alive since sub-step 1, be cleaned up.
						dieEff_.isAutoDestroy = true;
					}
					if(calcResult_.defCardObj.bwCard.isEnemy == true)
					{
						EffectManager.CreateEffect(calcResult_.defCardObj.uiCard.locCardFx.transform, "UA_EFFECT_ID_ENEMY_DIE_2",CardBattle.uiBtl.goPanel41.transform);
					}
					step_.subStep = 98;
					
				}
			}
			
			if(step_.IsSubStep(10))
			{
				if(target.isDead == true)
				{
					calcResult_.defCardObj.uiCard.FlashTransGaugeHP();

					if(calcResult_.defCardObj.bwCard.isEnemy == true)
					{
						EffectBase dieFx = EffectManager.CreateEffect(calcResult_.defCardObj.uiCard.locCardFx.transform, "UA_EFFECT_ID_ENEMY_DIE_3",CardBattle.uiBtl.goPanel41.transform);
						if(dieFx.goFx != null)
						{
							// Orients the effect along the locus's final move, or upward when
							// there is no locus.
							Vector3 dir = (calcResult_.locus == null) ? Vector3.up : new Vector3(calcResult_.locus.finalMoveVec.x,calcResult_.locus.finalMoveVec.y,0f);
							float rotY = Vector3.Angle(dir, Vector3.right);
							if(dir.y < 0.0f){
								rotY *= -1.0f;
							}
							
							dieFx.goFx.transform.localRotation = Quaternion.FromToRotation(Vector3.right,dir);
						}
					}
																
					CardBattle.uiBtl.uiBg.Shake(UIBgBattle.SHAKE_TYPE.NORMAL);

					step_.subStep = 98;

				}
			}
			
			if(step_.IsSubStep(98))
			{
				// Only a card still dead at this point gets the die action, which is set up with
				// enemyField_ and myField_ swapped so the target is seen as the acting card.
				if(calcResult_.defCardObj.bwCard.isDead == true)
				{
					//消える演出.
					BatEff_Die deadAct = new BatEff_Die();
					deadAct.Set(calcResult_.defCardObj.bwCard,enemyField_,myField_,true);
					deadAct.Regist();
					
					// 子に登録.
					children_.Add(deadAct);
				}
				
				

				step_.subStep = 99;
			}
			
			
			if (step_.IsSubStep(99))
			{
				step_.step = (int)STEP.END;
			}
			
			step_.FxIncSubTime();
			
			return isEnd;
		}
	}
}
