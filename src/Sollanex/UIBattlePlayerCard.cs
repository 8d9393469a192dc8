/*
 * Drives one player card in the battle UI on top of UIBattleCard_Base. CreateCard finds the
 * children through CreateUI, binds the work data, picks the leader or guild frame and fills the
 * gauges. Each UpdateFx then recolors the HP gauge and label by remaining HP and grays the skill
 * gauge when the skill cannot be paid. FxDie fades the card into grayscale over FxDieUpdate
 * frames, and FxResurrection sets the gray amount back to zero.
 */
using UnityEngine;

namespace Sollanex
{
public class UIBattlePlayerCard : UIBattleCard_Base
{
	// ************************************************************
	// private member
	// ************************************************************
	GameObject  goFrameLeader_;     //リーダータイプの枠
	GameObject  goFrameGuild_;      //ギルドタイプの枠

	// isClickSkillBtn用
	bool isClickSkillBtn_ = false;
	
	// fx用
	protected float fxGrayRate_;

	// ************************************************************
	// public method
	// ************************************************************
	// UI作成
	public void CreateCard(int _idx, BattleWorkCardBase _bcp)
	{
		// Same order as the enemy card: CreateUI first, then early returns when the data, locCard_
		// or the built card sprite is missing, leaving the frames and gauges as CreateUI set them.
		CreateUI();

		if (_bcp == null)
		{
			return;
		}

		if (null == this.locCard_)
		{
			return;
		}

		this.bwcb_ = _bcp;

		CreateCard_(_idx, _bcp.cardWork);
		
		if (null == cardSp_)
		{
			return;
		}

		// The frame type is applied before the gauges; both frame objects start hidden in
		// CreateUI.
		SetFrameType(_bcp.type);
		SetGaugeHP(_bcp);
		SetGaugeSpd(_bcp);
		SetGaugeSkill(_bcp);
	}

	/**
	 * フレームをリーダー、ギルド、通常で変更する
	 */
	public void SetFrameType(BattleWorkCardBase.CARD_TYPE _type)
	{
		// At most one frame ends visible: TYPE_LEADER shows the leader frame, TYPE_GUILD the guild
		// frame, and any other type hides both; frame children that were not found are skipped.
		if (null != goFrameLeader_)
		{
			goFrameLeader_.SetActive(_type.Equals(BattleWorkCardBase.CARD_TYPE.TYPE_LEADER));
		}
		if (null != goFrameGuild_)
		{
			goFrameGuild_.SetActive(_type.Equals(BattleWorkCardBase.CARD_TYPE.TYPE_GUILD));
		}
	}

	// ************************************************************
	// private method
	// ************************************************************
	void OnClickEventUseSkill(SolviVik.EventBase _e)
	{
	}

	// UI作成
	protected override void CreateUI()
	{
		base.CreateUI();
		
		// Looks up the player variants of the card children, which also include the HP label and
		// its root; goGaugeSkillFullAnim_, goLightBg_ and goGaugeSkill_ are used without null
		// checks and must exist.
		locCard_        = transform.SafeFindChildren("L_card").SafeGetGameObject();
		locCardFx_      = transform.SafeFindChildren("L_card_effect").SafeGetGameObject();
		goGaugeHp_      = transform.SafeFindChildren("gauge_hp1_player").SafeGetGameObject();
		goGaugeHpFx_    = transform.SafeFindChildren("gauge_hp_player").SafeGetGameObject();
		goLabelHP_      = transform.SafeFindChildren("label_hp_player").SafeGetGameObject();
		goGaugeHpRoot_  = transform.SafeFindChildren("L_gauge_hp_player").SafeGetGameObject();
		goGaugeSpd_     = transform.SafeFindChildren("gauge_atk_player").SafeGetGameObject();
		goGaugeSpdFx_   = transform.SafeFindChildren("gauge_atk1_player").SafeGetGameObject();
		if (null != goGaugeSpdFx_) uiPlayTWSpdFx_ = goGaugeSpdFx_.AddComponent<UIPlayTween>();
		goGaugeSkill_   = transform.SafeFindChildren("gauge_spd_player").SafeGetGameObject();
		goGaugeSkillFull_ = transform.SafeFindChildren("ef_skill_full").SafeGetGameObject();
		goGaugeSkillFullAnim_ = transform.SafeFindChildren("L_skill_max").SafeGetGameObject();
		goGaugeSkillFullAnim_.SetActive(false);
		goGaugeSkillFullBg_ = transform.SafeFindChildren("bg_skill_full").SafeGetGameObject();
		goLightBg_ = transform.SafeFindChildren("ef_skill_01").SafeGetGameObject(); goLightBg_.SetActive(false);

		Transform trans = null;
		trans           = goGaugeSkill_.transform.SafeFindChildren("sp_battle_gauge_spd_player");
		spGauge_        = trans.GetComponent<UISprite>();

		// フレーム画像
		goFrameLeader_ = transform.SafeFindChildren("battle_card_type_leader").SafeGetGameObject();
		// Both frames are hidden here, so a card shows no frame until SetFrameType runs.
		if (null != goFrameLeader_) goFrameLeader_.SetActive(false);
		goFrameGuild_ = transform.SafeFindChildren("battle_card_type_guild").SafeGetGameObject();
		if (null != goFrameGuild_) goFrameGuild_.SetActive(false);
	}

	protected override void UpdateFx()
	{
		base.UpdateFx();

		// HP色の更新
		UpdateHpColor();
		// Both colors are recomputed on every effect update, after the base update.
		UpdateSpColor();
	}

	// HP色の更新
	void UpdateHpColor()
	{
		// NORMALは処理をしない
		if (bwcb_.type == BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL) return;

		Color colGauge;
		Color colGTop;
		Color colGBottom;
		Color colEffect;

		// Bands by displayed HP share: above 0.5 green, above 0.25 yellow, otherwise red. For
		// example 30 of 100 gives 0.3 and the yellow set, and exactly 0.5 also falls to yellow.
		float fRate = (float)(bwcb_.dispHp) / (float)(bwcb_.hpMax);
		if (fRate > 0.5f)
		{
			colGauge   = Color.green;
			colGTop    = Color.green;
			colGBottom = new Color(0.627451f, 0.9019608f, 0.0f);
			colEffect  = new Color(0.0f, 0.19607843f, 0.0f);
		}
		else if (fRate > 0.25f)
		{
			colGauge   = Color.yellow;
			colGTop    = Color.yellow;
			colGBottom = new Color(1.0f, 0.5882353f, 0.0f);
			colEffect  = new Color(0.19607843f, 0.19607843f, 0.19607843f);
		}
		else
		{
			colGauge   = Color.red;
			colGTop    = Color.red;
			colGBottom = Color.red;
			colEffect  = new Color(0.19607843f, 0.0f, 0.19607843f);
		}
		
		// 色の変更
		UISprite uiSprite;
		// Only the first UISprite under the HP gauge and the first UILabel under the HP label are
		// recolored; the label gets gradient and effect colors.
		uiSprite = goGaugeHp_.GetComponentInChildren<UISprite>();
		uiSprite.color = colGauge;
		
		UILabel UILHP = goLabelHP_.GetComponentInChildren<UILabel>();
		UILHP.gradientTop    = colGTop;
		UILHP.gradientBottom = colGBottom;
		UILHP.effectColor    = colEffect;
	}
	
	// SP色の更新
	void UpdateSpColor()
	{
		if (CardBattle.cardMng == null)
		{
			return;
		}

		// NORMALは処理をしない
		if (bwcb_.type == BattleWorkCardBase.CARD_TYPE.TYPE_NORMAL) return;

		// The battle card for this work data must be a BattleCardPlayer, otherwise the gauge color
		// is left as it is.
		BattleCardPlayer bcp = CardBattle.cardMng.GetCard(bwcb_) as BattleCardPlayer;
		if (bcp == null)
		{
			return;
		}
		
		// Ariaは抜けます
		if (bwcb_.countSkill.IsAria())
		{
			return;
		}
		
		// SPのゲージのアトリ色判定を行う
		if (bcp.IsCalcSkillPoint(-bcp.ai.GetCalcSpWithAtk()))
		{
			// The skill gauge keeps its attribute color when IsCalcSkillPoint accepts the negated
			// value from GetCalcSpWithAtk, and turns gray otherwise; during Aria the color is not
			// touched.
			this.InitSpGaugeColor((Sollanex.AttrType.ID)bwcb_.attr);
		}
		else
		{
			this.spGauge_.color = Color.gray;
		}
	}
	
	public override void FxDie(float _rate)
	{
		base.FxDie(_rate);
		// The damage offset is zeroed so the dead card rests in place.
		fxOfsDmg_ = Vector2.zero;

		isFxPlaying_Die_ = true;

		// The grayscale shader starts at full rate, then fxGrayRate_ takes _rate, so the first
		// FxDieUpdate frame sets the gray amount from that starting value.
		SolviVik.FilterManager.SetShaderChildren(this.gameObject, SolviVik.FilterManager.TYPE_GRAYSCALE);
		SolviVik.FilterManager.SetMaterialAnimRateChildren(this.gameObject, 1.0f);
		fxGrayRate_ = _rate;
	}
	
	// 倒されている時
	protected override void FxDieUpdate()
	{
		// The gray amount rises two units per second and is clamped at 1, where the die effect
		// ends; starting from 0 that takes half a second.
		fxGrayRate_ += Time.deltaTime * 2.0f;
		if (fxGrayRate_ >= 1.0f)
		{
			fxGrayRate_ = 1.0f;
			isFxPlaying_Die_ = false;
		}
		SolviVik.FilterManager.SetMaterialAnimRateChildren(gameObject, fxGrayRate_);
		// GrayScaleをスキップしてくれないと、ステンシルバッファで
		// 描画のおかしさが発生してしまうため、OnEnableを強制で読ませて回復する
		this.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
	}

	public override void FxResurrection()
	{
		base.FxResurrection();
		
		// Rate 0 sets the gray amount back to none; the grayscale shader set in FxDie is not
		// replaced here.
		SolviVik.FilterManager.SetMaterialAnimRateChildren(this.gameObject, 0.0f);
	}

	/// <summary>
	/// Backed by isClickSkillBtn_; nothing else in this class reads or writes it.
	/// </summary>
	public override bool isClickSkillBtn
	{
		get
		{
			return isClickSkillBtn_;
		}
		set
		{
			isClickSkillBtn_ = value;
		}
	}
}
}
