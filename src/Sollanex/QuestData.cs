/*
 * Holds the state of one quest run: the chosen deck and deck number, the step being executed, the
 * phantom death count, the friend, the start and end data, and the rewards, kept as one
 * clear-reward list plus one list per step index. Area, stage and quest selection are not stored
 * here but read live from Work.quest. The Set and Add methods fill the reward pools, and the
 * GetReward methods sum or filter them by category over STEP, CLEAR or TOTAL. Evaluate maps an
 * evaluation type to a matcher that reads battle results from Work.battle and returns the first
 * note whose range fits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sollanex;

namespace Sollanex {
    public class QuestData {
        /// <summary>
        /// Chooses the pool the GetReward methods read: STEP covers every step list, CLEAR covers
        /// the clear list, and TOTAL adds both together.
        /// </summary>
        public enum REWARD_TYPE {
            STEP, CLEAR, TOTAL,
        }

        private SolviVik.QuestLogConverter logConverter_;
        /// <summary>
        /// Raised only by DeadCountInc and set back to 0 by Init.
        /// </summary>
        private int phantomDeadCount_;
        private int selectDeckNo_;

        /// <summary>
        /// Index of the current step. AddStepReward without an index files rewards under it,
        /// GetNowStepParam uses it to index stepList, and IsClear compares it with stepCount.
        /// </summary>
        private int execStep_;
        private List<ItemData> clearReward_;
        /// <summary>
        /// Step rewards keyed by step index. A key exists only once a reward has been set or added
        /// for that step.
        /// </summary>
        private Dictionary<int, List<ItemData>> stepReward_;

        /// <summary>
        /// Snapshot written by SetMyRank. Init does not reset it, so it survives a
        /// re-initialisation.
        /// </summary>
        private int orgPlayerRank_;

        public SolviVik.QuestLogConverter
            logConverter {
            get {return this.logConverter_;}
        }

        public int
            phantomDeadCount {
            get {return this.phantomDeadCount_;}
        }

        public int
            selectDeckNo {
            get {return this.selectDeckNo_;}
        }

        /// <summary>
        /// Area, stage and quest IDs are read from Work.quest on each access, so Init leaves them
        /// unchanged.
        /// </summary>
        public AreaID.ID
            selectAreaID {
            get {return Work.quest.selectedAreaID;}
        }

        public StageID.ID
            selectStageID {
            get {return Work.quest.selectedStageID;}
        }

        public QuestID.ID
            selectQuestID {
            get {return Work.quest.selectedQuestID;}
        }

        public int execStep {
            get {return this.execStep_;}
            set {this.execStep_ = value;}
        }

        public SolviVik.ReceivedQuestStartData
            questStartData {
            get; set;
        }

        public SolviVik.ReceivedQuestEndData
            questEndData {
            get; set;
        }

        public FriendWork friend { get; set; }

        /// <summary>
        /// Assumes friend holds a FriendWork whose deck has a card at idxLeader. The freshly
        /// created FriendWork from Init is used as is.
        /// </summary>
        public CardWork friendLeader {
            get {
                return friend.deck.listCard[friend.deck.idxLeader];
            }
        }

        public DeckWork deckData {
            get; private set;
        }


        public int orgPlayerRank { get {return this.orgPlayerRank_;} }

        /// <summary>
        /// Bonus type mapped to the IsMine result, filled by SetOrgBonusFlg from the selected
        /// stage's bonus list.
        /// </summary>
        public Dictionary<QuestBonusType.ID, bool> orgBonusFlg {get;private set;}
        public QuestData() {
            this.Init();
        }

        /// <summary>
        /// Replaces every container with a new empty instance instead of clearing it, so objects
        /// handed in earlier, such as a deck passed to SetDeckData, are dropped rather than
        /// emptied. orgPlayerRank_ is left as it was.
        /// </summary>
        public void Init() {
            this.execStep_        = 0;
            this.selectDeckNo_    = 0;
            this.phantomDeadCount_ = 0;
            this.logConverter_    = new SolviVik.QuestLogConverter();
            this.questStartData   = new SolviVik.ReceivedQuestStartData();
            this.questEndData     = new SolviVik.ReceivedQuestEndData();
            this.deckData         = new DeckWork();
            this.clearReward_     = new List<ItemData>();
            this.stepReward_      = new Dictionary<int, List<ItemData>>();
            this.friend           = new FriendWork();
            this.orgBonusFlg      = new Dictionary<QuestBonusType.ID, bool>();
        }

        /// <summary>
        /// Resets only the two reward pools. Step, deck, friend, quest data and counters are kept.
        /// </summary>
        public void InitRewards() {
            this.clearReward_ = new List<ItemData>();
            this.stepReward_  = new Dictionary<int, List<ItemData>>();
        }

        /// <summary>
        /// Rebuilds the map from Work.quest.selectedStage.bonusList. Two bonuses with the same
        /// bonusType would make Dictionary.Add throw.
        /// </summary>
        public void SetOrgBonusFlg() {
            this.orgBonusFlg.Clear();
            List<QuestBonusWork> orgQuestBonusWork_ = Work.quest.selectedStage.bonusList;
            foreach(QuestBonusWork qb in orgQuestBonusWork_){
                this.orgBonusFlg.Add(qb.bonusType,qb.IsMine());
            }
        }
        //===============================================================================
        // 報酬いろいろ
        //===============================================================================
        private int GetRewardValue(List<ItemData> _rewardList, ItemCategoryType.ID _cate) {
            int val = 0;
            foreach(ItemData reward in _rewardList) {
                if(reward.cate == _cate) {
                    val += reward.num;
                }
            }
            return val;
        }
        /// <summary>
        /// Applies the list overload to every step's list, so the result covers all steps at once.
        /// </summary>
        private int GetRewardValue(Dictionary<int, List<ItemData>> _rewardDic, ItemCategoryType.ID _cate) {
            int val = 0;
            foreach(List<ItemData> rewardList in _rewardDic.Values) {
                val += GetRewardValue(rewardList, _cate);
            }
            return val;
        }

        // クリア報酬セット
        public void SetClearReward(List<ItemData> _rewardList) {
            ItemData[] tmp = new ItemData[_rewardList.Count];
            _rewardList.CopyTo(tmp);
            this.clearReward_ = new List<ItemData>(tmp);
        }

        /// <summary>
        /// Replaces the whole clear list with clones of the given items, so any earlier clear
        /// rewards are discarded rather than appended to.
        /// </summary>
        public void AddClearReward(params ItemData[] _rewardList) {
            this.clearReward_.Clear();
            this.clearReward_ = new List<ItemData>();
            foreach(ItemData reward in _rewardList) {
                this.clearReward_.Add(reward.Clone());
            }
        }

        private int GetClearRewardRankExp() {
            return GetRewardValue(this.clearReward_, ItemCategoryType.ID.CATE_RANK_EXP);
        }

        private int GetClearRewardCardExp() {
            return GetRewardValue(this.clearReward_, ItemCategoryType.ID.CATE_CARD_EXP);
        }

        private int GetClearRewardCore() {
            return GetRewardValue(this.clearReward_, ItemCategoryType.ID.CATE_CORE);
        }

        private int GetClearRewardSilverCore() {
            return GetRewardValue(this.clearReward_, ItemCategoryType.ID.CATE_SILVER_CORE);
        }

        private int GetClearRewardRedCore() {
            return GetRewardValue(this.clearReward_, ItemCategoryType.ID.CATE_RED_CORE);
        }

        /// <summary>
        /// Returns every clear reward that is neither a card nor one of the five categories summed
        /// numerically, so nothing is reported twice. The entries are the stored instances, not
        /// copies.
        /// </summary>
        private List<ItemData> GetClearRewardItem() {
            List<ItemData> items = new List<ItemData>();
            foreach(ItemData reward in this.clearReward_) {
                if(reward.cate == ItemCategoryType.ID.CATE_CARD) {
                    continue;
                } else if(reward.cate == ItemCategoryType.ID.CATE_CORE) {
                    continue;
                } else if(reward.cate == ItemCategoryType.ID.CATE_RANK_EXP) {
                    continue;
                } else if(reward.cate == ItemCategoryType.ID.CATE_CARD_EXP) {
                    continue;
                } else if(reward.cate == ItemCategoryType.ID.CATE_SILVER_CORE) {
                    continue;
                } else if(reward.cate == ItemCategoryType.ID.CATE_RED_CORE) {
                    continue;
                }
                items.Add(reward);
            }
            return items;
        }

        /// <summary>
        /// Only CATE_CARD entries, in stored order.
        /// </summary>
        private List<ItemData> GetClearRewardCard() {
            List<ItemData> items = new List<ItemData>();
            foreach(ItemData reward in this.clearReward_) {
                if(reward.cate != ItemCategoryType.ID.CATE_CARD) {
                    continue;
                }
                items.Add(reward);
            }
            return items;
        }

        // クリア報酬の数
        public int clearRewardCount {
            get {
                return this.clearReward_.Count;
            }
        }




        // ステップ報酬
        public void SetStepReward(int _stepIdx, List<ItemData> _rewardList) {
            ItemData[] tmp = new ItemData[_rewardList.Count];
            _rewardList.CopyTo(tmp);
            if(this.stepReward_.ContainsKey(_stepIdx)) {
                this.stepReward_[_stepIdx] = new List<ItemData>(tmp);
            } else {
                this.stepReward_.Add(_stepIdx, new List<ItemData>(tmp));
            }
        }

        /// <summary>
        /// Files the rewards under the step currently being executed.
        /// </summary>
        public void AddStepReward(params ItemData[] _rewardList) {
            this.AddStepReward(this.execStep, _rewardList);
        }

        /// <summary>
        /// Appends clones and creates the step's list on the first reward. If no items are passed,
        /// no key is created.
        /// </summary>
        public void AddStepReward(int _stepIdx, params ItemData[] _rewardList) {
            foreach(ItemData reward in _rewardList) {
                if(!this.stepReward_.ContainsKey(_stepIdx)) {
                    this.stepReward_.Add(_stepIdx, new List<ItemData>());
                }
                this.stepReward_[_stepIdx].Add(reward.Clone());
            }
        }

        /// <summary>
        /// The step getters below sum across every step key, not only execStep.
        /// </summary>
        private int GetStepRewardRankExp() {
            return GetRewardValue(this.stepReward_, ItemCategoryType.ID.CATE_RANK_EXP);
        }

        private int GetStepRewardCardExp() {
            return GetRewardValue(this.stepReward_, ItemCategoryType.ID.CATE_CARD_EXP);
        }

        private int GetStepRewardCore() {
            return GetRewardValue(this.stepReward_, ItemCategoryType.ID.CATE_CORE);
        }

        private int GetStepRewardSilverCore() {
            return GetRewardValue(this.stepReward_, ItemCategoryType.ID.CATE_SILVER_CORE);
        }

        private int GetStepRewardRedCore() {
            return GetRewardValue(this.stepReward_, ItemCategoryType.ID.CATE_RED_CORE);
        }

        /// <summary>
        /// Same category filter as GetClearRewardItem, but across all steps. The order follows
        /// Dictionary enumeration and is not guaranteed to be step order.
        /// </summary>
        private List<ItemData> GetStepRewardItem() {
            List<ItemData> items = new List<ItemData>();
            foreach(List<ItemData> rList in this.stepReward_.Values) {
                foreach(ItemData reward in rList) {
                    if(reward.cate == ItemCategoryType.ID.CATE_CARD) {
                        continue;
                    } else if(reward.cate == ItemCategoryType.ID.CATE_CORE) {
                        continue;
                    } else if(reward.cate == ItemCategoryType.ID.CATE_RANK_EXP) {
                        continue;
                    } else if(reward.cate == ItemCategoryType.ID.CATE_CARD_EXP) {
                        continue;
                    } else if(reward.cate == ItemCategoryType.ID.CATE_SILVER_CORE) {
                        continue;
                    } else if(reward.cate == ItemCategoryType.ID.CATE_RED_CORE) {
                        continue;
                    }
                    items.Add(reward);
                }
            }
            return items;
        }

        private List<ItemData> GetStepRewardCard() {
            List<ItemData> items = new List<ItemData>();
            foreach(List<ItemData> rList in this.stepReward_.Values) {
                foreach(ItemData reward in rList) {
                    if(reward.cate != ItemCategoryType.ID.CATE_CARD) {
                        continue;
                    }
                    items.Add(reward);
                }
            }
            return items;
        }

        // ステップ報酬の数
        public int stepRewardCount {
            get {
                int val = 0;
                foreach(List<ItemData> rList in this.stepReward_.Values) {
                    val += rList.Count;
                }
                return val;
            }
        }



        // いろいろ報酬
        public int GetRewardRankExp(REWARD_TYPE _type) {
            int val = 0;
            if(_type == REWARD_TYPE.STEP) {
                val += GetStepRewardRankExp();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                val += GetClearRewardRankExp();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                val += GetStepRewardRankExp();
                val += GetClearRewardRankExp();
            }
            return val;
        }

        public int GetRewardCardExp(REWARD_TYPE _type) {
            int val = 0;
            if(_type == REWARD_TYPE.STEP) {
                val += GetStepRewardCardExp();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                val += GetClearRewardCardExp();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                val += GetStepRewardCardExp();
                val += GetClearRewardCardExp();
            }
            return val;
        }

        public int GetRewardCore(REWARD_TYPE _type) {
            int val = 0;
            if(_type == REWARD_TYPE.STEP) {
                val += GetStepRewardCore();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                val += GetClearRewardCore();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                val += GetStepRewardCore();
                val += GetClearRewardCore();
            }
            return val;
        }

        public int GetRewardSilverCore(REWARD_TYPE _type) {
            int val = 0;
            if(_type == REWARD_TYPE.STEP) {
                val += GetStepRewardSilverCore();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                val += GetClearRewardSilverCore();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                val += GetStepRewardSilverCore();
                val += GetClearRewardSilverCore();
            }
            return val;
        }

        public int GetRewardRedCore(REWARD_TYPE _type) {
            int val = 0;
            if(_type == REWARD_TYPE.STEP) {
                val += GetStepRewardRedCore();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                val += GetClearRewardRedCore();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                val += GetStepRewardRedCore();
                val += GetClearRewardRedCore();
            }
            return val;
        }

        /// <summary>
        /// Each call builds a new list. TOTAL puts the clear items first and then appends the step
        /// items.
        /// </summary>
        public List<ItemData> GetRewardItem(REWARD_TYPE _type) {
            List<ItemData> item = new List<ItemData>();
            if(_type == REWARD_TYPE.STEP) {
                item = GetStepRewardItem();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                item = GetClearRewardItem();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                item = GetClearRewardItem();
                foreach(ItemData i in GetStepRewardItem()) {
                    item.Add(i);
                }
            }
            return item;
        }

        /// <summary>
        /// Same assembly as GetRewardItem, limited to cards.
        /// </summary>
        public List<ItemData> GetRewardCard(REWARD_TYPE _type) {
            List<ItemData> card = new List<ItemData>();
            if(_type == REWARD_TYPE.STEP) {
                card = GetStepRewardCard();
            }
            if(_type == REWARD_TYPE.CLEAR) {
                card = GetClearRewardCard();
            }
            if(_type == REWARD_TYPE.TOTAL) {
                card = GetClearRewardCard();
                foreach(ItemData c in GetStepRewardCard()) {
                    card.Add(c);
                }
            }
            return card;
        }

        public void SetDeckData(DeckWork _deckData) {
            this.deckData = _deckData;
        }

        public void SetDeckNo(int _deckNo) {
            this.selectDeckNo_ = _deckNo;
        }

        /// <summary>
        /// True only when execStep equals the quest's stepCount. With 3 steps, execStep 3 gives
        /// true, while 2 or 4 give false.
        /// </summary>
        public bool IsClear() {
            int totalStep = Work.quest.GetQuestWork(this.selectQuestID).stepCount;
            if(this.execStep > totalStep) {
                return false;
            } else if(this.execStep == totalStep) {
                return true;
            }
            return false;
        }

        public void DeadCountInc(int _cnt=1) {
            this.phantomDeadCount_ += _cnt;
        }

        //-----------------------------------------------------------------------
        // 事前取得データ
        //-----------------------------------------------------------------------
        public void SetMyRank() {
            this.orgPlayerRank_ = Work.player.rank;
        }

        //現在いるステップのパラメータを取得
        public QuestStepParamData GetNowStepParam(){
            if(this.selectQuestID==QuestID.ID.QUEST_ID_NULL) {return null;}
            if(Work.quest.GetQuestWork(this.selectQuestID).stepList.Count <= execStep_) {return null;}
            return Work.quest.GetQuestWork(this.selectQuestID).stepList[execStep_];
        }
        
        //===============================================================================
        // 評価実行
        //===============================================================================
        // 評価実行
        public int Evaluate(List<EvaluateParamData> _eParamList) {
            int getPoint = 0;
            foreach(EvaluateParamData eParam in _eParamList){
                getPoint += Work.quest.execData.Evaluate(eParam).evalPoint;
            }
            return getPoint;
        }
        // 評価実行
        public EvaluateNoteParamData Evaluate(EvaluateParamData _param) {
            switch(_param.evalType) {
            case "TYPE_CLEARTIME":
                return Evaluate_ClearTime(_param.paramList);
                
            case "TYPE_FATALKILL":
                return Evaluate_FatalKill(_param.paramList);

            case "TYPE_KNOCKOUT":
                return Evaluate_Knockout(_param.paramList);

            case "TYPE_DAMAGE_TAKEN":
                return Evaluate_DamageTaken(_param.paramList);
            }

            return null;
        }
        //-----------------------------------------------------------------------
        private EvaluateNoteParamData Evaluate_ClearTime(List<EvaluateNoteParamData> _notes){
            int step = Work.quest.selectedQuest.stepCount;
            float time = Work.battle.time;

            foreach(EvaluateNoteParamData i in _notes) {
                bool max_is_none = (i.maxValue == -1);
                bool isBelowMax = (time < i.maxValue * step + i.paramList[i.ADDITIONAL_TIME]);//最大値
                bool isAtLeastMin = (i.minValue * step + i.paramList[i.ADDITIONAL_TIME] <= time); //最小値
                // && binds tighter than ||, so a note with maxValue -1 matches whatever minValue
                // says. The other matchers use the same test.
                if(max_is_none || isBelowMax && isAtLeastMin)
                {
                    return i;
                }
            }

            return null;

            
        }

        //-----------------------------------------------------------------------
        private EvaluateNoteParamData Evaluate_FatalKill(List<EvaluateNoteParamData> _notes) {
            // Percent of set kills that were nice kills, rounded down. For example, 7 of 9 gives
            // 77.
            float setkilled = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.SET_KILL);
            float nicekilled = Work.battle.niceKilled;
            int percent = 0;

            // When nicekilled is 0 the percent stays 0 and no division happens.
            if(nicekilled > 0) {
                percent = Mathf.FloorToInt(nicekilled / setkilled * 100f); // ※小数点切り捨て
            }

            foreach(EvaluateNoteParamData i in _notes) {
                bool max_is_none = (i.maxValue == -1);
                bool isBelowMax = (percent < i.maxValue);//最大値
                bool isAtLeastMin = (i.minValue <= percent); //最小値
                if(max_is_none || isBelowMax && isAtLeastMin) {
                    return i;
                }
            }

            return null;
        }

        // 累計討伐数確認
        private EvaluateNoteParamData Evaluate_Knockout(List<EvaluateNoteParamData> _notes) {
            int kill = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.GET_KILL);

            foreach(EvaluateNoteParamData i in _notes) {
                bool max_is_none = (i.maxValue == -1);
                bool isBelowMax = (kill < i.maxValue);//最大値
                bool isAtLeastMin = (i.minValue <= kill); //最小値
                if(max_is_none || isBelowMax && isAtLeastMin) {
                    return i;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Damage taken as a percent of the field player's normal total HP, rounded down. For
        /// example, 450 taken against 1200 gives 37, which matches a note with min 30 and max 40.
        /// </summary>
        private EvaluateNoteParamData Evaluate_DamageTaken(List<EvaluateNoteParamData> _notes) {
            float normalSumHp   = Work.battle.fieldPlayer.GetNormalSumHp();
            float taken = Work.battle.fieldPlayer.GetTotalResult(BattleWorkCardBase.RESULT_TYPE.GET_DMG);
            int percent = Mathf.FloorToInt(taken/normalSumHp*100f); //※小数点切り捨て

            foreach(EvaluateNoteParamData i in _notes) {
                bool max_is_none = (i.maxValue == -1);
                bool isBelowMax = (percent < i.maxValue);//最大値
                bool isAtLeastMin = (i.minValue <= percent); //最小値
                if(max_is_none || isBelowMax && isAtLeastMin) {
                    return i;
                }
            }

            return null;
        }

    }
}
