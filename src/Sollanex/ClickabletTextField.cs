/*
 * Wraps an NGUI button-and-label prefab as a tappable text field that builds itself lazily.
 * CreateCTF makes an empty host object under a parent and stores a creation callback. Start
 * requests the prefab, and Update waits until the game root is running and the prefab is loaded
 * before calling CreateUI once. CreateUI instantiates the prefab, caches its button, label and
 * collider, and applies fixed label defaults. It then applies the dicParam overrides and runs the
 * creation callback. Callers must fill dicParam before that first build, because it is read only
 * then.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    public class ClickabletTextField : MonoBehaviourPjBase
    {
        //==============================================================
        private static readonly string PH_URL = "Prefab/debug/PH_debug_clickable_textfield";
        //==============================================================
        GameObject goCtf_ = null;
        //==============================================================
        UIButton btn_   = null;
        UILabel  label_ = null;
        BoxCollider boxCol_ = null;
        //==============================================================
        bool isCreate_ = false;
        //==============================================================
        EventDelegate createCB_ = null;
        //==============================================================
        Dictionary<string, object> dicParam_ = new Dictionary<string, object>();
        //==============================================================
        bool isDirty_ = false;

        //--------------------------------------------------------------
        public static GameObject CreateCTF(Transform _parentT, float _x, float _y, EventDelegate _createCB)
        {
            // The host object starts empty; CreateUI adds the visible prefab under it later, so
            // btn, label and boxCol stay null until isCreate is true.
            GameObject goCtf = new GameObject("ClickabletTextField");
            goCtf.layer      = LayerName.UI;
            _parentT.SafeAddChild(goCtf);
            ClickabletTextField ctf = goCtf.AddComponent<ClickabletTextField>();
            ctf.createCB_ = _createCB;
            goCtf.transform.SetLocalPositionX(_x);
            goCtf.transform.SetLocalPositionY(_y);
            return goCtf;
        }
        //--------------------------------------------------------------
        void Start()
        {
            ResourceManager.Load(PH_URL);
        }
        //--------------------------------------------------------------
        protected override void Update()
        {
            // Both checks repeat every frame until they pass, so creation happens on the first
            // frame where the game root runs and the prefab resource exists.
            if(!GameRootManager.isRun) {
                return;
            }
            if(!ResourceManager.IsExist(PH_URL)) {
                return;
            }
            if(!isCreate_) {
                CreateUI();
            }
        }

        //--------------------------------------------------------------
        public UIButton btn {
            get{return this.btn_;}
        }
        //--------------------------------------------------------------
        public UILabel label {
            get{return this.label_;}
        }
        //--------------------------------------------------------------
        public BoxCollider boxCol {
            get{return this.boxCol_;}
        }
        //--------------------------------------------------------------
        public bool isCreate {
            get{return this.isCreate_;}
        }
        //--------------------------------------------------------------
        public EventDelegate createCB {
            set{this.createCB_ = value;}
        }
        //--------------------------------------------------------------
        public Dictionary<string, object> dicParam {
            get{return this.dicParam_;}
        }
        //--------------------------------------------------------------
        void OnCreateCB()
        {
            // Each value falls back to the current position or label setting. The casts unbox, so
            // a key must hold exactly the boxed type used here: 10f under "x" moves the field,
            // while an int 10 fails the float cast.
            float  x         = (float)dicParam.SafeGetValue("x", this.transform.localPosition.x);
            float  y         = (float)dicParam.SafeGetValue("y", this.transform.localPosition.y);
            int    size      = (int)dicParam.SafeGetValue("size", label.fontSize);
            int    w         = (int)dicParam.SafeGetValue("w", label.width);
            int    h         = (int)dicParam.SafeGetValue("h", label.height);
            int    depth     = (int)dicParam.SafeGetValue("depth", label.depth);
            string text      = dicParam.SafeGetValue("text", label.text) as string;

            this.transform.SetLocalPositionX(x);
            this.transform.SetLocalPositionY(y);
            label.fontSize  = size;
            label.SetDimensions(w, h);
            label.text      = text;
            label.depth     = depth;

            // A click handler supplied under "eventCB" is appended to the button's onClick list.
            EventDelegate eventCb = dicParam.SafeGetValue("eventCB") as EventDelegate;
            if(eventCb != null) {
                btn.onClick.Add(eventCb);
            }
        }
        //--------------------------------------------------------------
        void CreateUI()
        {
            if(isCreate_) {
                return;
            }
            // Any leftover instance is removed before a new one is made, so only one prefab copy
            // sits under this object.
            if(null != goCtf_) {
                DestroyUI();
            }
            goCtf_                       = GameObjectUtil.SafeInstantiate(ResourceManager.GetRes<Object>(PH_URL));
            this.transform.SafeAddChild(goCtf_);
            btn_ = goCtf_.transform.SafeGetComponentInChildren<UIButton>();
            label_  = goCtf_.transform.SafeGetComponentInChildren<UILabel>();
            boxCol_ = goCtf_.transform.SafeGetComponentInChildren<BoxCollider>();
            // The collider is made a trigger, and with autoResizeBoxCollider set below it follows
            // the label's size as its text changes.
            boxCol_.isTrigger = true;
            label.fontSize        = 36;
            label.text            = string.Empty;
            label.overflowMethod  = UILabel.Overflow.ResizeFreely;
            label.alignment       = NGUIText.Alignment.Left;
            label.pivot           = UIWidget.Pivot.TopLeft;
            label.autoResizeBoxCollider = true;
            
            // Order matters: fixed defaults come first, then the dicParam overrides, then the
            // creation callback, so the callback sees and can change the final label settings.
            OnCreateCB();

            if(createCB_ != null) {
                createCB_.Execute();
            }

            isCreate_ = true;
        }
        //--------------------------------------------------------------
        private void DestroyUI()
        {
            if(null == goCtf_) {
                return;
            }
            // Clearing the cached references and isCreate_ lets the next Update build the prefab
            // again.
            Destroy(goCtf_);
            goCtf_   = null;
            btn_     = null;
            label_   = null;
            boxCol_  = null;
            isCreate_ = false;
        }
    }
}
