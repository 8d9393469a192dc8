/*
 * Fills a skill panel for a battle card. SetCard writes the skill's name, description and
 * cool-time text to serialized labels, and for a normal skill starts loading an effect prefab
 * named by the skill. Update waits until that prefab exists, then builds it once under the
 * L_PH_skill_effect child, replacing any previous effect. The isSetup_ flag links the two: SetCard
 * clears it and Update sets it.
 */
namespace Sollanex{
using UnityEngine;
using SolviVik;


public class UICommonCardSkill : UIBase {

	// -----------------------------------------
	// field

	private BattleWorkCardBase	bcwb_;

	[SerializeField]
	private UILabel	labelName_;
	[SerializeField]
	private UILabel	labelSkillText_;
	[SerializeField]
	private UILabel	labelCT_;

	[SerializeField]
	private UILabel	labelATK_;
	[SerializeField]
	private UILabel	labelLV_;

	private bool	isSetup_ = false;

	/// <summary>
	/// Path of the effect prefab; set only for normal skills.
	/// </summary>
	private string	targetUIName_ = string.Empty;

	private GameObject	effectObj_ = null;

	// -----------------------------------------
	// method

	//----------------------
	public virtual void Init(BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb){
		this.SetCard (_bwcb, _bwfb, false);
	}

	public virtual void SetCard(BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb, bool _isLeaderSkill = false) {
		this.SetCard (_bwcb,_bwfb,_isLeaderSkill, false);
	}

	/// <summary>
	/// _isLeaderSkill picks the leader skill instead of the normal one; _isDisabled keeps the name
	/// and cool time but swaps the description for a locked-skill message.
	/// </summary>
	public virtual void SetCard(BattleWorkCardBase _bwcb, BattleWorkFieldBase _bwfb, bool _isLeaderSkill, bool _isDisabled) {
		string	_name = string.Empty;
		string	_text = string.Empty;
		string	_ct = string.Empty;

		CardSkillParamData _skill;
		CardWork _cardWork = _bwcb.cardWork;
		// スキルバーだけスキル参照の種類
		if (_isLeaderSkill) {
			_skill = _cardWork.leaderSkill;
		} else {
			_skill = _cardWork.skill;
		}

		//スキルにあったBattleEffを生成しデータを当てはめる(CT参照に必要)
		var	_action = CardBattleActionManager.GetActionObject(_skill);
		// The action object is prepared with the card and field before its skill text is read.
		_action.Set(_bwcb, _bwfb, null, false);

		if ( (null != _cardWork) && (false == _cardWork.IsNull())
			 && (false == _skill.IsNull())
		) {
			_name = _skill.skillName;
			if (_isDisabled) {
				_text = SolviVik.MsgManager.GetText("MSG_ID_SYS_GUEST_LEADER_SKILL_LOCK", MsgType.ID.MSG_TYPE_SYSTEM);
			} else {
				_text = _action.GetSkillText();
			}
			// The cool-time template gets the CT colour and the skill's coolTime number
			// substituted in.
			_ct = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STAT_CT", MsgType.ID.MSG_TYPE_SYSTEM);
			_ct = SolviVik.MsgManager.ReplaceColor(_ct, new Color32[]{ SolviVik.SysColor.GetCol(SysColor.TYPE.CARD_STAT_CT) });
			_ct = SolviVik.MsgManager.ReplaceNum(_ct, new float[]{ _skill.coolTime });

			// スキルバーのエフェクトを描画
			if(!_isLeaderSkill){
				this.targetUIName_ = _skill.targetUI;
				ResourceManager.Load( this.targetUIName_ );
				this.isSetup_ = false;
			}
		}

		// Labels are written even when the card or skill is empty, which clears them to empty
		// strings.
		if (null != labelName_) {
			labelName_.text = _name;
		}
		if (null != labelSkillText_) {
			labelSkillText_.text = _text;
		}
		if (null != labelCT_) {
			labelCT_.text = _ct;
		}
	}

	protected override void Update(){
		if( ResourceManager.IsExist( this.targetUIName_ ) && !this.isSetup_ ){

			this.isSetup_ = true;
			// Only one effect is kept; a new skill replaces the previous instance.
			if (null != this.effectObj_){
				GameObject.Destroy(this.effectObj_);
				this.effectObj_ = null;
			}
			GameObject add = null;
			add = GameObject.Instantiate (ResourceManager.GetResData(this.targetUIName_).res) as GameObject;
			this.effectObj_ = add;

			
			if (null != add){
				Transform effect = transform.SafeFindChildren("L_PH_skill_effect");
				
				effect.SafeAddChild(add);
			}
		}
	}

	//----------------------
	public BattleWorkCardBase	bcwb{get{return this.bcwb_;} set{this.bcwb_ = value;}}

	public UILabel	labelName{get{return this.labelName_;} set{this.labelName_= value;}}
	public UILabel	labelSkillText{get{return this.labelSkillText_;} set{this.labelSkillText_= value;}}
	public UILabel	labelCT{get{return this.labelCT_;} set{this.labelCT_= value;}}
	public UILabel	labelATK{get{return this.labelATK_;} set{this.labelATK_= value;}}
	public UILabel	labelLV{get{return this.labelLV_;} set{this.labelLV_= value;}}

} // class

} // namespace
