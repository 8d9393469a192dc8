/*
 * Animates items dropped from a card. Each drop result becomes an item plus an effect spawned at
 * the card, which bounces sideways to a spread-out spot. After a short staggered wait, each effect
 * flies to the common bar's card position. When an item's fly animation finishes, its reward is
 * added to the quest data, and the action ends once every item effect has been destroyed. Per-item
 * state is held in parallel lists that share one index, and each item has its own Step.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// カードドロッククラス.
	/// </summary>
	public class BatEff_CardDrop : BatEff
	{
		const int REF_CNT = 3;
		const float DROP_X = 100f;
		const float ROT_TIME = 0.4f;
		
		DropItem dropItem_;
		UIBattleCard_Base uiCard_;
		float nowRate_ = 0.0f;
		List<ItemData> listItem_ = new List<ItemData>();
		List<EffectUA> listItemEff_ = new List<EffectUA>();
		List<Vector3> listItemStartPos_ = new List<Vector3>();
		List<Vector3> listItemEndPos_ = new List<Vector3>();
		List<SolviVik.Step> listStep_ = new List<SolviVik.Step>();
		List<bool> listIsReward = new List<bool>();
		int refCnt_ = REF_CNT;
		
		public BatEff_CardDrop(UIBattleCard_Base _uiCard, DropItem _dropItem)
		{
			uiCard_ = _uiCard;
			dropItem_ = _dropItem;
		}
		
		public override int Regist()
		{
			//カードの演出等は、最上位に登録.
			return BattleEffectManager.SetEffect(this, BattleEffectManager.PRIORITY.NO_WAIT);
		}
		
		public override bool Update()
		{
			ItemData item = null;
			EffectUA fxUI = null;
			DropItemParam dropItem = null;

			if (false == isRun)
			{
				return isEnd;
			}

			/// <summary>
			/// ドロップ準備1.
			/// </summary>
			if (step_.IsSubStep(0))
			{
				// Spreads the items across a band of width DROP_X to the left of the start. With 4
				// items, x is 25 and the offsets are -87.5, -62.5, -37.5 and -12.5.
				float x = DROP_X / dropItem_.resultList_.Count;
				for(int i=0;i<dropItem_.resultList_.Count;i++)
				{
					dropItem = dropItem_.resultList_[i];
					item = new ItemData(dropItem.cate,dropItem.itemID,dropItem.num,0,dropItem.lv);
					listItem_.Add(item);
					
					fxUI = EffectManager.CreateEffect(
						uiCard_.locCardFx.transform,
						"UA_EFFECT_ID_ENEMY_ITEM_DROP",
						CardBattle.uiBtl.goPanel41.transform) as EffectUA;
					// Auto-destroy is held off so the effect lasts until step 30 turns it back on.
					fxUI.isAutoDestroy = false;
					listItemEff_.Add(fxUI);
					
					listItemStartPos_.Add(fxUI.transform.localPosition);
					
					Vector3 offset = new Vector3(-DROP_X + x / 2.0f + x * i,-20f,0f);
					listItemEndPos_.Add(fxUI.transform.localPosition + offset);
					
					listIsReward.Add(false);
					listStep_.Add(new SolviVik.Step());

					nowRate_ = 0.0f;
				}

				step_.subStep = 10;
			}
			
			/// <summary>
			/// ドロップ処理
			/// </summary>
			if(step_.IsSubStep(10))
			{
				// nowRate_ grows by frame time, so the bounce phase lasts about one second.
				nowRate_ += Time.deltaTime;

				if(1.0f <= nowRate_)
				{
					step_.subStep = 20;
				}

				for(int i=0;i<listItem_.Count;i++)
				{
					Vector3 pos =  (1.0f - nowRate_) * listItemStartPos_[i] + nowRate_ * listItemEndPos_[i];

					float rate = 0.0f;

					// The bounce height shrinks at each third of the phase: refCnt_ is 3, 2 and
					// then 1, giving factors 1, 0.5 and 0.25; any other value gives 0.
					refCnt_ = REF_CNT - (int)(nowRate_/0.333334f);
					switch(refCnt_)
					{
					case 3:
						rate = 1.0f;
						break;
					case 2:
						rate = 0.5f;
						break;
					case 1:
						rate = 0.25f;
						break;
					default:
						rate = 0.0f;
						break;
					}
					
					// The sine covers 1.5 full turns over the phase, and taking its absolute value
					// gives three upward arcs, each up to DROP_X high before the factor is
					// applied.
					float n = Mathf.Sin((360.0f * 1.5f) * nowRate_ * Mathf.PI / 180.0f) * (DROP_X);
					
					if(n < 0.0f){
						n *= -1;
					}
					
					pos = pos + new Vector3(0, n, 0.0f) * rate;
					
					listItemEff_[i].transform.localPosition = pos;
				}
			}
			
			/// <summary>
			/// ドロップ処理
			/// </summary>
			if(step_.IsSubStep(20))
			{
				bool isAllEnd = true;

				for(int i=0;i<listItem_.Count;i++){
					// A null effect means this item is finished, so it no longer keeps isAllEnd
					// false.
					if(listItemEff_[i] == null){
						if(listIsReward[i] == false){
							listIsReward[i] = true;
						}
						continue;
					}
					
					isAllEnd = false;
					
					if(listStep_[i].IsStep(0)){
						listStep_[i].time += Time.deltaTime;
						// Each item waits 0.5 plus 0.03 per index, so the items leave one after
						// another; an item only leaves if its effect has an animation.
						if(listStep_[i].time >= 0.5F + (i * 0.03f) &&
						   	(listItemEff_[i].anim != null)){
							// Switches to world positions, since the destination is the common
							// bar's card transform.
							listItemStartPos_[i] = listItemEff_[i].transform.position;
							listItemEndPos_[i] = CardBattle.uiBtl.uiCommonBar.transCard.position;
							
							listItemEff_[i].anim.Play("card_effect_drop_02");
							listStep_[i].step = 20;
						}
					}
					if(listStep_[i].IsStep(20)){
						float rate = listItemEff_[i].GetAnimRate("card_effect_drop_02");
						
						Vector3 pos =  (1.0f - rate) * listItemStartPos_[i] + rate * listItemEndPos_[i];
						listItemEff_[i].transform.position = new Vector3(pos.x,pos.y,listItemEff_[i].transform.position.z);
						if(listItemEff_[i].isPlaying == false){
							// The reward is granted only here, when the fly animation stops
							// playing.
							Work.quest.execData.AddStepReward(new ItemData[]{listItem_[i]});
							
							listItemEff_[i].transform.position = listItemEndPos_[i];
							listItemEff_[i].anim.Play("card_effect_drop_03");
							listItemEff_[i].isAutoDestroy = true;
							GameSound.PlaySE(SoundID.ID.SE_TAKARA_IN_01);
							listStep_[i].step = 30;
						}
					}
					
					if(listStep_[i].IsStep(30)){
						// Clearing the slot is how step 20 counts this item as finished.
						if(listItemEff_[i].isDestroy){
							listItemEff_[i] = null;
						}
					}
				}
				
				if(isAllEnd == true){
					step_.step = (int)STEP.END;
				}
			}
			
			
			step_.FxIncSubTime();
			return isEnd;
		}

		/// <summary>
		/// ドロップ完了.カードオブジェクト消滅時のイベント.
		/// </summary>
		///<param name="_e">イベントパラメータ</param>
		private void MoveToBar(EventBase _e)
		{
			SolviVik.Step _step = _e.param["hitParam"] as SolviVik.Step;
			_step.step = 10;
		}
	}
}
