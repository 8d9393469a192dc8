/*
 * Shows a deck cost as a caption, the current value and "/max". It plays one of two tween groups
 * depending on whether the current value exceeds the maximum. Setters mark the display dirty and
 * Update redraws it; Awake looks up the labels, adds the tween controller and loads the caption
 * from the message table.
 */
using UnityEngine;

namespace Sollanex
{
    //=========================================================================
    // UICommonCardCost
    //=========================================================================
    public class UICommonCardCost : UIBase
    {
        #region Const
        #endregion

        #region Private Member Variable

        private UILabel labelText_;
		private UILabel labelCost0_;
		private UILabel labelCost1_;
		private UIPlayTweenCtrlBase uiTweenCtrl_;

		private string strText_ = string.Empty;
		private string strCost0_ = string.Empty;
		private string strCost1_ = string.Empty;
		private int costNow_;
		private int costMax_;

		private bool isDirty_;

        #endregion

        #region Public Member Variable
        #endregion

		#region Accessor
		#endregion

		#region Private Method
		#endregion

		#region Public override: 各オーバーライド
		#endregion

		#region Public Method

		/// <summary>
		/// Only the two cost values are stored; the caption stays as loaded in CreateUI unless
		/// strText is set.
		/// </summary>
		public void Init( string _str, int _now, int _max )
		{
			costNow = _now;
			costMax = _max;
		}
		
		public string strText
		{
			set { this.strText_ = value; this.isDirty_ = true; }
		}

		public int costNow
		{
			set { this.costNow_ = value; this.isDirty_ = true; }
		}

		public int costMax
		{
			set { this.costMax_ = value; this.isDirty_ = true; }
		}


        // 初期化
        protected override void Awake()
        {
            CreateUI();
        }

        // 更新
        protected override void Update()
        {
			if( isDirty_ ) {
				UpdateCost();
			}
        }

		private void UpdateCost()
		{
			// Missing labels leave isDirty_ set, so the redraw retries on every Update.
			if( null == labelText_ ) {
				return;
			}
			if( null == labelCost0_ ) {
				return;
			}
			if( null == labelCost1_ ) {
				return;
			}

			// Example: with now 12 and max 10, the labels read 12 and /10 and group 150 plays
			// because 12 > 10; at 10/10, group 151 plays.
			strCost0_ = costNow_.ToString();
			strCost1_ = "/" + costMax_.ToString();

			labelText_.text = strText_;
			labelCost0_.text = strCost0_;
			labelCost1_.text = strCost1_;

			if( costNow_ > costMax_ ) {
				uiTweenCtrl_.SetTweenGroup( 150 );
				uiTweenCtrl_.Play();
			}
			else {
				uiTweenCtrl_.SetTweenGroup( 151 );
				uiTweenCtrl_.Play();
			}

			isDirty_ = false;
		}

        private void CreateUI()
        {
			labelText_ = transform.SafeGetComponentInChildren<UILabel>( "label_card_cost" );
			labelCost0_ = transform.SafeGetComponentInChildren<UILabel>( "label_card_cost1" );
			labelCost1_ = transform.SafeGetComponentInChildren<UILabel>( "label_card_cost0" );

			uiTweenCtrl_ = this.gameObject.AddComponent<UIPlayTweenCtrlBase>();

			strText_ = SolviVik.MsgManager.GetText( "MSG_ID_SYS_CARD_DECK_DECK_COST", MsgType.ID.MSG_TYPE_SYSTEM );

			// Draws the initial state immediately rather than waiting for the first Update.
			UpdateCost();
        }
        #endregion
    }
}
