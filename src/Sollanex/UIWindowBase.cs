namespace Sollanex
{
	public class UIWindowBase : UIBase
	{
		/* ----------------------------------------------- PUBLIC */
		/** UIのトゥイーン指定定数 */
		public static readonly int UI_TWEEN_GROUP_OPEN		= 2;
		public static readonly int UI_TWEEN_GROUP_CLOSE		= 1;

		/** 滞留サブ状態 */
		protected enum STAY_SUB { NOP = 0, }

		/* ----------------------------------------------- USER */
		/** ユーザー変数 */
		protected	UIPlayTween		uiPlayTW_	= null;								/** UIのトゥインコンポーネント */

		/* ----------------------------------------------- FUNCTION */
		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			step_.step = (int)STEP.INIT;
		}
		/// <summary>
		/// 破棄.
		/// </summary>
		protected override void OnDestroy()
		{
			// トゥインコンポーネントが存在する場合.
			if ( null != uiPlayTW_ )
			{
				// Removing the callback keeps a finishing tween from calling back into a destroyed
				// window.
				EventDelegate.Remove(uiPlayTW_.onFinished, new EventDelegate.Callback(TweenOnFinished));
				uiPlayTW_ = null;
			}

			base.OnDestroy();
		}
		/// <summary>
		/// 更新.
		/// </summary>
		protected override void Update()
		{
			switch ( (STEP)step_.step )
			{
				case STEP.INIT	: UpdateInit();		break;
				case STEP.OPEN	: UpdateOpen();		break;
				case STEP.STAY	: UpdateStay();		break;
				case STEP.CLOSE	: UpdateClose();	break;
			}
		}
		/// <summary>
		/// 初期化.
		/// </summary>
		protected virtual void UpdateInit()
		{
			// コンポーネントの追加.
			uiPlayTW_ = gameObject.AddComponent<UIPlayTween>();

			// 状態.
			step_.step = (int)STEP.OPEN;
			isInit_ = true;
		}
		/// <summary>
		/// オープン.
		/// </summary>
		protected virtual void UpdateOpen()
		{
			if ( null != uiPlayTW_ )
			{
				// サブ状態.
				if ( step_.IsSubStep(0) )
				{
					setActiveUI = true;

					//--------------------------------------------------

					// 終了コールバックを登録.
					EventDelegate.Add(uiPlayTW_.onFinished, new EventDelegate.Callback(TweenOnFinished), true);

					// 基本設定.
					uiPlayTW_.trigger				= AnimationOrTween.Trigger.OnActivateTrue;
					uiPlayTW_.includeChildren		= true;						// 子オブジェクトを含む.
					uiPlayTW_.tweenGroup			= UI_TWEEN_GROUP_OPEN;
					uiPlayTW_.resetOnPlay			= true;						// 先頭に戻してトゥインを開始する.

					// トゥイン開始.
					uiPlayTW_.Play(true);

					// Advancing the sub-step keeps the tween from being restarted every frame
					// while waiting for isOpened_.
					step_.subStep++;
				}
				else
				// 動的確認.
				if ( isOpened_ )
				{
					step_.step = (int)STEP.STAY;
				}
			}
			else
			{
				// Without a tween component the window counts as opened at once and moves straight
				// to STAY.
				isOpened_ = true;
				step_.step = (int)STEP.STAY;
			}

			// 動的確認.
			if ( isOpened_ )
			{
				step_.step = (int)STEP.STAY;
				return;
			}
		}
		/// <summary>
		/// ステイ.
		/// </summary>
		protected virtual void UpdateStay()
		{
		}
		/// <summary>
		/// クローズ.
		/// </summary>
		protected virtual void UpdateClose()
		{
			// トゥインコンポーネントが設定されている場合.
			if ( null != uiPlayTW_ )
			{
				// サブ状態.
				if ( step_.IsSubStep(0) )
				{
					// フェードUIを破棄する設定の場合.
					if ( param_.isUseFade_ )
					{
						// フェード画像を破棄.
						UIManager.DestroyUIFade(param_);
					}

					//--------------------------------------------------

					// 終了コールバックを登録.
					EventDelegate.Add(uiPlayTW_.onFinished, new EventDelegate.Callback(TweenOnFinished), true);

					// 基本設定.
					uiPlayTW_.tweenGroup = UI_TWEEN_GROUP_CLOSE;
					uiPlayTW_.resetOnPlay = true;						// 先頭に戻してトゥインを開始する.

					// トゥイン開始.
					uiPlayTW_.Play(true);
					// Clearing isOpened_ before the close tween ends keeps callers from treating a
					// closing window as open.
					isOpened_ = false;

					step_.subStep++;
				}
			}
			else
			{
				isOpened_ = false;
				isClosed_ = true;
			}

			// 動的確認.
			if ( isClosed_ )
			{
				// Once closed, the object is hidden and flagged for destruction, and the NOP step
				// stops any further Update handling.
				setActiveUI  = false;
				isDestroy_	 = true;
				step_.step	 = (int)STEP.NOP;
				return;
			}
		}
		/// <summary>
		/// トゥイン終了.
		/// </summary>
		protected virtual void TweenOnFinished()
		{
			if( step_.IsStep((int)STEP.OPEN) )
			{
				isOpened_ = true;
				isClosed_ = false;
			}
			if( step_.IsStep((int)STEP.CLOSE) )
			{
				isClosed_ = true;
			}
		}

		/// <summary>
		/// 存在しているかどうか.
		/// </summary>
		public static bool IsClosed()
		{
			return IsClosed(UIName.ID.NULL);
		}
		/// <summary>
		/// 存在しているかどうか.
		/// </summary>
		/// <param name="_id"> UIの名前 </param>
		public static bool IsClosed(UIName.ID _id)
		{
			return !UIManager.IsExist(_id);
		}
		/// <summary>
		/// 存在しているかどうか.
		/// </summary>
		/// <param name="_innerID"> UIの内部ID </param>
		public static bool IsClosed(int _innerID)
		{
			return !UIManager.IsExist(_innerID);
		}
		/// <summary>
		/// UIの閉じる処理.
		/// </summary>
		/// <param name="_uiName"> UIの名前 </param>
		public static void Close(UIName.ID _uiName)
		{
			// The cast yields null when the named UI is missing or is not a UIWindowBase, and the
			// next call then throws.
			UIWindowBase ui = UIManager.GetUI(_uiName) as UIWindowBase;
			ui.Close();
		}
		/// <summary>
		/// UI本体を閉じる処理.
		/// </summary>
		public void Close()
		{
			// Only the step is switched here; the close tween starts on the next Update.
			step_.step = (int)STEP.CLOSE;
		}

		/// <summary>
		/// アダプティブUI用の深度設定調整.
		/// </summary>
		protected void AdjustUIWidgetDepth()
		{
			AdjustUIWidgetDepth(param_.depthFix_);
		}
}
}
