/*
 * Runs a scrolling ticker in which a label moves left across a panel each frame. Once the label is
 * fully past the left edge, it gets the next text from GameInfoManager and restarts at the right
 * edge. Update creates its own sub-timer on first use. Whenever the current scene changes, Update
 * re-initialises GameInfoManager for that scene and shows its first text.
 */
namespace Sollanex
{
	public class UICommonInfo : UIBase
	{
		private UIPanel panel_;
		private UILabel labelInfo_;
		private int labelWidth_;

		private SolviVik.SubTimer timer_;
		private SceneType.ID scnID_;

		protected override void Awake()
		{
			CreateUI();
		}

		public void SetInfo( string _str )
		{
			if( null == labelInfo_ )
			{
				return;
			}

			labelInfo_.text = _str;

			// 流れている文章のサイズを取る
			labelWidth_ = labelInfo_.width;

			// Each new text restarts at the panel's right edge, so a new string never appears
			// halfway through the scroll.
			InitLabelPos();
		}

		private void InitLabelPos()
		{
			labelInfo_.transform.SetLocalPositionX( this.panel_.width / 2 );
		}

		private void UpdateLabelPos()
		{
			// The label moves 100 units per second of sub-timer time. For example, with a panel
			// width of 800 and a label width of 300, the label starts at 400 and the text is
			// replaced once x drops below -700.
			float dt = this.timer_.deltaTime * 100f;
			float x = labelInfo_.transform.localPosition.x - dt;

			// 右端がthis.panel_.width / 2、-this.panel_.width / 2を跨げば左端が画面端
			if( x < -( this.panel_.width / 2 + labelWidth_ ) )
			{
				this.SetInfo( Sollanex.GameInfoManager.GetNextText() );
			}
			else
			{
				labelInfo_.transform.SetLocalPositionX( x );
			}
		}

		protected override void Update()
		{
			// 初期ではローカルタイマ生成しておく
			if( this.timer_ == null )
			{
				this.timer_ = SolviVik.GlobalTimer.CreateSubTimer( "UI_COMMON_INFO" );
			}
			// If the timer still cannot be created, the frame is skipped and creation is tried
			// again on the next frame.
			if( this.timer_ == null )
			{
				return;
			}

			if( !this.scnID_.Equals( SceneManager.nowSceneType ) )
			{
				this.scnID_ = SceneManager.nowSceneType;
				GameInfoManager.InitInfo( this.scnID_ );

				this.SetInfo( GameInfoManager.GetText() );
			}

			UpdateLabelPos();
		}

		private void CreateUI()
		{
			this.panel_ = this.transform                  // UICommonInfo直下
							.SafeFindChildren( "text_info" ) 
							.SafeGetComponentInChildren<UIPanel>( "text_label" );

			this.labelInfo_ = this.transform              // UICommonInfo直下
									.SafeFindChildren( "text_info" ) 
									.SafeGetComponentInChildren<UILabel>( "label_info" );

			GameInfoManager.InitInfo( Sollanex.SceneManager.nowSceneType );
			this.SetInfo( "インフォメーション" );
		}
	}
}
