/*
 * Manages a title bar with a title label and a back button. Text, the back event and the enabled
 * flag can be set before the widgets exist because each setter caches its value. CreateUI then
 * replays the cached values once the children are found.
 */
namespace Sollanex
{
	public class UICommonMenuTitle : UIBase
	{
		public const string UI_BTN_MENU_TITLE_EVENT_NAME = "BTN_MENU_TITLE";	// 戻るボタンのイベント名.

		private UILabel labelTitle_;
		private UIBtnBase btnBack_;
		private UILabel labelBack_;
		
		private SolviVik.EventBase eventCB_;
		
		private string strTitle_ = string.Empty;
		private string strBack_  = string.Empty;
		private bool isEnableBtn_;
		
		#region
		protected override void Awake()
		{
			this.CreateUI();
		}
		
		public void SetTextTitle( string _str )
		{
			this.strTitle_ = _str;
			
			if( null == this.labelTitle_ )
			{
				return;
			}
			
			this.labelTitle_.text = _str;
		}
		
		public void SetTextBack( string _str )
		{
			this.strBack_ = _str;
			
			if( null == this.labelBack_ )
			{
				return;
			}

			this.labelBack_.text = _str;
		}

		public void AddEvent( SolviVik.EventBase _e )
		{
			if( null == _e )
			{
				return;
			}

			// Only the latest event is cached and replayed by CreateUI, and a null event is
			// ignored rather than clearing it.
			this.eventCB_ = _e;

			if( null == this.btnBack_ )
			{
				return;
			}

			this.btnBack_.AddEvent( _e );
		}

		public bool isEnableBtn
		{
			get{ return this.isEnableBtn_; }
			set
			{
				this.isEnableBtn_ = value;
				
				if( null == this.btnBack_ )
				{
					return;
				}
				
				this.btnBack_.isEnableBtn = value;
			}
		}
		#endregion
		
		private void CreateUI()
		{
			// 文字がなかったら設定
			if( string.IsNullOrEmpty( this.strBack_ ) )
			{
				// This fallback must be resolved before SetTextBack below replays strBack_.
				this.strBack_ = SolviVik.MsgManager.GetText( "MSG_ID_SYS_BUTTON_PREV", MsgType.ID.MSG_TYPE_SYSTEM );
			}
			
			this.labelTitle_  = this.transform.SafeGetComponentInChildren< UILabel >( "Label_title" );
			this.btnBack_     = this.transform.SafeFindChildren( "btn_title_back" ).SafeGetGameObject().SafeAddComponent< UIBtnBase >();
			this.labelBack_   = this.transform.SafeGetComponentInChildren< UILabel >( "text_title_back" );
			
			this.SetTextTitle( this.strTitle_ );
			this.SetTextBack( this.strBack_ );
			
			// An event added before Awake reaches the button only here, since btnBack_ was still
			// null at that time.
			this.AddEvent( this.eventCB_ );
			this.isEnableBtn = this.isEnableBtn_;
		}
	}
}
