using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	/// <summary>
	/// バトル開始時に表示するウィンドウ
	/// </summary>
	public class UIBattleStartWindow : UIBase
	{		
		protected UIPlayAnimation uiAnim_;			//!< UIアニメ
		private UILabel labelStep_;					//!< ラベルステップ
		private bool isFirstStep_ = true;				//!< 最初のステップ？

		/// <summary>
		/// Empty until UpdateInit picks the clip pair from the "step" param; UpdateOpen and
		/// UpdateClose run only after that.
		/// </summary>
		protected string openAnimName_ = string.Empty;
		protected string closeAnimName_ = string.Empty;
		protected SoundID.ID seIDStart_ = SoundID.ID.SE_QUEST_ENCOUNTERED_01;
		protected SoundID.ID seIDClick_ = SoundID.ID.SE_BATTLE_TAP_START;

		public bool isClickCloseWindow
		{
			set;
			get;
		}

		protected static int UI_ANIM_IDX_OPEN = 1;		//!< UIアニメ OPEN
		protected static int UI_ANIM_IDX_CLOSE = 2;		//!< UIアニメ CLOSE

		//
		//	MONO FUNC
		//
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake ()
		{
			// Tapping closes the window by default; clear this flag to make OnClick ignore taps.
			this.isClickCloseWindow = true;
			this.uiAnim_ = this.gameObject.GetComponent<UIPlayAnimation>();
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void Start ()
		{
			base.Start();
			UIWidget panel = GetComponent<UIWidget>();
			// Hidden until UpdateOpen sets alpha to 1, so the first frame never shows the
			// unanimated panel.
			panel.alpha = 0f;
			step_.step = (int)UIBase.STEP.INIT;
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		protected override void OnDestroy ()
		{
			if( null != this.uiAnim_ )
			{
				EventDelegate.Remove( this.uiAnim_.onFinished , this.TweenOnFinished );
				this.uiAnim_ = null;
			}

			base.OnDestroy();			
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected override void Update ()
		{
			switch( (UIBase.STEP)this.step_.step )
			{
			case UIBase.STEP.INIT:
				{
					UpdateInit();
					break;
				}
			case UIBase.STEP.OPEN:
				{
					UpdateOpen();
					break;
				}
			case UIBase.STEP.STAY:
				{
					UpdateStay();
					break;
				}
			case UIBase.STEP.CLOSE:
				{//	終了待機
					UpdateClose();
					break;
				}
			}

		}
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected virtual void UpdateInit ()
		{
			this.CreateUI();
			// The step advances before the "step" param is read; a missing key or non-int value
			// throws here with the step already moved to OPEN.
			this.step_.step = (int)UIBase.STEP.OPEN;	//!< ステップを次へ.

			/// 終了フラグ処理
			this.isInit_ = true;

			int step = (int)this.param [ "step" ];

			// Only step 0 uses the first clip pair (00 open, 01 close); every other value uses 02
			// and 03.
			this.isFirstStep_ = ( 0 == step );
			this.openAnimName_	= ( this.isFirstStep_ ) ? "PH_battle_step_root_00" : "PH_battle_step_root_02";
			this.closeAnimName_	= ( this.isFirstStep_ ) ? "PH_battle_step_root_01" : "PH_battle_step_root_03";
		}

		/// <summary>
		/// Opens this instance.
		/// </summary>
		protected virtual void UpdateOpen()
		{
			if( null != this.uiAnim_ )
			{
				if ( this.step_.IsSubStep(0))
				{
					this.setActiveUI = true;
					UIWidget panel = GetComponent<UIWidget>();
					panel.alpha = 1f;
					// Added as a one-shot delegate, so each Play needs its own Add; OnDestroy
					// removes it in case the clip never finished.
					EventDelegate.Add( this.uiAnim_.onFinished , this.TweenOnFinished , true );
					this.uiAnim_.trigger	= AnimationOrTween.Trigger.OnActivateTrue;
					this.uiAnim_.clipName	= this.openAnimName_;
					
					this.uiAnim_.Play( true , false );
					int seid = GameSound.PlaySE( seIDStart_ );
					
					this.step_.subStep++;
				}
				else if( this.isOpened_ == true )
				{	/// 入場演出がもう終わっていた
					this.step_.step = (int)UIBase.STEP.STAY;			//!< ステップを次へ.

					return;
				}
			}
			/// アニメがセットされてないときは強制的にステートを進める
			else
			{
				this.isOpened_ = true;
				this.step_.step = (int)UIBase.STEP.STAY;			//!< ステップを次へ.

				return;
			}

			/// 初期化フラグ
			if( true == this.isOpened_ )
			{	
				this.step_.step = (int)UIBase.STEP.STAY;			//!< ステップを次へ.
				return;
			}
		}

		/// <summary>
		/// Updates this instance.
		/// </summary>
		protected virtual void UpdateStay()
		{

		}

		/// <summary>
		/// Updates the close.
		/// </summary>
		protected virtual void UpdateClose()
		{
			// Sub-step 0 starts the close clip and returns; later frames fall through and wait for
			// isClosed_ from TweenOnFinished.
			if( null != this.uiAnim_ && this.closeAnimName_ != null )
			{
				if ( this.step_.IsSubStep(0))
				{
					EventDelegate.Add( this.uiAnim_.onFinished , this.TweenOnFinished , true );
					this.uiAnim_.trigger	= AnimationOrTween.Trigger.OnActivateTrue;
					this.uiAnim_.clipName	= this.closeAnimName_;			
					this.uiAnim_.Play( true , false );
					
					this.isClosed_ = false;
					this.step_.subStep++;
					return;
				}
			}
			/// アニメがセットされてないときは強制的にステートを進める
			else
			{
				this.isOpened_ = false;
				this.isClosed_ = true;
			}

			/// 初期化フラグ
			if( true == this.isClosed_ )
			{	
				this.setActiveUI = false;
				this.isDestroy_ = true;
				this.step_.step = (int)UIBase.STEP.NOP;			//!< ステップを次へ.
				return;
			}
		}
		
		/// <summary>
		/// Raises the tween finished event.
		/// </summary>
		public virtual void TweenOnFinished()
		{
			if ( this.step_.IsStep((int)UIBase.STEP.OPEN) )
			{
				this.isOpened_ = true;		
			}
			if ( this.step_.IsStep((int)UIBase.STEP.CLOSE) )
			{
				this.isClosed_ = true;	
			}
		}
		
		/// <summary>
		/// Close this instance.
		/// </summary>
		public void Close()
		{
			this.step_.step = (int)UIBase.STEP.CLOSE;
		}
		
		/// <summary>
		/// Determines whether this instance is closed.
		/// </summary>
		/// <returns><c>true</c> if this instance is closed; otherwise, <c>false</c>.</returns>
		public static bool IsClosed()
		{
			// UIName.ID.NULL is passed straight to UIManager.IsExist; the result depends on how
			// that call treats it.
			return IsClosed( UIName.ID.NULL );
		}

		/// <summary>
		/// Determines whether this instance is closed the specified _id.
		/// </summary>
		/// <returns><c>true</c> if this instance is closed the specified _id; otherwise, <c>false</c>.</returns>
		/// <param name="_id">_id.</param>
		public static bool IsClosed( UIName.ID _id )
		{
			return !UIManager.IsExist( _id );
		}
		
		/// <summary>
		/// Determines whether this instance is closed the specified _innerID.
		/// </summary>
		/// <returns><c>true</c> if this instance is closed the specified _innerID; otherwise, <c>false</c>.</returns>
		/// <param name="_innerID">_inner I.</param>
		public static bool IsClosed( int _innerID )
		{
			return !UIManager.IsExist( _innerID );
		}
		
		/// <summary>
		/// Sets the step.
		/// </summary>
		/// <param name="_str">_str.</param>
		public void SetStep( string _str )
		{
			if ( null == this.labelStep_ )
			{
				return;
			}
			this.labelStep_.text = _str;
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		public void OnClick()
		{
			if( false == this.isClickCloseWindow )
			{
				return;
			}

			// Taps count only in step 3 (STAY), so a tap during the open or close clip cannot
			// restart closing.
			if( !this.step_.IsStep( (int)UIBase.STEP.STAY ) )
			{
				return;
			}
		
			GameSound.PlaySE( seIDClick_ );
			this.step_.step = (int)UIBase.STEP.CLOSE;
		}
	


		/// <summary>
		/// Creates the U.
		/// </summary>
		protected virtual void CreateUI ()
		{
			this.labelStep_		= this.transform.SafeGetComponentInChildren<UILabel>( "label_battle_start_step" );
			// A null or non-string "labelStep" param sets the label text to null.
			this.SetStep(param ["labelStep"] as string );

			UILabel labelTap = this.transform.SafeGetComponentInChildren<UILabel>( "label_battle_start_tap" );
			// Unlike the step label, this one is not null-checked, so the prefab must contain
			// "label_battle_start_tap".
			labelTap.text = param ["labelTap"] as string;
		}
	}
}
