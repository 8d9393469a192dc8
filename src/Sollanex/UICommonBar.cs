/*
 * Shows the current quest step's running rewards (card EXP, core, and cards plus items) and the
 * step text in the battle bar. Start finds each label and caches the values; Update compares them
 * with the quest data every frame and, on any change, plays that counter's animation and rewrites
 * its label.
 */
namespace Sollanex
{
	using UnityEngine;

	public class UICommonBar : UnityEngine.MonoBehaviour {
		
		//  UIデータ
		UILabel uiExpLab_;	//  exp Labelコンポ
		UILabel uiCoreLab_;	//  Core  Labelコンポ
		UILabel uiCardLab_;	//  Card  Labelコンポ
		UILabel uiStepLab_; //  Step  Labelコンポ

		Transform transCard_;
		
		int exp_;
		int core_;
		int card_;

		// Use this for initialization
		void Awake () 
		{
		
		}

		void Start () 
		{
			//  UIデータ取得
			Transform trans = null;
		
			trans     = transform.SafeFindChildren("label_EXP_num");	
			uiExpLab_ = trans.GetComponent<UILabel>();
		
			//  ラベルデータセット
			
			exp_ = Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.STEP);
			
			uiExpLab_.text = exp_.ToString();
			
			trans      = transform.SafeFindChildren("label_core_num");	
			uiCoreLab_ = trans.GetComponent<UILabel>();
			
			//  ラベルデータセット
			
			core_ = Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.STEP);
			
			uiCoreLab_.text  = core_.ToString();
			
			
			trans      = transform.SafeFindChildren("label_card_num");	
			uiCardLab_ = trans.GetComponent<UILabel>();
			
			// The card count sums reward cards and reward items for the step.
			card_ = GetCardRewardCnt();
			
			uiCardLab_.text = card_.ToString();

			trans        = transform.SafeFindChildren("label_step");
			uiStepLab_   = trans.GetComponent<UILabel>();
			// uiStepLab_ is only assigned here, so UpdateStepLabel works only after Start has run.
			UpdateStepLabel();
			
			transCard_ = transform.SafeFindChildren("img_card");

			trans = transform.SafeFindChildren("btn_menu");
			// The menu button is shown only once the first battle tutorial flag is set.
			trans.gameObject.SetActive(Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1));
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Comparing with the cached value makes the EXP animation play once per change rather
			// than every frame.
			if(exp_ != Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.STEP))
			{
				SolviVik.AnimUtil.PlayAnimChildren(gameObject, "PH_battle_root_EXP");
				exp_ =  Work.quest.execData.GetRewardCardExp(QuestData.REWARD_TYPE.STEP);
				uiExpLab_.text = exp_.ToString();
			}
			
			if(core_ != Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.STEP))
			{
				SolviVik.AnimUtil.PlayAnimChildren(gameObject, "PH_battle_root_core");
				core_ =  Work.quest.execData.GetRewardCore(QuestData.REWARD_TYPE.STEP);
				uiCoreLab_.text = core_.ToString();
			}
			
			if(card_ != GetCardRewardCnt())
			{
				SolviVik.AnimUtil.PlayAnimChildren(gameObject, "PH_battle_root_card");
				card_ =  GetCardRewardCnt();
				
				uiCardLab_.text = card_.ToString();
			}
		}
		
		private int GetCardRewardCnt(){
			return Work.quest.execData.GetRewardCard(QuestData.REWARD_TYPE.STEP).Count + Work.quest.execData.GetRewardItem(QuestData.REWARD_TYPE.STEP).Count;
		}
		
		public void UpdateStepLabel()
		{
			uiStepLab_.text = Work.battle.GetStepInfoString();
		}
	
		public Transform transCard
		{
			get
			{
				return this.transCard_;
			}
		}
	}

}
