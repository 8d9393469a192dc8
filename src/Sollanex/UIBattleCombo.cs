/*
 * Tracks a chain of attribute matches against a fixed sequence of six attributes and shows the
 * attributes still to match as icons. RegistCombo advances the count when the attribute matches
 * the next expected one and resets it to zero on a mismatch. The combo label's alpha also serves
 * as the timer: each match sets it to COMBO_TIME_MAX, and Update lowers it while the battle is not
 * paused. Update ends the combo when the alpha drops below zero or all six attributes are matched;
 * it then resets the count and redraws the icons.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
    public class UIBattleCombo : MonoBehaviour
    {
        public static readonly bool isEnable = true;
        // param const.
        static readonly int COMBO_NUM = 6;
        static readonly float COMBO_TIME_MAX = 3.0f;

        // UI const.
        UILabel uiComboLab_;
        List<UISpritePj> listSp_;

        // resource.
        List<AttrType.ID> listAttr_;

        // system
        float comboTime_;
        int nowComboNum_;

        /// <summary>
        /// Needs a label_Combo child and frame/attr_icon_1 through attr_icon_6. The sequence starts
        /// from a fixed six-attribute list.
        /// </summary>
        void Awake()
        {
            listAttr_ = new List<AttrType.ID>(COMBO_NUM);
            listSp_ = new List<UISpritePj>();

            Transform trans = null;
            Transform transTest = null;
            UISpritePj uiSprite = null;

            transTest = transform.SafeFindChildren("label_Combo");
            uiComboLab_ = transTest.GetComponent<UILabel>();
            uiComboLab_.alpha = 0.0f;

            transTest = transform.SafeFindChildren("frame");

            for (int i = 1; i <= COMBO_NUM; i++)
            {
                trans = transTest.FindChild("attr_icon_" + i);
                uiSprite = trans.GetComponent<UISpritePj>();
                listSp_.Add(uiSprite);
            }

            AttrType.ID[] listTest = new AttrType.ID[]{
                AttrType.ID.ATTR_FIRE,
                AttrType.ID.ATTR_WATER,
                AttrType.ID.ATTR_WOOD,
                AttrType.ID.ATTR_WATER,
                AttrType.ID.ATTR_FIRE,
                AttrType.ID.ATTR_WATER,
            };

            SetAttrList(listTest);
        }

        // @@@ LOOP @@@
        void Start()
        {
        }


        /// <summary>
        /// UI側の時間更新
        /// </summary>
        void Update()
        {
            // 現在のコンボ回数がある場合は時間を計測する
            if(nowComboNum_ > 0 && !CardBattle.isPause)
            {
                // Counts only while a combo is active and the game is not paused. RegistCombo sets
                // it back to zero.
                comboTime_ += Time.deltaTime;
            }

            // 演出の終了判定
            if (!CardBattle.isPause)
            {
                // Alpha doubles as the countdown: it falls by the unpaused time elapsed, starting
                // from the value RegistCombo stored.
                uiComboLab_.alpha -= Time.deltaTime;
                // Ends the combo either when time runs out or when all six attributes have been
                // matched.
                if(uiComboLab_.alpha < 0.0f|| nowComboNum_ >= COMBO_NUM)
                {
                    if(uiComboLab_.alpha < 0.0f)
                        uiComboLab_.alpha = 0.0f;

						// Combo演出終了
						nowComboNum_ = 0;
						UpdateAttrIcon();
                }
			}
            
        }

        /// <summary>
        /// リストアップ
        /// </summary>
        /// <param name="_aryAttr"></param>
        public void SetAttrList(AttrType.ID[] _aryAttr)
        {
            listAttr_.Clear();
            // Copies six entries (the capacity), so the array must hold at least six.
            for (int i = 0; i < listAttr_.Capacity; i++)
            {
                listAttr_.Add(_aryAttr[i]);
            }
            UpdateAttrIcon();
        }

        /// <summary>
        /// 表示
        /// </summary>
        void UpdateAttrIcon()
        {
            string str = string.Empty;

            // All slots are hidden, then the remaining attributes are shown starting from slot 0.
            // Example: with count 2, slots 0–3 show entries 2–5, and slots 4 and 5 stay hidden.
            for (int i = 0; i < listAttr_.Capacity; i++)
            {
                listSp_[i].enabled = false;
            }

            for (int i = 0; nowComboNum_ + i < listAttr_.Capacity; i++)
            {
                switch (listAttr_[nowComboNum_+ i])
                {
                    case AttrType.ID.ATTR_FIRE:
                        str = "element_fire";
                        break;
                    case AttrType.ID.ATTR_WATER:
                        str = "element_water";
                        break;
                    case AttrType.ID.ATTR_WOOD:
                        str = "element_wood";
                        break;
                    case AttrType.ID.ATTR_LIGHT:
                        str = "element_light";
                        break;
                    case AttrType.ID.ATTR_DARK:
                        str = "element_dark";
                        break;
                    // An attribute not listed keeps the previous sprite name, which is empty when
                    // it is the first one.
                    default:
                        break;
                }

                listSp_[i].enabled= true;
                listSp_[i].spriteName = str;
            }
        }

        /// <summary>
        /// コンボの登録
        /// </summary>
        /// <param name="_attr"></param>
        public void RegistCombo(AttrType.ID _attr)
        {
            // Example: for the sequence fire, water, and so on, fire at count 0 raises the count
            // to 1 and shows "COMBO 1". Wood next does not match water, so the count resets to 0.
            if (listAttr_[nowComboNum_] == _attr)
            {
                nowComboNum_++;
                uiComboLab_.text = "COMBO " + nowComboNum_;
                SolviVik.AnimUtil.PlayAnimChildren(uiComboLab_.gameObject);
                // Setting the alpha to 3.0 restarts the countdown that Update runs.
                uiComboLab_.alpha = COMBO_TIME_MAX;
            }
            else
            {
                nowComboNum_ = 0;
            }
            comboTime_ = 0.0f;
            this.UpdateAttrIcon();
        }

        /// <summary>
        /// 現在のコンボ回数
        /// </summary>
        public int nowComboNum
        {
            get { return nowComboNum_; }
        }
    }
}
