/*
 * Controls a full-screen fade sprite for battle and the target markers shown over cards. SetFade
 * stores a start alpha, an end alpha and a duration. Update blends the sprite's alpha toward the
 * end value on unscaled time, so fades keep running while Time.timeScale is 0. SetSkillFade counts
 * nested skill cut-in requests; only the outermost fade-in and fade-out change the fader panel's
 * depth and start a dim or undim. CreateCardTargetUI resolves an action's targets and places one
 * marker prefab on each card, destroying the markers from the previous call.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    public class UIGameFader : MonoBehaviourPjBase
    {
        //----------------------------------------------------------//
        //                                                          //
        //                          変数宣言                        //
        //                                                          //
        //----------------------------------------------------------//

        
        public enum TYPE
        {
            /// <summary>
            /// Plain fade using the white sprite.
            /// </summary>
            NORMARL,
            /// <summary>
            /// Cut-in dim using the anten_01 sprite.
            /// </summary>
            SKILL_CUTIN,
        }
        //通常フェードリクエスト
        //startAlpha = 0, endAlpha = 1, time;   //黒画面でズーム & timeは調整
        //startAlpha = 1, endAlpha = 0, time;   //黒画面が消えてズーム

        //カットインフェードリクエスト
        //startAlpha = 0, endAlpha = 0.7f, time = 0.16f; //画面0.7で暗くする。
        //startAlpha = 0.7f, endAlpha = 0, time = 0.16f; //カットイン終了でもとに戻す。
        
        public const float SKILL_FADE_TIME = 0.16f;
        /// <summary>
        /// Sprite whose color alpha Update reads and writes.
        /// </summary>
        private UISprite texture_;
        private UIWidget uiWidget_;
        /// <summary>
        /// Fade state: after each SetFade, nowTime_ runs from 0 to maxTime_.
        /// </summary>
        private float    startAlpha_ = 0, endAlpha_, maxTime_, nowTime_ =1;
        private BoxCollider noClickBox_;
        public const string CARD_TARGET_GREEN_URL = "Prefab/ui/battle/PH_battle_target_green";
        public const string CARD_TARGET_RED_URL   = "Prefab/ui/battle/PH_battle_target_red";

        //フェードを手前か奥に重ねているか、depth情報を取得しておく
        private int faderDepth_;
        //フェードを手前、奥に重なった回数を記録
        private int fadeCnt_ = 0;
        /// <summary>
        /// Markers created by the last CreateCardTargetUI call; null until the first call.
        /// </summary>
        private System.Collections.Generic.List<UnityEngine.GameObject> listGoCardTarget_;


        //----------------------------------------------------------//
        //                                                          //
        //                          ベース機能                      //
        //                                                          //
        //----------------------------------------------------------//

        private void Awake()
        {
            // Records the parent panel's depth at Awake; later panel depth changes do not update
            // this copy.
            UIPanel panel = this.transform.parent.GetComponent<UIPanel>();
            faderDepth_ = panel.depth;
        }
        
        // Use this for initialization
        void Start()
        {
            this.texture_ = transform.GetComponent<UISprite>();
            this.uiWidget_ = transform.GetComponent<UIWidget>();
            // The fade widget starts fully transparent.
            this.uiWidget_.alpha = 0;

            Transform noClickTF = this.transform.SafeFindChildren("SP_NoClick");
            this.noClickBox_ = noClickTF.GetComponent<BoxCollider>();
        }

        // Update is called once per frame
        protected override void Update()
        {
            // Animates only while the alpha differs from the target. Once the target is reached
            // exactly, Update does nothing until the next SetFade.
            if (this.texture_.color.a != this.endAlpha_)
            {
                nowTime_ += Time.unscaledDeltaTime;
                if(nowTime_ > this.maxTime_){
                    // Clamping makes timeRate exactly 1 on the last step, so the blend lands
                    // exactly on endAlpha_ and the condition above stops animating.
                    nowTime_ = this.maxTime_; 
                }
                float timeRate = this.nowTime_ / this.maxTime_;
                // Linear blend. For example, for a 0 to 0.7 fade over 0.16 s, after 0.08 s
                // timeRate is 0.5 and the alpha is 0.35.
                float nowAlphaRatio = (1f - timeRate) * this.startAlpha_ + timeRate * this.endAlpha_;
                this.texture_.color = new Color(this.texture_.color.r, this.texture_.color.g, this.texture_.color.b, nowAlphaRatio);
                
            }
        }

        public void SetFade(bool _isFadeIn, float _startAlpha, float _endAlpha, float _time, TYPE _type)
        {
            this.startAlpha_ = _startAlpha;
            this.endAlpha_   = _endAlpha;
            this.maxTime_     = _time;
            // Restarting the clock at 0 makes the next Update start from startAlpha_.
            this.nowTime_   = 0;
            string texName = string.Empty;
            switch(_type){
            case TYPE.NORMARL:
                texName = "white";
                break;
            case TYPE.SKILL_CUTIN:
                texName = "anten_01";
                break;

            }
            this.texture_.spriteName = texName;

        }

        public void SetSkillFade(bool _isFadeIn)
        {
            //フェードインして、フェードアウトするのは、2回で使い回すように
            if ((_isFadeIn && fadeCnt_ == 0) || (!_isFadeIn && fadeCnt_ == 1))
            {
                //Panel50 を してstartに飛ぶときに、Panelは45に戻されるので、
                //とりあえず、戻す場合は、55にしておく
                GameObject go =
                    GameObject.Find("panel45_GameFader");
                // The fader panel is found by object name; its depth is set to 2 on fade-in and to
                // 55 on fade-out.
                UIPanel panel = go.GetComponent<UIPanel>();
                if (_isFadeIn)
                {
                    panel.depth = 2;
                }
                else
                {
                    panel.depth = 55;
                }

                float start = (_isFadeIn ? 0 : 0.7f);
                float end = (_isFadeIn ? 0.7f : 0);
                // The fade goes through CardBattle.uiBtl.uiFader, dimming from 0 to 0.7 on fade-in
                // and from 0.7 to 0 on fade-out over SKILL_FADE_TIME.
                CardBattle.uiBtl.uiFader.SetFade(_isFadeIn, start, end, SKILL_FADE_TIME, TYPE.SKILL_CUTIN);
            }

            // Counts every call, whether it acts or not. For in, in, out, out the count goes 0, 1,
            // 2, 1, 0, and only the first and last call change depth and fade.
            fadeCnt_ = (_isFadeIn ? fadeCnt_ + 1 : fadeCnt_ - 1);
        }


        //======================================================================

        public int faderDepth{
            get{
                return this.faderDepth_;
            }
        }


        //アクションでターゲットを出す
        public void CreateCardTargetUI(BattleWorkCardBase _bwCard, int _nowIdx)
        {
           

            //一時作成・待避して、ターゲットを取得
            BatEff_ActPhysicalAtk actAtk = 
                    CardBattleActionManager.GetActionObject(_bwCard.cardWork.skill) as BatEff_ActPhysicalAtk;
            // The action object is set up for this card against the player and enemy fields only
            // so its targets can be read.
            actAtk.Set(
                        _bwCard,
                        Work.battle.fieldPlayer,
                        Work.battle.fieldEnemy,
                        true
                     );
            // myCardIdx holds the card's slot only while GetTarget runs and is set back to -1
            // afterwards.
            actAtk.myCardIdx = _nowIdx;
            List<BattleWorkCardBase> listTagCardWork = actAtk.GetTarget();
            actAtk.myCardIdx = -1;
            
            //リストを矢印用に成形
            List<BattleCardBase> listCardBat = new List<BattleCardBase>();
            foreach (BattleWorkCardBase cardWork in listTagCardWork)
            {
                // Empty slots (TYPE_NULL) get no marker.
                if (cardWork.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL)
                    continue;

                listCardBat.Add(CardBattle.cardMng.GetCard(cardWork));
            }
            CreateCardTargetUI(listCardBat);
        }
        
        public void CreateCardTargetUI(List<BattleCardBase> _listCard)
        {
            // Earlier markers are destroyed first, so each call shows only the current targets.
            this.DestroyCardTargetUI();
            this.listGoCardTarget_ = new List<GameObject>();

            BattleCardBase cardBat = null;
            GameObject  goTarget   = null;
            //全員に矢印つける
            for (int i = 0; i < _listCard.Count; i++)
            {
                cardBat = _listCard[i];
                if (cardBat.bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL)
                    continue;

                // Enemy cards get the red marker prefab and all others the green one.
                string prefStr = (cardBat.bwCard.isEnemy) ? CARD_TARGET_RED_URL : CARD_TARGET_GREEN_URL;
                goTarget       = Instantiate(
                                        ResourceManager.GetResData(prefStr).res,
                                        Vector3.zero,
                                        Quaternion.identity
                                    )                                
                                as GameObject;

                // After parenting to the card's effect locator, local position, scale and rotation
                // are reset so the marker sits exactly on it.
                goTarget.transform.parent        = cardBat.uiCard.locCardFx.transform;
                goTarget.transform.localPosition = Vector3.zero;
                goTarget.transform.localScale    = Vector3.one;
                goTarget.transform.localRotation = Quaternion.identity;

                this.listGoCardTarget_.Add(goTarget);
            }            
        }

        public void DestroyCardTargetUI()
        {
            if (null == this.listGoCardTarget_)
                return;
            for (int i = 0; i < this.listGoCardTarget_.Count; i++)
            {
                // Null checks skip markers that were already destroyed, which Unity reports as
                // null.
                if (null != this.listGoCardTarget_[i])
                {
                    Destroy(this.listGoCardTarget_[i]);
                }
            }
        }
    }
}
