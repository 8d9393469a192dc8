/*
 * Runs an information menu screen with the same lifecycle as the other menu screens, but with no
 * server request. Create moves the title and content anim roots aside and activates the framework
 * object. It then ensures a tween component exists and opens the screen four frames later. Close
 * plays the tween down, then deactivates the UI and calls the caller's callback. Destroy only
 * plays the tween down. A scroll view and a default window prefab are exposed through serialized
 * holders for use elsewhere.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	public class UIMenuInfo : UIMenu_Base
    {
        private List<string> urlList = new List<string>();
        private Dictionary<UIBtn, string> BtnToURL = new Dictionary<UIBtn, string>();

        [Serializable]
		public class UiRoot
		{
			[SerializeField]
			private GameObject UiFrameworkObject_;
			[SerializeField]
			private Transform uiLocator_;
			[SerializeField]
			private GameObject backObject_;
			/// <summary>
			/// Here the back title is a GameObject reference rather than a label.
			/// </summary>
			[SerializeField]
			private GameObject backTitle_;
			[SerializeField]
			private UIScrollViewPj scrollView_;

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

			public GameObject backTitle
			{
				get { return backTitle_; }
			}

			public UIScrollViewPj scrollView
			{
				get { return scrollView_; }
			}
		}
        
		[Serializable]
		public class PrefabBox
		{
            [Serializable]
            public class InfoWindow
            {
                [SerializeField]
                private GameObject defaultWindow_;

                public GameObject defaultWindow
                {
                    get { return defaultWindow_; }
                }
            }

			[SerializeField]
			private InfoWindow infoWindow_ = new InfoWindow();

			public InfoWindow infoWindow
			{
				get { return infoWindow_; }
			}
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
			uiRoot.uiLocator.FindChild("anim_root").SetLocalPositionX(1000);
            // The title anim root is found by its nested path under the locator; FindChild returns
            // null if the path is missing.
            uiRoot.uiLocator.FindChild("L_PH_title/PH_title/anim_root").SetLocalPositionX(1000);
        }

		public override void Create()
		{
			SetupAnim();
            this.uiRoot.Active();
            gameObject.AddMissingComponent<UIPlayTweenPj>();
            // The delay lets the activated UI settle before the UP tween runs.
            StartCoroutine(MenuSubSceneManager.WaitForFrame(4, Open));
        }

		//Open
		private void Open()
		{
			var tPlayTween = gameObject.GetComponent<UIPlayTweenPj>();
			tPlayTween.Play((int)UITool.UpDown.UP);
		}

		//Close
		public override void Close(EventDelegate.Callback _callback)
		{
			var tPlayTween = gameObject.GetComponent<UIPlayTweenPj>();
			// Both delegates are one-shot: Sleep runs first when the tween ends, then _callback.
			EventDelegate.Add(tPlayTween.onFinished, uiRoot.Sleep, true);
			EventDelegate.Add(tPlayTween.onFinished, _callback, true);
			tPlayTween.Play((int)UITool.UpDown.DOWN);
		}

		//Destroy
		public override void Destroy()
		{
			var tPlayTween = gameObject.GetComponent<UIPlayTweenPj>();
			tPlayTween.Play((int)UITool.UpDown.DOWN);
		}
    }
}
