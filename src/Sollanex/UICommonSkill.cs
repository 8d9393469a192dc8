/*
 * Shows a card's skill. A status component added in Awake fills the skill name, text and cooldown
 * labels, and a UICommonSkillTarget on the "L_PH_skill_effect" child shows the skill's target
 * effect. Init stores the card and marks it dirty, and UpdateStatus fills both parts only once
 * they exist; Update keeps retrying while the dirty flag is set.
 */
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// 所持武将のスキルUI
	/// </summary>
	public class UICommonSkill : UIBase
	{
		// 武将ステータス欄UI関連
		protected UICommonCardStatusBase status_ = null;

		// スキル演出UI
		protected GameObject goLSklTgtUI_ = null;
		protected UICommonSkillTarget uiSklTgt_ = null;

		// カード情報
		protected CardWork cw_ = null;


		/// <summary>
		/// Set by Init and cleared only by a completed UpdateStatus.
		/// </summary>
		protected bool isDirty_ = false;

		public void Init(CardWork _cw)
		{
			// A null card is replaced by a default CardWork.
			if(null == _cw)
				_cw = new CardWork();
			
			cw_ = _cw;
			isDirty_ = true;
			UpdateStatus();
		}

		public override bool isCreated
		{
			// Also waits for the target effect, which may load over later frames.
			get { return isCreated_ && null != uiSklTgt_ && uiSklTgt_.isCreated;}
		}

		// Awake
		protected override void Awake()
		{
			CreateUI();
		}

		// Use this for initialization
		protected override void Start()
		{
			CreateUI_StartInit();
		}

		// Update is called once per frame
		protected override void Update()
		{
			if(isDirty_)
			{
				UpdateStatus();
			}
		}

		private void UpdateStatus()
		{
			// Returns with the dirty flag still set until both parts exist, so Update tries again.
			if(null == status_) return;
			if(null == uiSklTgt_) return;

			status_.SetStatus(cw_);
			uiSklTgt_.Init(cw_.skill);

			isDirty_ = false;
		}


		/// <summary>
		/// Create UI
		/// </summary>
		protected virtual void CreateUI()
		{
			status_ = this.gameObject.AddComponent<UICommonCardStatusBase>();
			if(null != status_)
			{
				// ステータスUI
				status_.labelSklName = this.gameObject.transform.SafeGetComponentInChildren<UILabel>("label_skillname");
				status_.labelSklText = this.gameObject.transform.SafeGetComponentInChildren<UILabel>("label_skilltext");
				status_.labelSklCTNum= this.gameObject.transform.SafeGetComponentInChildren<UILabel>("label_skillCT");

			}

			// スキル演出UI
			goLSklTgtUI_ = this.gameObject.transform.SafeFindChildren("L_PH_skill_effect").SafeGetGameObject();
			uiSklTgt_ = goLSklTgtUI_.AddComponent<UICommonSkillTarget>();
		}

		// Initialize
		protected virtual void CreateUI_StartInit()
		{
			if(null != status_)
			{
				// Captions are set once, before the first status fill.
				status_.SetCaption();
			}

			UpdateStatus();

			isCreated_ = true;
		}
	}
}
