/*
 * Drag-and-drop behaviour for battle cards on top of UIDragDropItemPj. Dragging spawns a clone
 * that carries the touch while the original card is grayed and flagged as pressed; during the move
 * the card under the clone is enlarged and the fader is told the new target index, and a clone
 * released high enough fires the opponent-side events. Holding a card for over a quarter second
 * fires the pressing events, releasing fires the unpress events, and MoveCard eases the card
 * between positions in Update.
 */
using SolviVik;

namespace Sollanex
{
	using UnityEngine;
	using System.Collections.Generic;

	public class UIDragDropItemPj_BattleCard : UIDragDropItemPj
	{
		/// <summary>
		/// Set on the original card while a clone of it is dragged; cleared by ResetFlg.
		/// </summary>
		protected bool					 isPress_;
		/// <summary>
		/// Set on the original when its clone is released or the touch ends; cleared by ResetFlg.
		/// </summary>
		protected bool					 isDragDropRelease_;
		protected Vector3				 startPos_;
		protected Vector3				 endPos_;
		protected List<SolviVik.EventBase> listEventPressing_   = new List<SolviVik.EventBase>(); //押し続けた時のイベント
		protected List<SolviVik.EventBase> listEventUnPress_	= new List<SolviVik.EventBase>();//リリースときのイベント
		/// <summary>
		/// Run when a clone is released above world y 0.3; each clone gets its own copy of the
		/// original's list.
		/// </summary>
		protected List<SolviVik.EventBase> listEventUnPressInOpponent_ = new List<SolviVik.EventBase>();
		/// <summary>
		/// False from press until the pressing events fire or the press ends, so those events run
		/// at most once per press.
		/// </summary>
		protected bool					 isRunPressingFunc_ = true;
		/// <summary>
		/// Progress between startPos_ and endPos_; 1 means the card is at rest.
		/// </summary>
		protected float					 moveRate_ = 1.0f;
		protected bool					isCanDrog_ = true; //drogできるかどうかの判定

		/// <summary>
		/// Index of the card currently targeted by the drag, -1 when none; clones start with the
		/// origin card's idx so only a real change notifies the fader.
		/// </summary>
		protected int nowIdx_	  = -1;

	/**
	 * 
	 */
	private void Awake()
	{
		// endPos_ starts at the current position, so NormalizePos before any MoveCard leaves the
		// card in place.
		endPos_ = transform.position;
	}
	
	/**
	 * ドラッグドロップ開始
	 */
	protected override void OnDragDropStart()
	{
		if(!(isCanDrog_)) return;
		
		if (goCloneOrigin_ != null)
		{
			// When this is a clone, the original card is marked as pressed.
			goCloneOrigin_.GetComponent<UIDragDropItemPj_BattleCard>().isPress_ = true;
		}
		base.OnDragDropStart();
	}

	/**
	 * ドラッグドロップ中
	 */
	protected override void OnDragDropMove(Vector2 delta)
	{
		base.OnDragDropMove(delta);

		// The dragged item is the original card when this is a clone.
		UIDragDropItemPj uiDDP  = (goCloneOrigin_ == null ? this : goCloneOrigin_.GetComponent<UIDragDropItemPj>());
		int				dropIdx = -1;
		int				chgIdx  = -1;

		// Scaleを1.0にしておく
		foreach (UIDragDropItemPj dd in uiDD_.listItem)
		{
			// 選択アイテムはスキップする
			if (dd == uiDDP) continue;

			dd.transform.localScale = Vector3.one;
		}

		// 親から別の親に移動するのかの判定
		UIBattleCard_Base tgParent  = null;
		int				  tgIdx	    = -1;
		// CheckDragDropRelease fills chgIdx with the item the drop would land on; that item grows
		// to 1.2 times while all others were reset to 1 above.
		if (uiDD_.CheckDragDropRelease(ref dropIdx, ref chgIdx, uiDDP, null, mTouchID, (cloneOnDrag ? this : null)))
		{
			UIDragDropItemPj uiDDPcng = uiDD_.GetItem(chgIdx);

			if (uiDDPcng.enabled)
			{
				uiDDPcng.transform.localScale = Vector3.one * 1.2f;
			}
		}
		tgIdx = chgIdx;

		// The fader is told only when the target index changes to a valid one, using the origin's
		// card data, so this branch needs goCloneOrigin_ set.
		if (tgIdx != nowIdx_ && 
			tgIdx >= 0)
		{
			nowIdx_ = tgIdx;
			tgParent = goCloneOrigin_.GetComponentInChildren<UIBattleCard_Base>();
			CardBattle.uiBtl.uiFader.CreateCardTargetUI(tgParent.bwcb, nowIdx_);
		}
	}
	
	protected void OnHover(bool _isHover)
	{
	}
	
	// 押された、もしくは押されている
	protected void OnPress(bool _isPressed)
	{
		if(!(isCanDrog_)) return;
		
		base.OnPress(_isPressed);
		// Pressing sets isRunPressingFunc_ false, which arms the hold timer in Update.
		if (_isPressed)
		{
			// Pressingを即座に止める
			isRunPressingFunc_ = false;
		}
		else
		{
			// Pressingを使用可能にする
			isRunPressingFunc_ = true;
			
			// フィルターを元に戻す
			Transform trans = null;
			// On release every card's L_card filter returns to white, undoing the gray set when
			// dragging began, and the unpress events receive this object as self before running.
			foreach (UIDragDropItemPj uiDDP in uiDD_.listItem)
			{
				trans = uiDDP.transform.SafeFindChildren("L_card");
				SolviVik.FilterManager.SetMultColorChildren(trans.gameObject, Color.white);
			}

			// イベントを実行
			foreach (SolviVik.EventBase eb in listEventUnPress_)
			{
				eb.SetParam(EVENT_CB_KEY_SELF, gameObject);
			}
			SolviVik.EventManager.Exec(listEventUnPress_, this);
		}
	}

	protected override void Update()
	{
		base.Update();

		// 押下タイム
		if (!isRunPressingFunc_ && pressTime_ > 0.25f)
		{
			// Once the press has lasted over 0.25 seconds the pressing events run a single time,
			// since the flag is set back before they run.
			isRunPressingFunc_ = true;
			foreach (SolviVik.EventBase eb in listEventPressing_)
			{
				eb.SetParam(EVENT_CB_KEY_SELF, gameObject);
			}
			SolviVik.EventManager.Exec(listEventPressing_, this);
		}

		// 移動
		if (moveRate_ < 1.0f)
		{
			// Eases at three units per second, so a MoveCard slide takes a third of a second;
			// unscaled time keeps it moving whatever the time scale is.
			moveRate_ += Time.unscaledDeltaTime * 3.0f;
			if (moveRate_ > 1.0f) moveRate_ = 1.0f;

			transform.position = (1.0f - moveRate_) * startPos_ + moveRate_ * endPos_;
		}

		// タッチが無くなった時の処理
		if (UICamera.touchCount == 0 && 
		    null != goCloneOrigin_)
		{
			// When no touch remains while this is a clone, the original is flagged released and
			// the base release runs with no surface.
			UIDragDropItemPj_BattleCard uiDDPbc = goCloneOrigin_.GetComponent<UIDragDropItemPj_BattleCard>();
			if (!uiDDPbc.isDragDropRelease)
			{
				uiDDPbc.isDragDropRelease = true;
			}
			base.OnDragDropRelease(null);
		}
	}

	protected override void OnDragDropRelease(GameObject _surface)
	{
		if (goCloneOrigin_ != null)
		{
			goCloneOrigin_.GetComponent<UIDragDropItemPj_BattleCard>().isDragDropRelease = true;
			// World y above 0.3 counts as the opponent side; those events receive the origin card.
			if (transform.position.y > 0.3f)
			{
				SolviVik.EventManager.Exec(listEventUnPressInOpponent_, goCloneOrigin_);
			}
		}
		base.OnDragDropRelease(_surface);
	}

	/**
	 * ドラッグドロップ開始
	 */
	protected override void StartDragging()
	{
		if(!(isCanDrog_)) return;
		
		if (!mDragging)
		{
			// With cloneOnDrag the original stays put: a copy of goCloneL_ is added under the
			// cloneGoName_ child, or this card if absent, placed 50 units above the touch and
			// given the drag.
			if (cloneOnDrag)
			{
				// 親のcloneを作って、cloneを動かす。
				// dragDropItem.OnDrag() allows us to pick up
				// the object and move it around.
				// 表示用
				GameObject goCloneBaseFilter = null;
				Transform  transCloneBaseFilter = null;

				UIBattleCard_Base uiBC = GetComponent<UIBattleCard_Base>();
				// Dragging is refused until the card sprite has been created and has an image.
				if (uiBC.cardSP == null) return;
				if (!uiBC.cardSP.isCreated) return;
				transCloneBaseFilter = uiBC.cardSP.cardImage.transform;
				if (transCloneBaseFilter == null) return;
				goCloneBaseFilter = transCloneBaseFilter.gameObject;

				Transform trans = transform.SafeFindChildren(cloneGoName_);
				if (trans == null)
				{
					trans = transform;
				}
				GameObject goCloneL = NGUITools.AddChild(goCloneL_, trans.gameObject);

				// DragそのもののObjにフィルターをかける
				SolviVik.FilterManager.SetMultColorChildren(goCloneBaseFilter, Color.gray);

				// ドラッグもののチュートに関して、出すのを抑制
				if (!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1))
				{
					// Before the first battle tutorial is done, the clone's L_image gets the
					// transparent colored shader and the normal card animation state.
					goCloneBaseFilter = goCloneL.transform.SafeFindChildren("L_image").gameObject;
					SolviVik.FilterManager.SetShaderChildren(goCloneBaseFilter, SolviVik.FilterManager.TYPE_TRANSPARENT_COLORED);
					SolviVik.AnimUtil.PlayAnimator(goCloneBaseFilter, CardSpriteBase.ANIM_STATE_CARD_NORMAL);
				}

				Vector3 tPos;
				tPos = new Vector3();
				uiDD_.GetTouchPos(UICamera.currentTouchID, ref tPos);
				goCloneL.transform.localPosition = (tPos + new Vector3(0, 50, 0)); // カード自体の座標への変換
				
				goCloneL.transform.localScale = trans.localScale;

				// ButtonColorのデフォルトカラーを入れる
				UIButtonColor uiBtnColor = goCloneL.GetComponent<UIButtonColor>();
				if (uiBtnColor != null)
				{
					uiBtnColor.defaultColor = GetComponent<UIButtonColor>().defaultColor;
				}

				// The touch now drags the clone, so the following move and release events go to
				// it.
				UICamera.currentTouch.dragged = goCloneL;
				
				// 生成したオブジェクトのスクリプトに、生成元を通知する。
				goCloneL.AddComponent<UIDragDropItemPj_BattleCard>();
				UIDragDropItemPj_BattleCard dragdrop = goCloneL.GetComponent<UIDragDropItemPj_BattleCard>();
				// The clone is set up by hand: given the same drag manager, linked to this origin,
				// marked dragging, started at once and handed a copy of the opponent events and
				// the origin's index.
				dragdrop.Init(uiDD_, true, null, null);
				dragdrop.InitClone(gameObject);
				dragdrop.mDragging = true;
				dragdrop.Start();
				dragdrop.OnDragDropStart();
				dragdrop.listEventUnPressInOpponent_ = new List<SolviVik.EventBase>(this.listEventUnPressInOpponent_);


				dragdrop.nowIdx = uiBC.idx;
			}
			else
			{
				mDragging = true;
				OnDragDropStart();
			}
		}
	}

	// Card位置移動
	public void MoveCard(Vector3 _endPos)
	{
		// Starts a slide from the current position; Update moves the card until moveRate_ reaches
		// 1.
		startPos_	 = transform.position;
		endPos_		 = _endPos;
		moveRate_	 = 0.0f;
	}

	public void NormalizePos()
	{
		// Jumps straight to the target and ends any slide.
		moveRate_ = 1.0f;
		
		transform.position = endPos_;
	}

	public void ResetFlg()
	{
		isDragDropRelease_ = false;
		isPress_           = false;
	}

	// 押し続けた時のイベント登録
	public void AddPressingEvent(SolviVik.EventBase _e)
	{
		// Each trigger has its own list, managed through EventManager.
		SolviVik.EventManager.Add(listEventPressing_, _e);
	}
	public void RemovePressingEvent(SolviVik.EventBase _e)
	{
		SolviVik.EventManager.Remove(listEventPressing_, _e);
	}

	// リリース時のイベント登録
	public void AddUnPressEvent(SolviVik.EventBase _e)
	{
		SolviVik.EventManager.Add(listEventUnPress_, _e);
	}
	public void RemoveUnPressEvent(SolviVik.EventBase _e)
	{
		SolviVik.EventManager.Remove(listEventUnPress_, _e);
	}

	//リリース時　相手側で離した時
	public void AddUnPressInOpponentEvent(SolviVik.EventBase _e)
	{
		SolviVik.EventManager.Add(listEventUnPressInOpponent_, _e);
	}
	public void RemoveUnPressInOpponentEvent(SolviVik.EventBase _e)
	{
		SolviVik.EventManager.Remove(listEventUnPressInOpponent_, _e);
	}
	
	public bool isMove
	{
		get
		{
			// True while a MoveCard slide is still in progress.
			return moveRate_ < 1.0f;
		}
	}

	public bool isPress
	{
		get
		{
			return isPress_;
		}
		set
		{
			isPress_ = value;
		}
	}
	
	public bool isDragDropRelease
	{
		get
		{
			return isDragDropRelease_;
		}
		set
		{
			isDragDropRelease_ = value;
		}
	}
	
	public bool isCanDrog
	{
		set
		{
			// Write-only; when false, press, drag start and dragging are ignored.
			isCanDrog_ = value;
		}
	}

	public bool isRunPressingFunc
	{
		get
		{
			return isRunPressingFunc_;
		}
	}

	public int nowIdx
	{
		set
		{
			nowIdx_ = value;
		}
		get
		{
			return nowIdx_;
		}
	}
}
}
