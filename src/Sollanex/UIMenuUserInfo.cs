/*
 * Builds a user-info menu page. Create shows the framework root, fills labels with the player's
 * game ID and name, places the deck leader's card sprite, and wires a rename button and a
 * crystal-count button. It then plays the show tween four frames later. The rename window's
 * callback rereads the player name into its label, and the crystal button opens a message window
 * showing three counts. The back button returns to the TOP sub-scene, and Close hides the root
 * only after the hide tween ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	public class UIMenuUserInfo : UIMenu_Base
	{
		/*+++++++++++++++++++*/
		/*     Variable      */
		/*+++++++++++++++++++*/
		[SerializeField] private		UiRoot			uiRoot_		= new UiRoot();
		public	UiRoot uiRoot
		{ get{return this.uiRoot_;} }
		private		CardSprite		cardSprite_	= null;

		/*+++++++++++++++++++*/
		/*     Function      */
		/*+++++++++++++++++++*/

		private void SetupAnim()
		{
			// Both anim roots are set to local x 1000 before the controls are built and before
			// Open plays the UP tween.
			Transform animRoot = uiRoot.uiLocator.FindChild("anim_root");
			animRoot.SetLocalPositionX( 1000f );
			Transform animRoot2 = uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root");
			animRoot2.SetLocalPositionX( 1000f );
		}

		/* 作成 */
		public override void Create()
		{
			// シーンに入れたオブジェクトの整理と位置調整
			SetupAnim();
			uiRoot.Active();

			this.CreateTitle();
			this.CreateUserInfoWindow();
			this.CreateNameChangeBtn();
			this.CreateBuyInfoBtn();

			// UIPlayTween処理の生成お
			NGUITools.AddMissingComponent<UIPlayTweenPj>( this.gameObject );

			// Open, Close and Destroy fetch the UIPlayTweenPj added above without a null check, so
			// it must be added before them; Open runs four frames later.
			this.StartCoroutine( MenuSubSceneManager.WaitForFrame( 4,new EventDelegate.Callback(this.Open) ) );
		}
		/* 部品作成 */
		private void CreateTitle()
		{
			// backBtnのUIBtn作成
			UIBtn backBtn = NGUITools.AddMissingComponent<UIBtn>(this.uiRoot.backObject);
			backBtn.isEnableBtn = true;
			backBtn.SetLabel(this.uiRoot.backLabel);
			backBtn.SetText(MenuSubSceneManager.MSG_BACK);
			// タイトル設定
			this.uiRoot.backTitle.text = MenuSubSceneManager.MSG_USER_INFO;
			// このメニューの「戻る」ボタン
			EventDelegate.Add(backBtn.onClick,new EventDelegate.Callback(this.GoBack),true);
		}

		/* トップ画面 */
		private void GoBack()
		{
			// Returns to the top menu page rather than leaving the menu scene.
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.TOP );
		}
		
		private void CreateUserInfoWindow()
		{
			// ログインIDと名前の表示
			uiRoot.userID.text = Work.player.gameID;
			uiRoot.userName.text = Work.player.name;
			uiRoot.userIDTop.text = MenuSubSceneManager.MSG_USER_ID;
			DeckWork	deckWork	= Work.player.deck;
			// The leader is picked by idxLeader, so that index must be valid for listCard.
			CardWork	leader		= deckWork.listCard[deckWork.idxLeader];
			// The card sprite from a previous Create is removed before a new one is added.
			if( this.cardSprite_ != null )
			{
				UnityEngine.Object.Destroy( this.cardSprite_.gameObject );
			}
			// The new sprite is kept in cardSprite_ so the next Create can destroy it.
			CardSprite	cardSprite	= NGUITools.AddChild<CardSprite>(uiRoot.cardLocator);
			this.cardSprite_ = cardSprite;
			cardSprite.CreateBundle(leader);
		}
		private void CreateNameChangeBtn()
		{
			uiRoot.nameChangeBtn.isEnableBtn = true;
			uiRoot.nameChangeBtn.SetText(MenuSubSceneManager.MSG_NAME_CHANGE);

			// nameChangeBtn is a persistent inspector button, so removing first keeps repeated
			// Create calls from stacking handlers on its onClick list.
			EventDelegate.Remove(uiRoot.nameChangeBtn.onClick,new EventDelegate.Callback(OpenInputNameWindow));
			EventDelegate.Add(uiRoot.nameChangeBtn.onClick,new EventDelegate.Callback(OpenInputNameWindow));
		}

		private void OpenInputNameWindow()
		{
			string title	= SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_TITLE", MsgType.ID.MSG_TYPE_SYSTEM);
			string notes1	= SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_NOTES1", MsgType.ID.MSG_TYPE_SYSTEM);
			string notes2	= SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_NOTES2", MsgType.ID.MSG_TYPE_SYSTEM);
			UIInputNameWindow.Open(title, notes1, notes2, new SolviVik.EventBase.EventCB(OnSetName));
		}

		private void OnSetName( SolviVik.EventBase _eb )
		{
			// The event argument isn't read; the label is refreshed from Work.player.name, so the
			// new name shows only if it is already stored there when this callback runs.
			uiRoot.userName.text = Work.player.name;
		}
		
		private void CreateBuyInfoBtn()
		{
			uiRoot.buyInfoBtn.isEnableBtn = true;
			uiRoot.buyInfoBtn.SetText(MenuSubSceneManager.MSG_BUY_TITLE);

			// Removing first keeps repeated Create calls from stacking handlers on this button's
			// onClick list.
			EventDelegate.Remove(uiRoot.buyInfoBtn.onClick,new EventDelegate.Callback(OpenBuyInfoWindow));
			EventDelegate.Add(uiRoot.buyInfoBtn.onClick,new EventDelegate.Callback(OpenBuyInfoWindow));
		}
		
		private void OpenBuyInfoWindow()
		{
			int	crystalFree	= Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE );
			int	crystalToll	= Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_TOLL );
			// The numbers are passed in this order: total Work.eCrystal.num, then the ITEM_ID_FREE
			// count, then the ITEM_ID_TOLL count.
			string msg = SolviVik.MsgManager.ReplaceNum(MenuSubSceneManager.MSG_BUY_INFO,new int[]{Work.eCrystal.num,crystalFree,crystalToll});
			// One-button window with a close label, an empty second label and no callback.
			UIMessageWindow.Open(UIMessageWindow.BTN_MODE.ONE, MenuSubSceneManager.MSG_BUY_TITLE, msg, MenuSubSceneManager.MSG_CLOSE, string.Empty, null);
		}

		/* オープン */
		private void Open()
		{
			UIPlayTweenPj	tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( ( int )( UITool.UpDown.UP ), 0.0f );
		}

		/* クローズ */
		public override void Close(EventDelegate.Callback _callback)
		{
			UIPlayTweenPj	tween	= this.gameObject.GetComponent<UIPlayTweenPj>();
			// Sleep runs before the caller's callback once the DOWN tween finishes.
			EventDelegate.Add(tween.onFinished,new EventDelegate.Callback(uiRoot.Sleep),true);
			EventDelegate.Add(tween.onFinished,_callback,true);
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}

		/* 解放 */
		public override void Destroy()
		{
			UIPlayTweenPj	tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			// Unlike Close, no Sleep is queued, so the framework object stays active.
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}

		/*+++++++++++++++++++*/
		/*      Class        */
		/*+++++++++++++++++++*/
		[System.Serializable]
		public class UiRoot
		{
			/// <summary>
			/// Create shows this object through Active, and Sleep hides it after Close's tween.
			/// </summary>
			[SerializeField]
			private	GameObject	UiFrameworkObject_;
			public void Sleep()	{ UiFrameworkObject_.SetActive(false); }
			public void Active(){ UiFrameworkObject_.SetActive(true); }

			[Header("座標指定用")][SerializeField]
			private Transform      uiLocator_;
			public  Transform      uiLocator         { get { return uiLocator_;         } }
			[SerializeField]
			private GameObject     backObject_;
			public  GameObject     backObject        { get { return backObject_;        } }
			[SerializeField]
			private UILabel        backTitle_;
			public  UILabel        backTitle         { get { return backTitle_;         } }
			[SerializeField]
			private UILabel        backLabel_;
			public  UILabel        backLabel         { get { return backLabel_;         } }
			[SerializeField]
			private UIBtn          nameChangeBtn_;
			public  UIBtn          nameChangeBtn     { get { return nameChangeBtn_;     } }
			[SerializeField]
			private UIBtn          buyInfoBtn_;
			public  UIBtn          buyInfoBtn        { get { return buyInfoBtn_;        } }
			[SerializeField]
			private GameObject     cardLocator_;
			public  GameObject     cardLocator       { get { return cardLocator_;       } }
			[SerializeField]
			private UILabel        userName_;
			public  UILabel        userName          { get { return userName_;          } }
			[SerializeField]
			private UILabel        userID_;
			public  UILabel        userID            { get { return userID_;            } }
			[SerializeField]
			private UILabel        userIDTop_;
			public  UILabel        userIDTop         { get { return userIDTop_;         } }
		}
	}
}
