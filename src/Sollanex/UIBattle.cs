/*
 * Builds and runs the battle screen's card UI. Set arms the INIT step; Update then loads eight
 * prefabs, waits until all of them exist, builds either the whole field (CreateUI) or only the
 * enemy side (CreateEnemyUI), and switches to RUN. Player cards are wired to drag-and-drop and
 * button handlers. A short tap becomes a skill or attack order, a long press opens the card status
 * window, and a drop renumbers cards by idx and re-sorts the manager and work lists. Target marks
 * are single shared objects that are moved under whichever card they should mark.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// Sequencing uses step_, which is inherited because it is not declared here. The step decides
    /// whether Update builds the UI, and isRun reports it.
    /// </summary>
    public class UIBattle : UIBase
    {
        //==============================
        // 定義
        //==============================
        private enum STEP
        {
            /// <summary>
            /// NOP is the idle state before Set is called; Update has no case for it, so nothing
            /// happens until Set moves the step to INIT.
            /// </summary>
            NOP = 0,
            INIT,
            RUN,
        };


        /// <summary>
        /// All eight prefab paths are requested together in UpdateInit, and each must exist before
        /// GetResData(...).res is instantiated anywhere below.
        /// </summary>
        const string UI_BATTLE_ENEMY_CARD = "Prefab/ui/battle/PH_battle_enemy_card";
        const string UI_BATTLE_ENEMY_FIELD = "Prefab/ui/battle/PH_BattleEnemyField_F6_3_3";
        const string UI_BATTLE_PLAYER_CARD = "Prefab/ui/battle/PH_battle_player_card";
        const string UI_BATTLE_PLAYER_FIELD = "Prefab/ui/battle/PH_BattlePlayerField_F6_3_3";
        const string UI_BATTLE_CARD_TARGET = "Prefab/ui/battle/UIBattleTarget";
        const string UI_BATTLE_CLONE_CARD = "Prefab/ui/battle/L_BattlePlayerCardClone";
        const string UI_BATTLE_ATK_LOCUS = "Prefab/effect/battle/other/PH_battle_locus";
        const string UI_BATTLE_ATK_LOCUS_1 = "Prefab/effect/battle/other/PH_battle_locus_1";

        //==============================
        // 変数
        //==============================
        private List<UIBattleEnemyCard> listUICardE_ = new List<UIBattleEnemyCard>();
        /// <summary>
        /// Both card lists keep the order in which the loop index i created them. DropFunc does not
        /// reorder them, so list positions and card idx values can differ after a drag.
        /// </summary>
        private List<UIBattlePlayerCard> listUICardP_ = new List<UIBattlePlayerCard>();

        private GameObject goFieldE_;
        private GameObject goFieldP_;
        /// <summary>
        /// Each target mark is a single instance that SetPlayerTarget or SetEnemyTarget reparents
        /// onto the marked card.
        /// </summary>
        private GameObject goPlayerTarget_;
        private GameObject goEnemyTarget_;
        private GameObject goPanel41_;

        private UIBgBattle uiBg_;
        private UICommonBar uiCommonBar_;
        private UIPauseMenu uiPauseMenu_;
        private UIGameFader uiFader_;
        private GaugeTransfer gtAtkGauge_;
        private UIBattleCombo uiBattleCombo_;
        private GameObject goPanel46_;
        private GameObject goPanel55_;

        //詳細表示ID
        private int cardStatusWinInnerId_ = -1;


        //==============================
        // 定義
        //==============================

        protected override void Awake()
        {
        }
        protected override void OnDestroy()
        {
            // SetEnemyTarget may have moved the enemy target mark under a card, so it is destroyed
            // here by its own reference wherever it now sits.
            UnityEngine.Object.Destroy(goEnemyTarget_);
            base.OnDestroy();
        }

        //==============================
        // プロパティ
        //==============================
        //--------------------------------
        /// <summary>
        /// バトル中かどうか
        /// </summary>
        public bool isRun
        {
            // This is true only after UpdateInit has found every resource, built the UI and set
            // the step to RUN.
            get { return (step_.IsStep((int)STEP.RUN)); }
        }
        //--------------------------------
        /// <summary>
        /// 演出中かどうか
        /// </summary>
        public bool isFx
        {
            // The enemy cards are checked first, and any single playing card returns true. With
            // both lists empty the result is false.
            get {

                foreach (UIBattleEnemyCard cardE in listUICardE_)
                {
                    if (cardE.isFxPlaying)
                        return true;
                }

                foreach (UIBattlePlayerCard cardP in listUICardP_)
                {
                    if (cardP.isFxPlaying)
                        return true;
                }

                return false;
            }
        }
        //--------------------------------
        /// <summary>
        /// 詳細表示ID
        /// </summary>
        public int cardStatusWinInnerId
        {
            // The value is -1 while no status window is open. OpenCardStatusWindow sets it and
            // CloseCardStatusWindow resets it.
            get { return cardStatusWinInnerId_; }
        }
        //--------------------------------
        /// <summary>
        /// フェード情報
        /// </summary>
        public UIGameFader uiFader
        {
            get { return uiFader_; }
        }
        //--------------------------------
        /// <summary>
        /// 背景情報
        /// </summary>
        public UIBgBattle uiBg
        {
            get { return uiBg_; }
        }
        //--------------------------------
        /// <summary>
        /// コモングル情報
        /// </summary>
        public UICommonBar uiCommonBar
        {
            get { return uiCommonBar_; }
        }
        //--------------------------------
        /// <summary>
        /// メニュー情報
        /// </summary>
        public UIPauseMenu uiPauseMenu
        {
            get { return uiPauseMenu_; }
        }
        //--------------------------------
        /// <summary>
        /// 演出情報
        /// </summary>
        public UIBattleCombo uiBattleCombo
        {
            get { return uiBattleCombo_; }
        }
        //--------------------------------
        /// <summary>
        /// アタックゲージ情報
        /// </summary>
        public GaugeTransfer gtAtkGauge
        {
            get { return gtAtkGauge_; }
        }
        //--------------------------------
        /// <summary>
        /// Panel情報
        /// </summary>
        public GameObject goPanel41
        {
            get { return goPanel41_; }
        }
        public GameObject goPanel46
        {
            get { return goPanel46_; }
        }
        public GameObject goPanel55
        {
            get { return goPanel55_; }
        }

        //--------------------------------
        /// <summary>
        /// フィールド情報
        /// Player
        /// </summary>
        public GameObject goFieldP
        {
            get { return goFieldP_; }
        }
        //--------------------------------
        /// <summary>
        /// フィールド情報
        /// Enemy
        /// </summary>
        public GameObject goFieldE
        {
            get { return goFieldE_; }
        }
        //--------------------------------
        /// <summary>
        /// ターゲット情報
        /// Enemy
        /// </summary>
        public GameObject goEnemyTarget
        {
            get { return goEnemyTarget_; }
        }


        //==============================
        // public
        //==============================

        //-------------------------------
        /// <summary>
        /// カード情報の取得(EnemyをIndex指定で)取得
        /// </summary>
        public UIBattleEnemyCard GetUICardE(int _idx)
        {
            // This indexes by creation order, and the List indexer throws
            // ArgumentOutOfRangeException for an index outside 0..Count-1.
            return listUICardE_[_idx];
        }
        //-------------------------------
        /// <summary>
        /// カード情報の取得(EnemyをCardのIndex指定で)取得
        /// </summary>
        public UIBattleEnemyCard GetUICardByIdxE(int _idx)
        {
            // This is a linear search on the card's own idx rather than its list position. It
            // returns the first match, or null when no card has that idx.
            foreach (UIBattleEnemyCard uiCard in listUICardE_)
            {
                if (uiCard.idx == _idx)
                    return uiCard;
            }

            return null;
        }
        //-------------------------------
        /// <summary>
        /// カード情報の取得(PlayerをIndex指定で)取得
        /// </summary>
        public UIBattlePlayerCard GetUICardP(int _idx)
        {
            return listUICardP_[_idx];
        }
        //-------------------------------
        /// <summary>
        /// カード情報の取得(PlayerをCardのIndex指定で)取得
        /// </summary>
        public UIBattlePlayerCard GetUICardByIdxP(int _idx)
        {
            foreach (UIBattlePlayerCard uiCard in listUICardP_)
            {
                if (uiCard.idx == _idx)
                    return uiCard;
            }

            return null;
        }

        //-------------------------------
        /// <summary>
        /// セットアップ
        /// </summary>
        public void Set(BattleWork _bw)
        {
            // Nothing is built here. The work happens over the following frames as Update runs
            // UpdateInit.
            step_.step = (int)STEP.INIT;
        }


        //==============================
        // private
        //==============================
        //-------------------------------
        // 
        protected override void Update()
        {
            // NOP and any unlisted value fall through, so the component does nothing on those
            // frames.
            switch ((STEP)step_.step)
            {
                case STEP.INIT: UpdateInit(); break;
                case STEP.RUN: UpdateRun(); break;
            }
        }
        //-------------------------------
        // 
        private void UpdateInit()
        {
            if (step_.IsSubStep(0))
            {
                // Substep 0 issues the load requests once and then advances, so later frames only
                // poll for completion.
                SolviVik.ResourceManager.Load(UI_BATTLE_ENEMY_FIELD);
                SolviVik.ResourceManager.Load(UI_BATTLE_ENEMY_CARD);
                SolviVik.ResourceManager.Load(UI_BATTLE_PLAYER_CARD);
                SolviVik.ResourceManager.Load(UI_BATTLE_PLAYER_FIELD);
                SolviVik.ResourceManager.Load(UI_BATTLE_CARD_TARGET);
                SolviVik.ResourceManager.Load(UI_BATTLE_CLONE_CARD);
                SolviVik.ResourceManager.Load(UI_BATTLE_ATK_LOCUS);
                SolviVik.ResourceManager.Load(UI_BATTLE_ATK_LOCUS_1);
                step_.subStep++;
            }
            // The condition is polled every frame until all eight resources exist. Because substep
            // 0 increments first, the check can already pass in the same frame as the loads.
            if (step_.IsSubStep(1) && (
                SolviVik.ResourceManager.IsExist(UI_BATTLE_ENEMY_CARD) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_ENEMY_FIELD) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_PLAYER_CARD) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_PLAYER_FIELD) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_CARD_TARGET) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_CLONE_CARD) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_ATK_LOCUS) &&
                SolviVik.ResourceManager.IsExist(UI_BATTLE_ATK_LOCUS_1)
                ))
            {
                // An execStep of 0 gets the full build. Any other value rebuilds only the enemy
                // cards and target, leaving the fields, player cards and references from an
                // earlier CreateUI as they are.
                if (Work.quest.execData.execStep == 0)
                {

                    CreateUI();
                }
                else
                {
                    CreateEnemyUI();
                }
                step_.step = (int)STEP.RUN;
            }
        }
        //-------------------------------
        // 
        private void UpdateRun()
        {
        }





        //-------------------------------
        // 
        private void CreateUI()
        {
            GameObject goTmp1 = null;
            GameObject goTmp2 = null;
            GameObject goCloneL = null;

            // パネル演出用
            goPanel41_ = GameObject.Find("panel41_GameEffect");
            goPanel46_ = GameObject.Find("panel46_GameEffect");
            goPanel55_ = GameObject.Find("panel55_GameEffect");

            // フェード演出
            goTmp1 = GameObject.Find("SP_Fader");
            // GameObject.Find returns null when no object has the name, and the GetComponent call
            // here would then throw.
            uiFader_ = goTmp1.GetComponent<UIGameFader>();

            // 各グル情報取得
            goTmp1 = GameObject.Find("PH_Battle_01");
            uiBg_ = goTmp1.GetComponent<UIBgBattle>();
            goTmp1 = GameObject.Find("PH_battle_root");
            // These components are added rather than fetched, so every CreateUI call attaches a
            // new instance to the found objects.
            uiCommonBar_ = goTmp1.AddComponent<UICommonBar>();
            goTmp1 = GameObject.Find("PH_battle_menu_root");
            uiPauseMenu_ = goTmp1.AddComponent<UIPauseMenu>();

            // 敵フィールドの読み込み
            goFieldE_ = Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_ENEMY_FIELD).res) as GameObject;
            // L_EnemyField is emptied before the new field is added, so only one enemy field
            // instance sits under it.
            transform.SafeFindChildren("L_EnemyField").SafeRemoveChildren().SafeAddChild(goFieldE_);


            // 味方フィールドの読み込み
            goFieldP_ = Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_PLAYER_FIELD).res) as GameObject;
            // The clone locator is taken from the freshly instantiated player field. It is passed
            // to every drag item below and later gets its own root and container.
            goCloneL = goFieldP_.transform.FindChild("L_BattlePlayerCardClone").SafeGetGameObject();
            transform.SafeFindChildren("L_PlayerField").SafeRemoveChildren().SafeAddChild(goFieldP_);
            // DropEvent設定
            if (null == goFieldP_.GetComponent("UIDragDropPj"))
            {
                // This attaches the battle-card drop handler that the slot loop below fetches and
                // registers each card with.
                goFieldP_.SafeAddComponent<UIDragDropPj_BattleCard>();
            }


            // 敵カード情報読み込み
            CreateEnemyUI();


            // 味方カード情報読み込み
            listUICardP_.Clear();

            // ターゲットマーク読み込み
            goPlayerTarget_ = Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_CARD_TARGET).res) as GameObject;
            // The player target mark is parented under L_PlayerField and hidden until
            // SetPlayerTarget shows it on a card.
            goTmp2 = transform.SafeFindChildren("L_PlayerField").SafeGetGameObject();
            goTmp2.transform.SafeAddChild(goPlayerTarget_);
            goPlayerTarget_.SetActive(false);
            UIDragDropRootPj root = null;
            UIDragDropContainerPj sControl = null;

            // プレイヤーフィールドの親Drag情報
            UIDragDropPj_BattleCard DropPlayerField = (UIDragDropPj_BattleCard)goFieldP_.GetComponent("UIDragDropPj");
            // Slots are found by name, so with i = 2 the slot object is "L_battle_player_card2".
            // Every slot from 0 to numCard-1 must exist in the hierarchy.
            for (int i = 0; i < Work.battle.fieldPlayer.numCard; i++)
            {
                // 味方側のTransform作成
                goTmp2 = transform.SafeFindChildren("L_battle_player_card" + i).SafeGetGameObject();

                // Drag情報の初期化
                root = goTmp2.AddComponent<UIDragDropRootPj>();
                // Each slot becomes a drag root and container, and both are initialized with the
                // shared field handler further down.
                sControl = goTmp2.AddComponent<UIDragDropContainerPj>();

                // カード作成
                goTmp1 = Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_PLAYER_CARD).res) as GameObject;
                UIBtnBase uiBtn = goTmp1.AddComponent<UIBtnBase>();
                // The button's USE_SKILL event routes a release on the card to UnPressFunc, which
                // turns a short tap into a skill or attack order.
                uiBtn.AddEvent(new SolviVik.EventBase("USE_SKILL", UnPressFunc));
                uiBtn.isEnableBtn = true;

                // The slot's previous children are removed, so each slot holds exactly one card
                // instance.
                goTmp2.transform.SafeRemoveChildren().SafeAddChild(goTmp1);


                // 味方の情報取得
                UIBattlePlayerCard uiCard = goTmp1.GetComponent<UIBattlePlayerCard>();
                // A card without UIBattlePlayerCard is still placed in the slot but is neither
                // registered nor given drag handlers. listUICardP_ can then be shorter than
                // numCard.
                if (null != uiCard)
                {
                    uiCard.CreateCard(i, Work.battle.fieldPlayer.listCard[i]);

                    uiCard.enabled = true;
                    listUICardP_.Add(uiCard);

                    // An empty TYPE_NULL slot is made almost transparent instead of deactivated,
                    // and it still receives the drag item and handlers below.
                    if (Work.battle.fieldPlayer.listCard[i].type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL)
                    {
                        UIWidget uiWidget = goTmp1.GetComponent<UIWidget>();
                        uiWidget.alpha = 0.01f;
                    }
                    else
                    {
                        goTmp1.SetActive(true);
                    }

                    // ドラッグスロットにカード追加
                    UIDragDropItemPj_BattleCard item = goTmp1.AddComponent<UIDragDropItemPj_BattleCard>();

                    root.Init(DropPlayerField);
                    sControl.Init(DropPlayerField);
                    // The item shares the field handler and uses the clone locator found earlier
                    // along with the "L_card" name.
                    item.Init(DropPlayerField, true, goCloneL, "L_card");

                    // The drag widget is sized 150 by 200 and keeps the item's current depth.
                    item.SetUIWidget(item.depth, 150, 200);
                    // A plain release closes the status window and a held press opens it. A
                    // release over the opponent goes to UseSkill.
                    item.AddUnPressEvent(new EventBase("UIBattle.CloseCardStatusWindow", CloseCardStatusWindow));
                    item.AddPressingEvent(new EventBase("UIBattle.OpenCardStatusWindow", OpenCardStatusWindow));
                    item.AddUnPressInOpponentEvent(new EventBase("UIBattle.UseSkill", UseSkill));
                    DropPlayerField.AddDragDrop(root, sControl, item);
                    // The same 200 change distance is assigned again on every iteration, so the
                    // last assignment wins with an unchanged value.
                    DropPlayerField.changeDistance = 200f;

                    // Each item starts inert, with dragging off and the component disabled, even
                    // though all of its handlers are already registered.
                    item.isCanDrog = false;
                    item.enabled = false;
                }
            }

            // ドラッグ終了後のハンドラ登録
            DropPlayerField.AddChangeEvent(new EventBase("CHANGE_CARD", DropFunc));


            // プレイヤーフィールドの親Drag情報
            root = goCloneL.AddComponent<UIDragDropRootPj>();
            sControl = goCloneL.AddComponent<UIDragDropContainerPj>();
            UIPanel uiPanel = goCloneL.GetComponent<UIPanel>();
            // The clone panel is placed two depths above the fader, so a faderDepth of 10 gives 12
            // and a dragged clone draws over the fade.
            uiPanel.depth = uiFader_.faderDepth + 2;


            // Animators under both fields are stopped as soon as the fields are built.
            SolviVik.AnimUtil.StopAnimatorChildren(goFieldE_);
            SolviVik.AnimUtil.StopAnimatorChildren(goFieldP_);

        }

        /// <summary>
        /// Each call clears the enemy list and instantiates a new enemy target mark, replacing the
        /// reference held in goEnemyTarget_.
        /// </summary>
        private void CreateEnemyUI()
        {
            GameObject goTmp1 = null;

            // 敵カード情報読み込み
            listUICardE_.Clear();

            // ターゲットマーク読み込み
            goEnemyTarget_ = Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_CARD_TARGET).res) as GameObject;
            // The new enemy target mark is parented under L_EnemyField and hidden until
            // SetEnemyTarget shows it.
            transform.SafeFindChildren("L_EnemyField").SafeAddChild(goEnemyTarget_);
            goEnemyTarget_.SetActive(false);

            // 敵Transformの作成
            for (int i = 0; i < Work.battle.fieldEnemy.numCard; i++)
            {
                // カードの表示位置
                goTmp1 = Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_ENEMY_CARD).res) as GameObject;
                // Slots are named like the player slots, so i = 0 uses "L_battle_enemy_card0", and
                // each slot is emptied before its new card is added.
                transform.SafeFindChildren("L_battle_enemy_card" + i).SafeRemoveChildren().SafeAddChild(goTmp1);

                // 敵の情報取得
                UIBattleEnemyCard uiCard = goTmp1.GetComponent<UIBattleEnemyCard>();
                if (null != uiCard)
                {
                    uiCard.CreateCard(i, Work.battle.fieldEnemy.listCard[i]);

                    uiCard.enabled = true;
                    listUICardE_.Add(uiCard);
                    // A card whose cardWork is null stays in listUICardE_ but is deactivated,
                    // which keeps list positions matching field positions for cards that have the
                    // component.
                    goTmp1.SetActive(Work.battle.fieldEnemy.listCard[i].cardWork != null);
                }
            }
        }


        /// <summary>
        /// Only one status window is allowed. While the stored id still refers to an existing UI,
        /// further long presses are ignored.
        /// </summary>
        private void OpenCardStatusWindow(EventBase _e)
        {
            if (UIManager.IsExist(cardStatusWinInnerId_))
            {
                return;
            }

            // カードのObjが取得できなければ処理を抜ける
            GameObject goUI = _e.param[UIDragDropItemPj.EVENT_CB_KEY_SELF] as GameObject;

            // The UI object is mapped back to its battle card. Non-player cards and empty
            // TYPE_NULL slots open nothing.
            BattleCardPlayer card = CardBattle.cardMng.GetCard(goUI) as BattleCardPlayer;
            if (card == null || card.bwCard.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL)
            {
                return;
            }

            // 詳細表示
            cardStatusWinInnerId_ = UIBattleUseSkillWindow.Open(null, null, card.bwCard, CardBattle.cardMng.GetMyField(card.bwCard));
            // The status effect is registered only after the window opens and its id has been
            // stored.
            BatEff_ShowCardStatus eff = new BatEff_ShowCardStatus();
            eff.Regist();

            // 状態異常アイコンの表示
            CardBattle.uiBtl.uiFader.CreateCardTargetUI(card.bwCard, card.bwCard.idx);
        }

        private void CloseCardStatusWindow(EventBase _e)
        {
            // The card target UI is destroyed unconditionally, even when no window is open, and
            // only then is the window checked.
            CardBattle.uiBtl.uiFader.DestroyCardTargetUI();
            if (!UIManager.IsExist(cardStatusWinInnerId_))
            {
                return;
            }

            UIManager.DestroyUI(cardStatusWinInnerId_);
            // The id is reset so that the next long press passes the IsExist guard in
            // OpenCardStatusWindow.
            cardStatusWinInnerId_ = -1;
        }
        //-------------------------------
        // 使用
        private void UseSkill(EventBase _e)
        {
            // A skill can be used only in the play step, and not while the battle flag
            // blocking player skills is set.
            if (!CardBattle.step.IsStep((int)CardBattle.STEP.PLAY))
            {
                return;
            }
            if (Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_USE_PLAYER_SKILL))
            {
                return;
            }

            // The released-on object comes from the event target. A null target or a
            // non-GameObject target ends the handler.
            GameObject goUI = _e.target as GameObject;
            if (goUI == null)
            {
                return;
            }

            BattleCardPlayer card = CardBattle.cardMng.GetCard(goUI) as BattleCardPlayer;
        }

        

        //-------------------------------
        // Drag終、Dropしない
        private void UnPressFunc(EventBase _e)
        {
            UIBtnBase obj = _e.target as UIBtnBase;

            // 決着がついてる場合スキルは使用不可
            if (Work.battle.isEnd)
            {
                return;
            }

            UIDragDropItemPj_BattleCard drag = obj.gameObject.GetComponent<UIDragDropItemPj_BattleCard>();
            if (drag == null)
            {
                return;
            }

            // ボタンを押したかどうかの判定
            if (drag.pressTime > 0.25f)
            {
                // A press held longer than 0.25 seconds counts as a long press handled by the
                // status window. A 0.3 s press is therefore ignored here, while a 0.2 s tap
                // continues.
                return;
            }

            BattleCardBase card = CardBattle.cardMng.GetCard(obj.gameObject);

            if (card == null)
            {
                return;
            }
            // Dead cards and cards under the SKILL_SEALING abnormal state can neither use a skill
            // nor attack.
            if (card.bwCard.isDead || card.bwCard.abnormal[(int)AbnormalType.ID.SKILL_SEALING]) // 死体か沈黙状態かどうか
            {
                return;
            }

            // A skill takes priority, and an attack is tried only when the AI reports that no
            // skill can be used.
            if (card.ai.CanUseSkill())
            {
                // スキルオーダー発動
                card.ai.AriaSkill();
            }
            else if (card.ai.CanAttack()) // 攻撃できるかどうか
            {
                // The attack cost is negated into a delta, so a cost of 30 becomes -30. The same
                // value goes to the affordability check and to the deduction.
                float spPoint = -card.ai.GetCalcSpWithAtk();
                if (card.IsCalcSkillPoint(spPoint))
                {
                    card.ai.Attack(); // 攻撃オーダー発動
                    card.CalcSkillPoint(spPoint);
                    // The full-SP display is turned off only after points were actually spent on
                    // an attack.
                    card.uiCard.DisableFullSp();
                }
            }
        }

        //-------------------------------
        // Drag終、Drop
        private void DropFunc(EventBase _e)
        {
            // カードのObjが取得できなければ処理を抜ける
            object objStart = _e.param[UIDragDropPj.EVENT_CB_KEY_GAMEOBJ_START];
            // Both the start and end objects are cast to GameObject. An end object with no battle
            // card yields null and is skipped below.
            BattleCardBase cardStart = CardBattle.cardMng.GetCard((GameObject)objStart);
            object objEnd = _e.param[UIDragDropPj.EVENT_CB_KEY_GAMEOBJ_END];
            BattleCardBase cardEnd = CardBattle.cardMng.GetCard((GameObject)objEnd);


            // The end and start slot indices come from the drag event and are unboxed to int.
            int iEndNo = (int)_e.param[UIDragDropPj.EVENT_CB_KEY_IDX_END];
            int iStartNo = (int)_e.param[UIDragDropPj.EVENT_CB_KEY_IDX_START];
            // Each card that is present takes the slot index the event reports for it and writes
            // it to both the battle card and its work card, so the sorts below see matching keys.
            if (cardStart != null)
            {
                cardStart.idx = iStartNo;
                cardStart.bwCard.idx = iStartNo;
            }
            if (cardEnd != null)
            {
                cardEnd.idx = iEndNo;
                cardEnd.bwCard.idx = iEndNo;
            }
            // マネージャの並び替え
            CardBattle.playerMng.listCard.Sort(SortCardObjByIdx);

            // ワーク側も並び替え
            Work.battle.fieldPlayer.listCard.Sort(SortCardByIdx);


            // The swap sound plays after both lists have been re-sorted.
            GameSound.PlaySE(SoundID.ID.SE_CHANGE_CARD_INDEX);
        }

        protected int SortCardByIdx(BattleWorkCardBase _a, BattleWorkCardBase _b)
        {
            // The comparison sorts ascending by idx, so with idx values 1 and 3 it returns -2 and
            // 1 comes first. List.Sort is unstable, so cards with equal idx keep no guaranteed
            // order.
            return (_a.idx - _b.idx);
        }
        protected int SortCardObjByIdx(BattleCardBase _a, BattleCardBase _b)
        {
            return (_a.idx - _b.idx);
        }


        //-----------------------------
        // ターゲットマーク
        public void SetEnemyTarget(bool _isDisp, UIBattleCard_Base _uiCard)
        {
            // While this battle flag is set the call does nothing at all, so an already visible
            // enemy mark stays where it is.
            if (Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_NO_TARGET_ENEMY))
            {
                return;
            }
            
            // The mark is hidden first, so passing false only hides it. Passing true reparents it
            // under the card's locCardFx at zero local position with depth 5 and alpha 1.
            goEnemyTarget_.SetActive(false);
            if (_isDisp)
            {
                goEnemyTarget_.transform.parent = _uiCard.locCardFx.transform;
                goEnemyTarget_.transform.localPosition = Vector3.zero;

                UIWidget uiWidget = goEnemyTarget_.transform.GetComponent<UIWidget>();
                uiWidget.depth = 5;
                uiWidget.alpha = 1.0f;

                goEnemyTarget_.SetActive(true);
            }
        }
        public void SetPlayerTarget(bool _isDisp, UIBattleCard_Base _uiCard)
        {
            // This mirrors SetEnemyTarget for the player mark, except that no flag can suppress
            // it.
            goPlayerTarget_.SetActive(false);
            if (_isDisp)
            {
                goPlayerTarget_.transform.parent = _uiCard.locCardFx.transform;
                goPlayerTarget_.transform.localPosition = Vector3.zero;

                UIWidget uiWidget = goPlayerTarget_.transform.GetComponent<UIWidget>();
                uiWidget.depth = 5;
                uiWidget.alpha = 1.0f;

                goPlayerTarget_.SetActive(true);
            }
        }

        
        //---------------------
        // 発射時のエフェクト
        public GameObject CreateAtkLocusGo()
        {
            // Every call instantiates a new effect object with no parent, and the caller is
            // responsible for placing and destroying it.
            return Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_ATK_LOCUS).res) as GameObject;
        }
        public GameObject CreateAtkLocusGo_1()
        {
            return Object.Instantiate(ResourceManager.GetResData(UI_BATTLE_ATK_LOCUS_1).res) as GameObject;
        }
    }
}
