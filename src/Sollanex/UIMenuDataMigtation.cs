/*
 * Runs a debug screen for moving an account's data to this device. Create only asks the server for
 * this account's transfer pass. The reply handler then builds the screen: it fills the labels,
 * wires the transfer and password buttons, wires the back button and plays the open tween a few
 * frames later. Two dialog chains share fields in this class to track their progress. One asks for
 * a secret password twice and registers it. The other collects a user ID, a server-issued password
 * and a secret password, then starts the transfer. Close and Destroy reuse the same tween
 * component that the reply handler adds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UIMenuDataMigtation : UIMenu_Base
    {
		[Serializable]
		public class UiRoot
		{
			[Serializable]
			public class DataMigtation
			{
				[SerializeField]
				private UILabel userID_;
				[SerializeField]
				private UILabel migtationPass_;
				[SerializeField]
				private UILabel secretPass_;
                [SerializeField]
                private GameObject migtationObj_;
                [SerializeField]
                private GameObject passInputObj_;

                public UILabel userID
				{
					get { return userID_; }
				}

				public UILabel migtationPass
				{
					get { return migtationPass_; }
				}

				public UILabel secretPass
				{
					get { return secretPass_; }
				}

                public GameObject migtationObj
                {
                    get { return migtationObj_; }
                }

                public GameObject passInputObj
                {
                    get { return passInputObj_; }
                }
            }

			[SerializeField]
			private GameObject UiFrameworkObject_;
			[SerializeField]
			private Transform uiLocator_;
			[SerializeField]
			private GameObject backObject_;
			[SerializeField]
			private UILabel backTitle_;
			[SerializeField]
			private DataMigtation dataMigtation_ = new DataMigtation();

			public void Sleep()
			{
				UiFrameworkObject_.SetActive(false);
			}

			public void Active()
			{
				UiFrameworkObject_.SetActive(true);
			}

			public Transform uiLocator
			{
				get { return uiLocator_; }
			}

			public GameObject backObject
			{
				get { return backObject_; }
			}

			public UILabel backTitle
			{
				get { return backTitle_; }
			}

			public DataMigtation dataMigtation
			{
				get { return dataMigtation_; }
			}
        }
		[Serializable]
		public class PrefabBox
		{

		}

		[SerializeField]
		private UiRoot uiRoot_ = new UiRoot();
		[SerializeField]
		private PrefabBox prefabBox_ = new PrefabBox();

		public PrefabBox prefabBox
		{
			get { return prefabBox_; }
		}

		public UiRoot uiRoot
		{
			get { return uiRoot_; }
		}

		private void SetupAnim()
		{
			// Both anim roots are set to local X 1000 before the panel is activated and before the
			// open tween is started.
			uiRoot.uiLocator.FindChild("anim_root").SetLocalPositionX(1000);
            uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root").SetLocalPositionX(1000);
        }

		public override void Create()
		{
            // Nothing visible is set up here; all UI work waits until OnGetPass runs with the
            // server reply.
            NetworkManager.Request_GetTransferPass(OnGetPass);
        }

        private void OnGetPass(BaseReceiver _receiver)
        {
            // The cast assumes the converted reply is a ReceivedTransferPassData; its pass fills
            // the transfer-pass label.
            var tRes = (ReceivedTransferPassData)ReceivedDataManager.Convert(_receiver);
            SetupAnim();
            this.uiRoot.Active();
            CreateTitle();
            this.CreateDebugMigtation(tRes.pass);
            // Ensures that one UIPlayTweenPj exists, because Open, Close and Destroy fetch it with
            // GetComponent.
            gameObject.AddMissingComponent<UIPlayTweenPj>();
            // Open runs only after waiting 4 frames.
            StartCoroutine(MenuSubSceneManager.WaitForFrame(4, Open));
        }

        private void CreateDebugMigtation(string _tPass)
        {
            uiRoot.dataMigtation.userID.text = Work.player.gameID;
            uiRoot.dataMigtation.migtationPass.text = _tPass;
            // The secret-password label stays blank until OnInputPass confirms a matching second
            // entry.
            uiRoot.dataMigtation.secretPass.text = string.Empty;
            UIBtn tBtn = uiRoot.dataMigtation.migtationObj.AddMissingComponent<UIBtn>();
            tBtn.isEnableBtn = true;
            tBtn.SetText("引き継ぎ");
            // Removing the handler before adding it keeps repeated setups from stacking duplicate
            // handlers on the same button.
            EventDelegate.Remove(tBtn.onClick, DataMigtation);
            EventDelegate.Add(tBtn.onClick, DataMigtation);

            UIBtn tBtn2 = uiRoot.dataMigtation.passInputObj.AddMissingComponent<UIBtn>();
            tBtn2.isEnableBtn = true;
            tBtn2.SetText("Pass入力");
            EventDelegate.Remove(tBtn2.onClick, InputPass);
            EventDelegate.Add(tBtn2.onClick, InputPass);
        }

        /// <summary>
        /// Holds the stage of the password dialog chain: null means the first entry is still
        /// expected, and non-null means the confirmation entry is expected.
        /// </summary>
        private string secretPass;
        private void InputPass()
        {
            // Resetting to null makes every press of the button start again at the first entry.
            secretPass = null;
			UIInputWindow.Open("秘密のパスワード入力", "パスワードを入力してください", @"※16文字以内でお願いします", 16, UIInput.KeyboardType.NamePhonePad, true, OnInputPass);
        }

        private void OnInputPass(EventBase _eb)
        {
            if (secretPass == null)
            {
                // The first entry is stored. The message window's button then reopens the same
                // input with this callback, so the next call takes the else branch.
                secretPass = _eb.GetParam(UIInputWindow.INPUT_TEXT).ToString();

                UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, ">> " + secretPass, "確認のためもう一度入力してください", "次へ", string.Empty, (EventBase eb) =>
                {
                    UIInputWindow.Open("秘密のパスワード入力", "確認のためもう一度入力してください", string.Empty, 16, UIInput.KeyboardType.NamePhonePad, true, OnInputPass);
                });
            }
            else
            {
                // Exact string comparison. For example, entering "abc" and then "abc" registers
                // the password, while "abc" and then "abd" shows the failure message.
                if (secretPass == _eb.GetParam(UIInputWindow.INPUT_TEXT).ToString())
				{
					// No callback is passed, so the label below is set as soon as the request is
					// issued, without waiting for a reply.
					NetworkManager.Request_SetupTransfer(secretPass, null);
                    UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, "設定完了", "パスワードを登録しました", "閉じる", string.Empty);
                    uiRoot.dataMigtation.secretPass.text = secretPass;
                }
                else
                    UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, "設定失敗", "一度目とパスワードが異なります\nパスワードの登録に失敗しました", "閉じる", string.Empty);
            }
        }

        /// <summary>
        /// The number of entries selects the next stage: 0 expects the user ID, 1 the server-issued
        /// password and 2 the secret password.
        /// </summary>
        List<string> migtationDataList = new List<string>();
        private void DataMigtation()
        {
            // A fresh list makes each press of the transfer button restart at the user-ID stage.
            migtationDataList = new List<string>();
            // The user ID is limited to 9 characters, the server password to 20 and the secret
            // password to 16.
            UIInputWindow.Open("ユーザーID入力", "引き継ぎたいアカウントのユーザーIDを入力してください", string.Empty, 9, UIInput.KeyboardType.NamePhonePad, true, OnInputMigtationData);
        }

        private void OnInputMigtationData(EventBase _eb)
        {
            // Example trace: the ID is entered and Count becomes 1; the server password is entered
            // and Count becomes 2; the third entry makes Count 3 and triggers DataTransfer.
            if (migtationDataList.Count == 0)
            {
                migtationDataList.Add(_eb.GetParam(UIInputWindow.INPUT_TEXT).ToString());
                UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, "サーバ発行パスワード入力", "引き継ぎたいサーバ発行パスワードを入力してください", "次へ", string.Empty, (EventBase eb) =>
                {
                    UIInputWindow.Open("サーバ発行パスワード入力", "引き継ぎたいアカウントのサーバ発行パスワードを入力してください", string.Empty, 20, UIInput.KeyboardType.NamePhonePad, true, OnInputMigtationData);
                });
            }
            else if (migtationDataList.Count == 1)
            {
                migtationDataList.Add(_eb.GetParam(UIInputWindow.INPUT_TEXT).ToString());
                UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.ONE, "秘密のパスワード入力", "引き継ぎたいアカウントの引き継ぎたい秘密のパスワードを入力してください", "次へ", string.Empty, (EventBase eb) =>
                {
                    UIInputWindow.Open("秘密のパスワード入力", "引き継ぎたいアカウントの引き継ぎたい秘密のパスワードを入力してください", string.Empty, 16, UIInput.KeyboardType.NamePhonePad, true, OnInputMigtationData);
                });
            }
            else if (migtationDataList.Count == 2)
            {
                migtationDataList.Add(_eb.GetParam(UIInputWindow.INPUT_TEXT).ToString());
                // The arguments are passed in entry order: user ID, server-issued password, secret
                // password.
                UserManager.DataTransfer(migtationDataList[0], migtationDataList[1], migtationDataList[2], null, null);
                // This window is opened in NONE button mode and asks the user to restart the app;
                // any later call with 3 entries matches no branch.
                UIMessageWindowS.Open(UIMessageWindow.BTN_MODE.NONE, "引き継ぎ完了", "アプリを再起動してください", string.Empty, string.Empty);
            }
        }

        private void CreateTitle()
		{
			UIBtn tBtn = uiRoot.backObject.AddMissingComponent<UIBtn>();
			tBtn.isEnableBtn = true;
            uiRoot.backTitle.text = "データ引き継ぎ(Debug)";
            // The third argument adds GoBack as a one-shot delegate, so it is removed after the
            // first click.
            EventDelegate.Add(tBtn.onClick, GoBack, true);
        }

		private void GoBack()
		{
			MenuSubSceneManager.ChangeSubScene(MenuSubSceneManager.SCENE.TOP);
		}

		//Open
		private void Open()
		{
			var tPlayTween = gameObject.GetComponent<UIPlayTweenPj>();
			// Plays the tween in the UP direction; Close and Destroy play it DOWN.
			tPlayTween.Play((int)UITool.UpDown.UP);
		}

		//Close
		public override void Close(EventDelegate.Callback _callback)
		{
			var tPlayTween = gameObject.GetComponent<UIPlayTweenPj>();
			// Both delegates are one-shot and run when the down tween finishes: Sleep deactivates
			// the framework object first, then the caller's callback runs.
			EventDelegate.Add(tPlayTween.onFinished, uiRoot.Sleep, true);
			EventDelegate.Add(tPlayTween.onFinished, _callback, true);
			tPlayTween.Play((int)UITool.UpDown.DOWN);
		}

		//Destroy
		public override void Destroy()
		{
			var tPlayTween = gameObject.GetComponent<UIPlayTweenPj>();
			// Unlike Close, this only plays the down tween; it neither deactivates the UI nor
			// notifies anyone.
			tPlayTween.Play((int)UITool.UpDown.DOWN);
		}
    }
}
