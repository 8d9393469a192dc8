/*
 * Drives one enemy card in the battle UI on top of UIBattleCard_Base. CreateCard finds the card's
 * child objects through CreateUI, binds the battle work data, fills the HP, speed and skill gauges
 * and stops child animations. UpdateFx later plays the entry animation, staggered by the card
 * index, logs the enemy to the quest log and, for bosses, spawns two tinted boss effects.
 * UpdatePos lifts the card shortly before it acts, and FxDie and FxFlee drop it as target and hide
 * the entry effect.
 */
using UnityEngine;

namespace Sollanex
{
public class UIBattleEnemyCard : UIBattleCard_Base
{
	/// <summary>
	/// Clip name played on the card's children for the entry effect, and also used to find that
	/// Animation so the boss effects can be timed from it.
	/// </summary>
	protected const string APPE_ANIM_NAME = "PH_battle_enemy_start";

	// ************************************************************
	// public method
	// ************************************************************
	// UI生成
	public void CreateCard(int _idx, BattleWorkCardBase _bce)
	{
		// CreateUI runs before any check, so child references are looked up even when no data is
		// passed; every later step needs locCard_ and then a built card sprite, and the method
		// stops quietly without them.
		CreateUI();

		if (_bce == null)
		{
			return;
		}

		if (null == this.locCard_)
		{
			return;
		}

		bwcb_ = _bce;

		// CreateCard_ builds the card image from cardWork; cardSp_ is checked afterwards because
		// the gauges are only filled once that sprite exists.
		CreateCard_(_idx, _bce.cardWork);

		if (null == cardSp_)
		{
			return;
		}
		SetGaugeHP(_bce);
		SetGaugeSpd(_bce);
		SetGaugeSkill(_bce);

		// マスキングを切る
		UIPanel uiPanel = transform.parent.gameObject.AddComponent<UIPanel>();
		// The panel is added to the parent object with depth 51, so the whole card slot draws as
		// its own panel layer.
		uiPanel.depth = 51;

		// Child animations are stopped so the entry animation stays idle until UpdateFx starts it
		// after this card's delay.
		SolviVik.AnimUtil.StopAnimChildren(this.gameObject);

		// HPバーのアトリビュート色
		SolviVik.FilterManager.SetColorChildren(goGaugeHp_, Sollanex.CardDataManager.GetAttrColor((Sollanex.AttrType.ID)this.bwcb_.attr));
	}

	// ************************************************************
	// private method
	// ************************************************************
	protected override void UpdateFx()
	{
		base.UpdateFx();

		if (isAppeAnimEnable_)
		{
			appeAnimDelayTime_ += Time.deltaTime;
			// The delay grows by 0.2 seconds per index, so card 0 starts on the first update and
			// card 3 once more than 0.6 seconds have passed; isShowAppeAnim_ lets it fire a single
			// time.
			if (appeAnimDelayTime_ > 0.2f * idx_ && 
				!isShowAppeAnim_)
			{
				isShowAppeAnim_ = true;

				SolviVik.AnimUtil.PlayAnimChildren(this.gameObject, APPE_ANIM_NAME);
				// The Animation and the L_ef_start transform are kept so the boss effects can read
				// the clip time and FxDie or FxFlee can hide the effect later.
				appeAnim_ = SolviVik.AnimUtil.FindAnimationInChildren(this.gameObject, APPE_ANIM_NAME);
				transAppeAnim_ = this.transform.SafeFindChildren("L_ef_start");

				GameSound.PlaySE(SoundID.ID.SE_ENEMY_APPER);

				//クエスト実行データへのログ追記
				var e = bwcb_ as BattleWorkCardEnemy;
				// Records the enemy id, card id, drop card and level against the current quest
				// step; the cast requires bwcb_ to hold a BattleWorkCardEnemy.
				Work.quest.execData.logConverter.AddEnemy(Work.quest.execData.execStep, e.epd.id, 
				                                          e.cardWork.id, e.epd.dropIDCard, e.lv);
				
				EffectUA eua = null;
				// ボスの場合はレタリングエフェクト
				if (((BattleWorkCardEnemy)bwcb_).epd.isBoss)
				{
					// ボス1
					eua = EffectManager.CreateEffect(locCardFx_.transform, "UA_EFFECT_ID_IS_THE_BOSS_01", CardBattle.uiBtl.goPanel55.transform, true) as EffectUA;
					listEff_.Add(eua);
					// Each boss effect waits for the entry clip's playback time, read right after
					// the clip starts, plus one second.
					eua.delayTime = appeAnim_[appeAnim_.clip.name].time + 1.0f;
				
					if (eua.anim != null)
					{
						Transform transColor = null;
						// The effect's animation object is switched on only while the
						// color_change_thick child is found and tinted with the attribute's thick
						// color, then switched off again.
						eua.anim.gameObject.SetActive(true);
						transColor = eua.transform.SafeFindChildren("color_change_thick");
						SolviVik.FilterManager.SetColorChildren(transColor.gameObject, CardDataManager.GetAttrAddThickColor((Sollanex.AttrType.ID)bwcb_.attr));
						eua.anim.gameObject.SetActive(false);
					}

					// ボス2
					eua = EffectManager.CreateEffect(locCardFx_.transform, "UA_EFFECT_ID_IS_THE_BOSS_02", CardBattle.uiBtl.goPanel41.transform, true) as EffectUA;
					listEff_.Add(eua);
					eua.delayTime = appeAnim_[appeAnim_.clip.name].time + 1.0f;
					
					if (eua.anim != null)
					{
						Transform transColor = null;
						eua.anim.gameObject.SetActive(true);
						transColor = eua.transform.SafeFindChildren("color_change_thick");
						SolviVik.FilterManager.SetColorChildren(transColor.gameObject, CardDataManager.GetAttrAddThickColor((Sollanex.AttrType.ID)bwcb_.attr));
						eua.anim.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	public override void FxAttack()
	{
		// Passes the negated FX_ATK_RANGE_Y, so the enemy's attack motion runs the opposite way in
		// Y from a positive range.
		FxAttack(-FX_ATK_RANGE_Y, FX_ATK_FRAME);
	}

	protected override void CreateUI()
	{
		base.CreateUI();

		// Looks up the enemy variants of the card children by name; goGaugeSkillFullAnim_,
		// goLightBg_ and goGaugeSkill_ are used without null checks, so those children must exist
		// under this card.
		locCard_        = transform.SafeFindChildren("L_card").SafeGetGameObject();
		locCardFx_      = transform.SafeFindChildren("L_card_effect").SafeGetGameObject();
		goGaugeHp_      = transform.SafeFindChildren("gauge_hp1_enemy").SafeGetGameObject();
		goGaugeHpFx_    = transform.SafeFindChildren("gauge_hp_enemy").SafeGetGameObject();
		goGaugeSpd_     = transform.SafeFindChildren("gauge_atk_enemy").SafeGetGameObject();
		goGaugeSpdFx_   = transform.SafeFindChildren("gauge_atk1_enemy").SafeGetGameObject();
		// A UIPlayTween is added to the speed effect gauge each time CreateUI runs, and only when
		// that child was found.
		if (null != goGaugeSpdFx_) uiPlayTWSpdFx_ = goGaugeSpdFx_.AddComponent<UIPlayTween>();
		goGaugeSkill_   = transform.SafeFindChildren("gauge_spd_enemy").SafeGetGameObject();
		goGaugeSkillFull_ = transform.SafeFindChildren("ef_skill_full").SafeGetGameObject();
		goGaugeSkillFullAnim_ = transform.SafeFindChildren("L_skill_max").SafeGetGameObject();
		goGaugeSkillFullAnim_.SetActive(false);
		goGaugeSkillFullBg_ = transform.SafeFindChildren("bg_skill_full").SafeGetGameObject();
		goLightBg_ = transform.SafeFindChildren("ef_skill_01").SafeGetGameObject(); goLightBg_.SetActive(false);

		Transform trans = null;
		trans           = goGaugeSkill_.transform.SafeFindChildren("sp_battle_gauge_spd_enemy");
		spGauge_        = trans.GetComponent<UISprite>();
	}

	public override void FxDie(float _rate)
	{
		base.FxDie(_rate);
		isFxPlaying_Die_ = true;
		// ターゲットから消す
		if (CardBattle.cardMng.enemyMng.GetTargetCard() != null && 
		    CardBattle.cardMng.enemyMng.GetTargetCard().uiCard == this)
		{
			// Clears the enemy manager's target when it points at this card, so a dying card is no
			// longer selected.
			CardBattle.cardMng.enemyMng.SetTargetCard(null);
		}
		// 出現アニメを切る
		if (transAppeAnim_ != null)
		{
			transAppeAnim_.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Adds a vertical lift to fxOfsAtk_ before the card acts; nothing happens for NORMAL cards,
	/// during the attack motion, or while cntRate is negative.
	/// </summary>
	public override void UpdatePos()
	{
		// NORMALは処理をしない
		if (bwcb_.type == BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL) return;

		// 攻撃時のモーション以外
		if (!isFxPlaying_Attack)
		{
			if (bwcb_.countAction.cntRate >= 0.0f)
			{
				float fOfsY = 0.0f;
				float fOfsDY = fOfsY + 40.0f;
				
				// ０．５秒前からゲージを減らす演出を開始する
				float fOfsDYRangeSec = (bwcb_.countAction.cntMax > (0.5f) ? (0.5f) : bwcb_.countAction.cntMax);
				// fRate runs from 0 to 1 over the last half second of the action count, or over
				// all of it when cntMax is shorter: with cntMax 2 and cntNow 1.75, fRate is (1.75
				// - 1.5) / 0.5 = 0.5, so y gains 20 of the 40 units.
				float fRate = (bwcb_.countAction.cntNow - (bwcb_.countAction.cntMax - fOfsDYRangeSec)) / fOfsDYRangeSec;
				
				if (fRate < 0.0f)
				{
					fRate = 0.0f;
				}
				else if (fRate > 1.0f)
				{
					fRate = 1.0f;
				}
				
				// The blend is between fOfsY (0) and fOfsDY (40), so the lift equals 40 times
				// fRate and is added to, not assigned to, the offset.
				fxOfsAtk_.y += (1.0f - fRate) * fOfsY + fRate * fOfsDY;
			}
		}
	}

	// 倒されている時
	protected override void FxDieUpdate()
	{
		// Alpha falls by one unit per second; once it is zero or below the die effect is marked
		// done, and that frame's value is still applied to the children.
		fxAlpha_ -= Time.deltaTime;
		if (fxAlpha_ <= 0.0f)
		{
			isFxPlaying_Die_ = false;
		}
		SolviVik.FilterManager.SetAlphaChildren(gameObject, fxAlpha_);
	}

	// 逃げるとき
	public override void FxFlee()
	{
		base.FxFlee();
		if (transAppeAnim_ != null)
		{
			transAppeAnim_.gameObject.SetActive(false);
		}
	}
}
}
