/*
 * Runs the battle pause menu. Awake builds the localized labels and sound toggles once and leaves
 * the menu hidden. Open shows it with an open tween and freezes Time.timeScale; Close plays the
 * close tween and restores the saved scale. Each Open or Close registers TweenOnFinished as a
 * one-shot handler for the tween's end, and that handler calls CardBattle.GiveUp when the battle
 * state has been set to give up. The BGM and SE toggles write directly into Work.config.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UIPauseMenu : MonoBehaviour {
		//----------------------------------------------------------//
        //                                                          //
        //                          変数宣言                        //
        //                                                          //
        //----------------------------------------------------------//

        protected UIPlayTween    uiPlayTW_;
        /// <summary>
        /// Step label, refreshed from Work.battle on each Open.
        /// </summary>
        protected UILabel        uiStepLabel_;
        /// <summary>
        /// Time scale in effect before Open froze it; Close restores it.
        /// </summary>
        protected float          backupScale_ = 1;
        /// <summary>
        /// True only while this menu has frozen time, so a second Open does not overwrite the
        /// backup with 0.
        /// </summary>
        protected bool           isTimeScale_ = false;        
        private   UIMenuToggleBtn bgmOn_;
        private   UIMenuToggleBtn bgmOff_;

        //----------------------------------------------------------//
        //                                                          //
        //                          ベース機能                      //
        //                                                          //
        //----------------------------------------------------------//

        void Awake()
        {
            #region
            Transform tf = null;
            UILabel label = null;
            // Starts inactive; Open activates it.
            this.gameObject.SetActive(false);

            this.uiPlayTW_ = this.gameObject.AddComponent<UIPlayTween>();
            tf = this.transform.SafeFindChildren("label_title");
            label = tf.GetComponent<UILabel>();
            label.text = MsgManager.GetText("MSG_ID_BATTLE_MENU_TITLE", MsgType.ID.MSG_TYPE_QUEST);
            tf = this.transform.SafeFindChildren("label_return");
            label = tf.GetComponent<UILabel>();
            label.text = MsgManager.GetText("MSG_ID_BATTLE_MENU_BACK", MsgType.ID.MSG_TYPE_QUEST);
            tf = this.transform.SafeFindChildren("label_giveup");
            label = tf.GetComponent<UILabel>();
            label.text = MsgManager.GetText("MSG_ID_BATTLE_MENU_GIVEUP", MsgType.ID.MSG_TYPE_QUEST);
            //エリア名
            tf = this.transform.SafeFindChildren("label_name");
            label = tf.GetComponent<UILabel>();
            // The area name comes from the area selected in the quest execution data.
            AreaWork areaWork = Work.quest.GetAreaWork(Work.quest.execData.selectAreaID);
            label.text = areaWork.areaName;
            //
            tf = this.transform.SafeFindChildren("label_step");
            this.uiStepLabel_ = tf.GetComponent<UILabel>();
            this.uiStepLabel_.text = Work.battle.GetStepInfoString();
            CreateBgmBtn();

            #endregion
        }
        
        // Use this for initialization
        void Start () {
        
        }
        
        // Update is called once per frame
        void Update () {
        
        }

        public void Open()
        {  
			this.gameObject.SetActive(true);
			this.transform.localPosition = Vector3.zero;
            // Registered as one-shot, so the handler fires once for this tween and is added again
            // on every Open and Close.
            EventDelegate.Add(this.uiPlayTW_.onFinished, this.TweenOnFinished, true);
			// OnActivateTrue with includeChildren plays the open group on this object and its
			// children, reset to their start on each play.
			this.uiPlayTW_.trigger        = AnimationOrTween.Trigger.OnActivateTrue;
			this.uiPlayTW_.includeChildren = true;
			this.uiPlayTW_.tweenGroup     = UIWindowBase.UI_TWEEN_GROUP_OPEN;
			this.uiPlayTW_.resetOnPlay    = true;
			this.uiPlayTW_.Play(true);

            // Saves and freezes only when this menu has not already frozen time and time is
            // running. With timeScale 1.5, the backup becomes 1.5 and the scale 0, and Close sets
            // 1.5 back. If timeScale is already 0, nothing is saved and Close leaves it alone.
            if(!this.isTimeScale_ && Time.timeScale != 0)
            {
                this.isTimeScale_ = true;
                this.backupScale_ = Time.timeScale;
                Time.timeScale = 0;
            }

            this.uiStepLabel_.text = Work.battle.GetStepInfoString();
        }

        public void Close()
        {
            EventDelegate.Add(this.uiPlayTW_.onFinished, this.TweenOnFinished, true);
		    this.uiPlayTW_.tweenGroup     = UIWindowBase.UI_TWEEN_GROUP_CLOSE;
		    this.uiPlayTW_.resetOnPlay    = true;
		    this.uiPlayTW_.Play(true);

            if(this.isTimeScale_)
            {
                this.isTimeScale_ = false;
                Time.timeScale = this.backupScale_;
            }
        }

        protected virtual void TweenOnFinished()
        {
            // The state is read when the tween finishes, so setting STATE_GIVEUP after calling
            // Close still leads to CardBattle.GiveUp, as long as it is set before the close tween
            // ends.
            if(Work.battle.IsState(BattleWork.BATTLE_STATE.STATE_GIVEUP)){
                CardBattle.GiveUp();
            }
        }


        private void CreateBgmBtn()
        {
            Transform tf = null;
            // Each toggle is created with its partner's ForceToggle as the callback, so switching
            // one flips the other.
            tf = this.transform.SafeFindChildren("L_PH_btn_config_OFF_BGM");
            this.bgmOn_  = tf.GetComponent<UIMenuToggleBtn>();
            tf = this.transform.SafeFindChildren("L_PH_btn_config_ON_BGM");
            this.bgmOff_  = tf.GetComponent<UIMenuToggleBtn>();
            //BGM
            this.bgmOn_.CreateToggleBtn(
                MenuSubSceneManager.MSG_BTN_ON,
                MenuSubSceneManager.MSG_BTN_ON,
                true,
                this.bgmOff_.ForceToggle);
            // Removing before adding keeps a single PlayBGM handler, even if this runs again on
            // the same toggle.
            EventDelegate.Remove(this.bgmOn_.onToggle, this.PlayBGM);
            EventDelegate.Add(this.bgmOn_.onToggle, this.PlayBGM);
            this.bgmOff_.CreateToggleBtn(
                MenuSubSceneManager.MSG_BTN_OFF,
                MenuSubSceneManager.MSG_BTN_OFF,
                false,
                this.bgmOn_.ForceToggle);
            EventDelegate.Remove(this.bgmOff_.onToggle, this.StopBGM);
            EventDelegate.Add(this.bgmOff_.onToggle, this.StopBGM);

            // The initial states mirror Work.config: one toggle on and the other off.
            this.bgmOn_.ForceToggleSet(Work.config.isPlayBGM);
            this.bgmOff_.ForceToggleSet(!Work.config.isPlayBGM);


            // The same two fields are reused for the SE pair; after this point they refer to the
            // SE toggles.
            tf = this.transform.SafeFindChildren("L_PH_btn_config_OFF_SE");
            this.bgmOn_  = tf.GetComponent<UIMenuToggleBtn>();
            tf = this.transform.SafeFindChildren("L_PH_btn_config_ON_SE");
            this.bgmOff_  = tf.GetComponent<UIMenuToggleBtn>();

            //SE
            this.bgmOn_.CreateToggleBtn(
                MenuSubSceneManager.MSG_BTN_ON,
                MenuSubSceneManager.MSG_BTN_ON,
                true,
                this.bgmOff_.ForceToggle);
            EventDelegate.Remove(this.bgmOn_.onToggle, this.PlaySE);
            EventDelegate.Add(this.bgmOn_.onToggle, this.PlaySE);
            this.bgmOff_.CreateToggleBtn(
                MenuSubSceneManager.MSG_BTN_OFF,
                MenuSubSceneManager.MSG_BTN_OFF,
                false,
                this.bgmOn_.ForceToggle);
            EventDelegate.Remove(this.bgmOff_.onToggle, this.StopSE);
            EventDelegate.Add(this.bgmOff_.onToggle, this.StopSE);

            this.bgmOn_.ForceToggleSet(Work.config.isPlaySE);
            this.bgmOff_.ForceToggleSet(!Work.config.isPlaySE);
        }

        //------------------------------------------------
        void PlayBGM()
        {
            // The handlers only write the config flag; the pairing above switches the toggles
            // themselves.
            Work.config.isPlayBGM = true;
        }
        void StopBGM()
        {
            Work.config.isPlayBGM = false;
        }
        void PlaySE()
        {
            Work.config.isPlaySE = true;
        }
        void StopSE()
        {
            Work.config.isPlaySE = false;
        }


    }
}
