/*
 * Shows a card's leader skill name and text through a UICommonCardStatusBase added in Awake. Init
 * stores the card, or a default CardWork for null, and fills the labels when the status component
 * exists. Start sets the captions and fills the labels again, so a card given before Start still
 * appears once the labels are ready.
 */
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// 所持武将のスキルUI
	/// </summary>
	public class UICommonSkillLeader : UIBase
	{
		// 武将ステータス欄UI関連
		protected UICommonCardStatusBase status_ = null;

		// カード情報
		protected CardWork cw_ = null;

		protected bool isDisable_ = false;

		public void Init(CardWork _cw)
		{
			Init(_cw, false);
		}
		public void Init(CardWork _cw, bool _isDisable)
		{
			if(null == _cw)
				_cw = new CardWork();
			
			cw_ = _cw;
			isDisable_ = _isDisable;
			SetStatus();
		}
		public void SetStatus()
		{
			// Skipped before Awake has added the status component; Start repeats this call.
			if(null != status_)
			{
				status_.SetStatus(cw_);
			}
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

		/// <summary>
		/// Create UI
		/// </summary>
		protected virtual void CreateUI()
		{
			status_ = this.gameObject.AddComponent<UICommonCardStatusBase>();
			if(null != status_)
			{
				// ステータスUI
				status_.labelLSklName = this.gameObject.transform.SafeGetComponentInChildren<UILabel>("label_Lskillname");
				status_.labelLSklText = this.gameObject.transform.SafeGetComponentInChildren<UILabel>("label_Lskilltext");

			}
		}

		// Initialize
		protected virtual void CreateUI_StartInit()
		{
			if(null != status_)
			{
				status_.SetCaption();
			}

			SetStatus();

			isCreated_ = true;
		}
	}
}
