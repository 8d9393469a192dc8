/*
 * Base class for UI components. It holds lifecycle flags, a UIParam carrying the GameObject, the
 * param dictionary and innerID, and a Step machine for subclasses. On destroy it detaches from its
 * parent and asks UIManager to destroy the UI by innerID. Open_, Close_, Update and the Unity
 * hooks are empty, for subclasses to override.
 */
namespace Sollanex {
    using System.Collections.Generic;
    using UnityEngine;

    public class UIBase : SolviVik.MonoBehaviourPjBase {
        /// <summary>
        /// The state flags start with only isClosed_ true; this class never changes them after
        /// construction.
        /// </summary>
        protected bool isCreated_ = false;
        public virtual bool isCreated { get { return this.isCreated_; } }
        protected bool isInit_ = false;
        public bool isInit { get { return this.isInit_; } }
        protected bool isDestroy_ = false;
        public bool isDestroy { get { return this.isDestroy_; } }
        protected bool isOpened_ = false;
        public bool isOpened { get { return this.isOpened_; } }
        protected bool isClosed_ = true;
        public bool isClosed { get { return this.isClosed_; } }

        protected UIParam param_ = null;
        /// <summary>
        /// Reading param before SetUIParam throws, because param_ is dereferenced.
        /// </summary>
        public Dictionary<string, object> param { get { return this.param_.param_; } }

        /// <summary>
        /// The step starts at NOP; subclasses drive it through the STEP values.
        /// </summary>
        protected SolviVik.Step step_ = new SolviVik.Step((int)STEP.NOP);
        protected enum STEP : int {
            NOP = 0,
            INIT,
            OPEN,
            STAY,
            CLOSE,
            END,
        }

        public void SetUIParam(UIParam _uiP) {
            this.param_ = _uiP;
        }

        protected virtual void Awake() {
        }

		protected virtual void OnDestroy() {
			transform.parent = null;
			if (this.param_ != null) {
				// Without a UIParam there is no innerID to release, so only the detach happens.
				UIManager.DestroyUI(this.param_.innerID_);
			}
		}
		
        protected virtual void Start() {
        }

		protected bool setActiveUI {
			get {
				// Getter is false when there is no param or GameObject. Setter calls SetActive
				// only when the value actually changes.
				if (this.param_ == null || null == this.param_.go_) return false;
				return this.param_.go_.activeSelf;
			}

			set {
				if (this.param_ == null || null == this.param_.go_) return;
				if ((false == this.param_.go_.activeSelf && true == value) || (true == this.param_.go_.activeSelf && false == value)) {
					this.param_.go_.SetActive(value);
				}
			}
		}

		protected virtual void Open_() {
		}

		protected virtual void Close_() {
		}

		protected override void Update() {
        }

        public void AdjustUIWidgetDepth(int _depth) {
            // The whole GameObject's NGUI widget depths are adjusted based on _depth.
            SolviVik.GameObjectUtil.AdjustNGUIDepth(gameObject, _depth);
        }
    }
}
