/*
 * Builds the options screen: toggles for BGM, sound effects, push notices and language, plus a
 * title bar with a back button. Each setting uses a pair of toggle buttons. For BGM, SE and push,
 * each button receives its partner's ForceToggle, so choosing one flips the other. After the
 * handlers are wired, ForceToggleSet puts each pair into its starting state. The BGM and SE
 * handlers write booleans into Work.config, and the language handlers store the new language and
 * send the game back to the title scene with a message reload. Close sends the language to the
 * server, then plays the closing tween, which deactivates the UI before the caller's callback
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UIMenuConfig : UIMenu_Base
	{
		//-----------------------------------------------------------------------------------
		// param.
		//-----------------------------------------------------------------------------------

		[System.Serializable]
		public class UiRoot
		{
			/// <summary>
			/// Each setting has one "on" and one "off" toggle, except language, which has a
			/// Japanese and an English toggle; they are kept mutually exclusive by the Create
			/// methods.
			/// </summary>
			[System.Serializable]
			public class ConfigBtn
			{
				// 音楽ON,OFF.
				[SerializeField] private UIMenuToggleBtn bgmOn_  = null;
				[SerializeField] private UIMenuToggleBtn bgmOff_ = null;

				// SE on off.
				[SerializeField] private UIMenuToggleBtn seOn_  = null;
				[SerializeField] private UIMenuToggleBtn seOff_ = null;

				// プッシュ通知.
				[SerializeField] private UIMenuToggleBtn pushOn_  = null;
				[SerializeField] private UIMenuToggleBtn pushOff_ = null;

				// 日本語.
				[SerializeField] private UIMenuToggleBtn langJpn_ = null;
				[SerializeField] private UIMenuToggleBtn langEng_ = null;
				public UIMenuToggleBtn bgmOn{ get{ return bgmOn_; } }
				public UIMenuToggleBtn bgmOff{ get{ return bgmOff_; } }
				public UIMenuToggleBtn seOn{ get{ return seOn_; } }
				public UIMenuToggleBtn seOff{ get{ return seOff_; } }
				public UIMenuToggleBtn pushOn{ get{ return pushOn_; } }
				public UIMenuToggleBtn pushOff{ get{ return pushOff_; } }
				public UIMenuToggleBtn langJpn{ get{ return langJpn_; } }
				public UIMenuToggleBtn langEng{ get{ return langEng_; } }
			}
			
			// オプション.
			[SerializeField] private ConfigBtn configBtn_ = new ConfigBtn();

			// Uiフレームワーク特有
			[SerializeField] private GameObject UiFrameworkObject_ = null;
			/// <summary>
			/// Root searched by SetupAnim; the child path strings must exist under it.
			/// </summary>
			[SerializeField] private Transform uiLocator_ = null;
			
			// タイトル
			[SerializeField] private GameObject backObject_ = null;
			[SerializeField] private UILabel backTitle_ = null;
			[SerializeField] private UILabel backLabel_ = null;

			// 各設定項目
			[SerializeField] private UILabel bgmLabel_ = null;
			[SerializeField] private UILabel seLabel_ = null;
			[SerializeField] private UILabel pushNoticeLabel_ = null;
			[SerializeField] private UILabel languageLabel_ = null;

			/// <summary>
			/// Added as a one-shot onFinished handler in Close, so the UI object is deactivated
			/// when the closing tween ends.
			/// </summary>
			public void Sleep()
			{
				UiFrameworkObject_.SetActive( false );
			}
			public void Active()
			{
				UiFrameworkObject_.SetActive( true );
			}
			public Transform uiLocator{ get { return uiLocator_; } }
			public GameObject backObject{ get { return backObject_; } }
			public UILabel backTitle{ get { return backTitle_; } }
			public UILabel backLabel{ get { return backLabel_; } }
			public UILabel bgmLabel{ get { return bgmLabel_; } }
			public UILabel seLabel{ get { return seLabel_; } }
			public UILabel pushNoticeLabel{ get { return pushNoticeLabel_; } }
			public UILabel languageLabel{ get { return languageLabel_; } }
			public ConfigBtn configBtn{ get { return configBtn_; } }
		}

		[SerializeField]private UiRoot uiRoot_ = new UiRoot();

		public UiRoot uiRoot { get{ return uiRoot_; } }



		//-----------------------------------------------------------------------------------
		// anim.
		//-----------------------------------------------------------------------------------
		
		private void SetupAnim()
		{
			// Pushes the content root and the title root 1000 units along x before activation,
			// giving the open tween a fixed start offset.
			uiRoot.uiLocator.FindChild( "anim_root" ).SetLocalPositionX( 1000.0f );
			uiRoot.uiLocator.FindChild( "L_PH_title/PH_title/anim_root" ).SetLocalPositionX( 1000.0f );
		}

		//-----------------------------------------------------------------------------------
		// メインUI作成.
		//-----------------------------------------------------------------------------------
		public override void Create()
		{
			// The offset is applied before Active, so the first visible frame already has the
			// offset. The title and all four settings are built before the tween component is
			// ensured and the delayed open is scheduled.
			SetupAnim();
			uiRoot.Active();

			// 共通処理.
			CreateTitle();

			// 表示作成.
			CreateBgmBtn();
			CreateSeBtn();
			CreatePushNoticeBtn();
			CreateLangChangeBtn();


			// スクリプト再設定
			NGUITools.AddMissingComponent<UIPlayTweenPj>( this.gameObject );
			
			// Open演出はフレーム待ちをしてから実行させる
			StartCoroutine( MenuSubSceneManager.WaitForFrame(
				4,
				Open
			) );
		}

		//-----------------------------------------------------------------------------------
		// BGM有効ボタン作成.
		//-----------------------------------------------------------------------------------
		private void CreateBgmBtn()
		{
			uiRoot.bgmLabel.text = MenuSubSceneManager.MSG_BGM;

			// Passing the partner's ForceToggle links the pair, so turning BGM on forces the off
			// button to flip and the other way round.
			uiRoot.configBtn.bgmOn.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_ON,
			                       					MenuSubSceneManager.MSG_BTN_ON, true,
			                       					uiRoot.configBtn.bgmOff.ForceToggle );
			// Removing before adding keeps a single PlayBGM subscription if Create runs again on
			// the same object; the off button uses the same pattern.
			EventDelegate.Remove( uiRoot.configBtn.bgmOn.onToggle, this.PlayBGM ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.bgmOn.onToggle, this.PlayBGM );

			uiRoot.configBtn.bgmOff.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_OFF,
			                        				MenuSubSceneManager.MSG_BTN_OFF, false,
			                        				uiRoot.configBtn.bgmOn.ForceToggle );
			EventDelegate.Remove( uiRoot.configBtn.bgmOff.onToggle, this.StopBGM ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.bgmOff.onToggle, this.StopBGM );

			// Both buttons come from the same stored boolean, so exactly one of the pair starts
			// selected.
			uiRoot.configBtn.bgmOn.ForceToggleSet(  Work.config.isPlayBGM );
			uiRoot.configBtn.bgmOff.ForceToggleSet( Work.config.isPlayBGM == false );
		}

		private void PlayBGM()
		{
			// Only the stored flag changes here; this method makes no audio call.
			Work.config.isPlayBGM = true;
		}

		private void StopBGM()
		{
			Work.config.isPlayBGM = false;
		}

		//-----------------------------------------------------------------------------------
		// SE有効ボタン作成.
		//-----------------------------------------------------------------------------------
		private void CreateSeBtn()
		{
			uiRoot.seLabel.text = MenuSubSceneManager.MSG_SE;
			
			// Same pairing as BGM: each SE button gets the partner's ForceToggle.
			uiRoot.configBtn.seOn.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_ON,
			                       				MenuSubSceneManager.MSG_BTN_ON, true,
			                       				uiRoot.configBtn.seOff.ForceToggle );
			EventDelegate.Remove( uiRoot.configBtn.seOn.onToggle, this.PlaySE ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.seOn.onToggle, this.PlaySE );
			
			uiRoot.configBtn.seOff.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_OFF,
			                        				MenuSubSceneManager.MSG_BTN_OFF, false,
			                        				uiRoot.configBtn.seOn.ForceToggle );
			EventDelegate.Remove( uiRoot.configBtn.seOff.onToggle, this.StopSE ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.seOff.onToggle, this.StopSE );
			
			// The starting state mirrors Work.config.isPlaySE, so exactly one of the pair starts
			// selected.
			uiRoot.configBtn.seOn.ForceToggleSet(  Work.config.isPlaySE );
			uiRoot.configBtn.seOff.ForceToggleSet( Work.config.isPlaySE == false );
		}

		//-----------------------------------------------------------------------------------
		// SE.
		//-----------------------------------------------------------------------------------
		private void PlaySE()
		{
			Work.config.isPlaySE = true;
		}
		
		private void StopSE()
		{
			Work.config.isPlaySE = false;
		}

		//-----------------------------------------------------------------------------------
		// プッシュメッセージ有効ボタン作成.
		//-----------------------------------------------------------------------------------
		private void CreatePushNoticeBtn()
		{
			uiRoot.pushNoticeLabel.text = MenuSubSceneManager.MSG_PUSH_NOTICE;
			
			// Same pairing as BGM and SE; the handlers subscribed below have empty bodies.
			uiRoot.configBtn.pushOn.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_ON,
			                       					MenuSubSceneManager.MSG_BTN_ON, true,
			                       					uiRoot.configBtn.pushOff.ForceToggle );
			EventDelegate.Remove( uiRoot.configBtn.pushOn.onToggle, this.PushNoticeOn ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.pushOn.onToggle, this.PushNoticeOn );
			
			uiRoot.configBtn.pushOff.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_OFF,
			                        				MenuSubSceneManager.MSG_BTN_OFF, false,
			                        				uiRoot.configBtn.pushOn.ForceToggle );
			EventDelegate.Remove( uiRoot.configBtn.pushOff.onToggle, this.PushNoticeOff ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.pushOff.onToggle, this.PushNoticeOff );
			
			// The push pair always starts on "on"; it does not read a stored value.
			uiRoot.configBtn.pushOn.ForceToggleSet(  true );
			uiRoot.configBtn.pushOff.ForceToggleSet( false );
		}

		//-----------------------------------------------------------------------------------
		// プッシュメッセージ.
		//-----------------------------------------------------------------------------------
		private void PushNoticeOn()
		{
		}
		
		private void PushNoticeOff()
		{
		}

		//-----------------------------------------------------------------------------------
		// 言語変更ボタン作成.
		//-----------------------------------------------------------------------------------
		private void CreateLangChangeBtn()
		{
			uiRoot.languageLabel.text = MenuSubSceneManager.MSG_LANGUAGE;

			// The language buttons get null instead of a partner's ForceToggle, because
			// ChangeLangJpn and ChangeLangEng set both buttons explicitly.
			uiRoot.configBtn.langJpn.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_LANG_JPN,
			                       					MenuSubSceneManager.MSG_BTN_LANG_JPN, true,
			                       					null );
			EventDelegate.Remove( uiRoot.configBtn.langJpn.onToggle, this.ChangeLangJpn ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.langJpn.onToggle, this.ChangeLangJpn );

			uiRoot.configBtn.langEng.CreateToggleBtn( MenuSubSceneManager.MSG_BTN_LANG_ENG,
			                        				MenuSubSceneManager.MSG_BTN_LANG_ENG, false,
			                        				null );
			EventDelegate.Remove( uiRoot.configBtn.langEng.onToggle, this.ChangeLangEng ); //ダブり防止.
			EventDelegate.Add( uiRoot.configBtn.langEng.onToggle, this.ChangeLangEng );

			// Each button is selected according to whether Work.config currently holds its
			// language type.
			uiRoot.configBtn.langJpn.ForceToggleSet(  Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_JPN ) );
			uiRoot.configBtn.langEng.ForceToggleSet( Work.config.IsLangType( LangType.ID.MSG_LANG_TYPE_ENG ) );
		}

		//-----------------------------------------------------------------------------------
		// 言語変更.
		//-----------------------------------------------------------------------------------
		private void ChangeLangJpn()
		{
			// Both buttons are set first, then the language is saved. isReqMsgReload is raised
			// before ReqNextScene, so the title scene reloads the messages in the new language.
			uiRoot.configBtn.langJpn.ForceToggleSet(  true );
			uiRoot.configBtn.langEng.ForceToggleSet( false );
			
			Work.config.SetLangType( LangType.ID.MSG_LANG_TYPE_JPN );
			SceneManager.isReqMsgReload = true;
			SceneManager.ReqNextScene( SceneType.ID.TITLE );
		}
		
		private void ChangeLangEng()
		{
			// Mirror of ChangeLangJpn for English; this too leaves the menu at once by requesting
			// the title scene.
			uiRoot.configBtn.langEng.ForceToggleSet(  true );
			uiRoot.configBtn.langJpn.ForceToggleSet( false );
			
			Work.config.SetLangType( LangType.ID.MSG_LANG_TYPE_ENG );
			SceneManager.isReqMsgReload = true;
			SceneManager.ReqNextScene( SceneType.ID.TITLE );
		}
		//-----------------------------------------------------------------------------------
		// タイトル作成
		//-----------------------------------------------------------------------------------
		private void CreateTitle()
		{
			UIBtn btn = NGUITools.AddMissingComponent<UIBtn>( uiRoot.backObject );
			btn.isEnableBtn = true;
			btn.SetLabel( uiRoot.backLabel );
			btn.SetText( MenuSubSceneManager.MSG_BACK );
			
			// The title shows the option caption, and the back button reuses the shared back text.
			uiRoot.backTitle.text = MenuSubSceneManager.MSG_OPTION;
			
			// One-shot registration: GoBack can fire only once per build of the title bar.
			EventDelegate.Add( btn.onClick, this.GoBack, true );
		}
		
		private void GoBack()
		{
			MenuSubSceneManager.ChangeSubScene( MenuSubSceneManager.SCENE.TOP );
		}

		//-----------------------------------------------------------------------------------
		// UI演出.
		//-----------------------------------------------------------------------------------
		private void Open()
		{
			UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			// Runs only after the four-frame wait started in Create.
			tween.Play( ( int )( UITool.UpDown.UP ), 0.0f );
		}
		/// <summary>
		/// Every close sends a config update that contains only the language, with no reply
		/// handler, and the tween does not wait for it.
		/// </summary>
		public override void Close( EventDelegate.Callback _callback )
		{
			// オプションをサーバーへ送る.
			NetworkManager.Request_UpdateConfig(
				new ConfigDataConverter(){ lang = Work.config.langType } );

			// Sleep is added before the caller's callback, and both are one-shot, so the UI
			// deactivates first and the handlers do not pile up over repeated closes.
			UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			// UI解除
			EventDelegate.Add( tween.onFinished, uiRoot.Sleep, true );
			// 次のシーン
			EventDelegate.Add( tween.onFinished, _callback, true );
			
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}
		public override void Destroy()
		{
			// Plays the closing tween without Sleep or a callback, and unlike Close it does not
			// send the config to the server.
			UIPlayTweenPj tween = this.gameObject.GetComponent<UIPlayTweenPj>();
			tween.Play( ( int )( UITool.UpDown.DOWN ), 0.0f );
		}

	}

}
