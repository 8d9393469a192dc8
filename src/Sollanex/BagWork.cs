/*
 * Holds the player's cards and items keyed by a positive inner ID, along with a list of deck sets
 * whose slots refer to bag cards by that ID. Add gives an entry an inner ID from a wrapping
 * counter when it has none, and it keeps separate card and item totals. Remove refuses entries
 * that sit in any deck, are locked, or are equipped items. Capacity comes from GameDataManager
 * through a bag level that IncBagHaveLv raises up to its maximum. GetDeck first points each deck
 * slot back at the bag's current card object. The To/From methods copy bag and deck contents to
 * and from SolviVik converter types.
 */
#define NOUSE_ENUMFLAGS
#define WARNING_ENUMFLAGS
#define NOTES_ENUMFLAGS
using System;
using System.Collections.Generic;
using System.Text; // StringBuilder

using UnityEngine;

///*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*/
namespace Sollanex {

    /**
	 * @brief バッグワーク
	 */

    [System.Serializable]
    public class BagWork {

        ///////////////////////////////////////////////////////////////
        // Member /////////////////////////////////////////////////////
        private Dictionary<int, CardWork_Base> dicBag_;

        /// <summary>
        /// Counts entries whose category is CATE_CARD, while itemCount_ counts every other
        /// category. Add increments these totals and Remove decrements them; the FromRecv overwrite
        /// path leaves them untouched.
        /// </summary>
        [SerializeField]
        private int cardCount_;
        [SerializeField]
        private int itemCount_;

        /// <summary>
        /// Capacity level. bagCountLimit maps this level to an entry count through
        /// GameDataManager.GetCardHaveLvHaveMax, and bagCountMax does the same for bagHaveLvMax_.
        /// </summary>
        [SerializeField]
        private int bagHaveLv_;
        [SerializeField]
        private int bagHaveLvMax_;

        // デッキ(カード編成)
        // 最低でも「1」設定されている
        [SerializeField]
        private List<DeckWork> listDeck_;
        /// <summary>
        /// The selectDeckSet setter ignores values outside the current number of deck sets, so this
        /// index stays valid.
        /// </summary>
        [SerializeField]
        private int selectDeckSet_;	// 「0」～「(deckSetMax-1)」
        [SerializeField]
        private int deckSetCountMax_;	// 「5」が最大

        /// <summary>
        /// Next candidate handed out by GetInnerID. It starts at 1, so an entry whose innerID is 0
        /// or below counts as not yet registered.
        /// </summary>
        [SerializeField]
        private int innerID_;


        ///////////////////////////////////////////////////////////////
        // Method /////////////////////////////////////////////////////

        public BagWork() {

            // Both collections are created before Init, because Init clears them rather than
            // allocating them.
            dicBag_ = new Dictionary<int, CardWork_Base>();
            listDeck_ = new List<DeckWork>();

            Init();
        }

        /*
              *	テスト用テーブル
              */
        private static string[] DBG_CARD_TBL = new string[] {
"CARD_ID_10000001_1000", "CARD_ID_10000002_1000", "CARD_ID_10000003_1000", "CARD_ID_10000011_1000", "CARD_ID_10000012_1000"
        };
        private static string[] DBG_ITEM_TBL = new string[] {
            };

            public void Init() {

            dicBag_.Clear();

            cardCount_ = 0;
            itemCount_ = 0;

            // Every call to Init resets the level to the initial value from game data and reloads
            // the cap.
            bagHaveLv_ = GameDataManager.GetCardHaveLvInit();
            bagHaveLvMax_ = GameDataManager.GetCardHaveLvMax();

            listDeck_.Clear();
            selectDeckSet_ = 0;
            deckSetCountMax_ = 5;

            // This runs right after the clear, while the count is 0 and the maximum is 5, so it
            // always succeeds and selectDeckSet 0 points at a real set.
            AddNewDeckSet();

            // 装備のリレーションのために一意であること
            innerID_ = 1;
        }
        public void Destroy() {
        }

        public int bagCount {
            get { return dicBag_.Count; }
        }

        public int bagCountLimit {
            get { return GameDataManager.GetCardHaveLvHaveMax(bagHaveLv); }
        }
        public int bagCountMax {
            get { return GameDataManager.GetCardHaveLvHaveMax(bagHaveLvMax); }
        }

        /// <summary>
        /// Uses a strict less-than, so this is true only while there is room for at least one more
        /// entry.
        /// </summary>
        public bool isLessThanBagCountLimitx {
            get { return bagCount < bagCountLimit; }
        }

        /// <summary>
        /// Allows equality. Add returns this value after it inserts an entry.
        /// </summary>
        public bool isBagCountMaxOrLess {
            get { return bagCount <= bagCountLimit; }
        }

        /// <summary>
        /// This can be true because Add inserts an entry even when the bag is already at its limit.
        /// </summary>
        public bool isGreaterThanCardCountLimit {
            get { return bagCount > bagCountLimit; }
        }


        public int bagHaveLv {
            get { return bagHaveLv_; }
        }
        public int bagHaveLvMax {
            get { return bagHaveLvMax_; }
        }

        public bool isBagHaveLvMax {
            get { return bagHaveLv >= bagHaveLvMax; }
        }

        /// <summary>
        /// Returns false without changing anything once the level has reached bagHaveLvMax.
        /// </summary>
        public bool IncBagHaveLv() {
            if (isBagHaveLvMax) { return false; }
            ++bagHaveLv_;
            return true;
        }

        public int cardCount {
            get { return cardCount_; }
        }
        public int itemCount {
            get { return itemCount_; }
        }

        public bool IsAdd(CardWork_Base _cwb) {
            if (null == _cwb || _cwb.IsNull()) { return false; }
            if (!_cwb.IsAddBag()) { return false; }
            // An innerID of 0 or below skips the duplicate check, because Add will assign a fresh
            // ID.
            if (0 < _cwb.innerID && dicBag_.ContainsKey(_cwb.innerID)) { return false; /* 二重キーは追加不可 */ }
            return IsAdd(1);
        }
        /// <summary>
        /// Example: with 48 entries and a limit of 50, _add = 2 gives 50 &lt;= 50, which is true;
        /// _add = 3 gives 51, which is false. Zero or negative amounts are refused.
        /// </summary>
        public bool IsAdd(int _add) {
            if (0 >= _add) { return false; }
            int bagCount = this.bagCount + _add;
            return (bagCount <= bagCountLimit);
        }
        /**
		 *	バッグに追加
		 *	@return true : 追加可能
		 *	@return false : 追加したらしすぎ
		 */
        public bool Add(CardWork_Base _cwb) {
            int dmy = 0;
            return Add(_cwb, out dmy);
        }
        /// <summary>
        /// The return value reports whether the bag is still within its limit, not whether the
        /// insert happened. _outInnerID stays -1 when the card is null or its key is already
        /// present.
        /// </summary>
        public bool Add(CardWork_Base _cwb, out int _outInnerID) {
            _outInnerID = -1;
            if (null == _cwb) { return false; }
            if (0 >= _cwb.innerID) {
                // Only unregistered entries get a new ID and an obtain time; entries that already
                // have a positive innerID keep both.
                _cwb.SetInnerID(GetInnerID());
                _cwb.SetObtainTime(GameTime.ticks);
            }
            // The duplicate check runs after ID assignment, so an entry that already has a taken
            // positive ID is rejected and the counts stay unchanged.
            if (dicBag_.ContainsKey(_cwb.innerID)) { return false; }
            dicBag_[_cwb.innerID] = _cwb;

            if (_cwb.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                ++cardCount_;
            } else {
                ++itemCount_;
            }

            _outInnerID = _cwb.innerID;
            // Example: with a limit of 50 and 50 entries already stored, adding a card makes 51.
            // The card stays in the bag and cardCount_ rises, but the method returns false.
            return isBagCountMaxOrLess;
        }

        public bool IsRemove(CardWork_Base _cwb) {
            if (null == _cwb || _cwb.IsNull()) { return false; }
            return IsRemove(_cwb.innerID);
        }
        /// <summary>
        /// The checks run in this order: the ID must be present, the card must be in no deck set,
        /// it must not be locked, and it must not be an equipped ItemWork.
        /// </summary>
        public bool IsRemove(int _innerID) {
            if (!dicBag_.ContainsKey(_innerID)) { return false;/*いないカードは削除不能*/ }

            for (int i = 0; i < listDeck_.Count; ++i) {
                DeckWork dW = listDeck_[i];
                int idx = dW.Find(_innerID);
                if (0 <= idx) {
                    return false;/*デッキに編成されてたら削除不能*/
                }
            }
            CardWork_Base cB = dicBag_[_innerID];
            if (cB.isLock) { return false;/*ロック中は削除不能*/ }
            // Only entries of type ItemWork are checked for equipment; a card that reports isEquip
            // does not block removal here.
            if (cB is ItemWork && cB.isEquip()) {
                return false;/*装備されてるアイテムは削除不能*/
            }
            return true;
        }
        /**	
		 *	バッグから削除
		 *	@return true : 削除成功
		 *	@return false : 削除できるわけない
		 */
        public bool Remove(CardWork_Base _cwb) {
            if (null == _cwb || _cwb.IsNull()) { return false; }
            return Remove(_cwb.innerID);
        }
        public bool Remove(int _innerID) {
            // Remove deletes only what IsRemove allows, so a card still placed in a deck can never
            // be taken out of the bag.
            bool isRemove = IsRemove(_innerID);
            if (!isRemove) { return false; }
            CardWork_Base cB = dicBag_[_innerID];
            ItemCategoryType.ID cate = cB.cate;
            dicBag_.Remove(_innerID);

            if (cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                --cardCount_;
                // The totals are clamped at 0, so they never go negative.
                if (0 > cardCount_) { cardCount_ = 0; }
            } else {
                --itemCount_;
                if (0 > itemCount_) { itemCount_ = 0; }
            }
            return true;
        }

        public bool IsReplace(CardWork_Base _srcCwb, CardWork_Base _replaceCwb) {
            if (null == _srcCwb || _srcCwb.IsNull()) { return false; }
            return IsReplace(_srcCwb.innerID, _replaceCwb);
        }
        /// <summary>
        /// Succeeds when the replacement is non-null and an entry with _srcInnerID exists in the
        /// bag.
        /// </summary>
        public bool IsReplace(int _srcInnerID, CardWork_Base _replaceCwb) {
            if (null == _replaceCwb || _replaceCwb.IsNull()) { return false; }
            CardWork_Base srcCwb = Find(_srcInnerID);
            if (null == srcCwb) {
                return false;
            }
            return true;
        }
        public bool Replace(CardWork_Base _srcCwb, CardWork_Base _replaceCwb) {
            if (null == _srcCwb || _srcCwb.IsNull()) { return false; }
            return Replace(_srcCwb.innerID, _replaceCwb);
        }
        public bool Replace(int _srcInnerID, CardWork_Base _replaceCwb) {
            if (!IsReplace(_srcInnerID, _replaceCwb)) { return false; }

            return true;
        }

        public CardWork_Base Find(int _innerID) {
            CardWork_Base cB = null;
            // TryGetValue means an unknown ID returns null instead of throwing.
            if (!dicBag_.TryGetValue(_innerID, out cB)) {/*いなければnull*/
                return null;
            }
            return cB;
        }

        /// <summary>
        /// Builds a new list on every call, in dictionary enumeration order. GetAllItem returns the
        /// complementary set of non-card entries.
        /// </summary>
        public List<CardWork_Base> GetAllCard() {

            List<CardWork_Base> list = new List<CardWork_Base>();

            foreach (KeyValuePair<int, CardWork_Base> pair in dicBag_) {
                if (pair.Value.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                    list.Add(pair.Value);
                }
            }

            return list;
        }
        public List<CardWork_Base> GetAllItem() {

            List<CardWork_Base> list = new List<CardWork_Base>();

            foreach (KeyValuePair<int, CardWork_Base> pair in dicBag_) {
                if (!pair.Value.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                    list.Add(pair.Value);
                }
            }

            return list;
        }
        public List<CardWork_Base> GetItemList(ItemCategoryType.ID _cate, string _id) {
            // A null _id filters by category; any other _id filters by id and ignores _cate.
            return _id == null ? GetItemList(_cate, false) : GetItemList(_id, false);
        }
        public List<CardWork_Base> GetItemList(ItemCategoryType.ID _cate, string _id, bool _isWithoutLock) {
            return _id == null ? GetItemList(_cate, _isWithoutLock) : GetItemList(_id, _isWithoutLock);
        }
        public List<CardWork_Base> GetItemList(ItemCategoryType.ID _cate) {
            return GetItemList(_cate, false);
        }
        /// <summary>
        /// When _isWithoutLock is true, both locked entries and equipped entries are excluded,
        /// which leaves only entries that could be freely consumed.
        /// </summary>
        public List<CardWork_Base> GetItemList(ItemCategoryType.ID _cate, bool _isWithoutLock) {
            List<CardWork_Base> list = new List<CardWork_Base>();
            foreach (KeyValuePair<int, CardWork_Base> pair in dicBag_) {
                if (pair.Value.cate.Equals(_cate)) {
                    if (_isWithoutLock) {
                        if (!pair.Value.isLock && !pair.Value.isEquip()) {
                            list.Add(pair.Value);
                        }
                    } else {/*ロック気にしない*/
                        list.Add(pair.Value);
                    }
                }
            }
            return list;
        }
        public List<CardWork_Base> GetItemList(string _id) {
            return GetItemList(_id, false);
        }
        public List<CardWork_Base> GetItemList(string _id, bool _isWithoutLock) {
            List<CardWork_Base> list = new List<CardWork_Base>();

            foreach (KeyValuePair<int, CardWork_Base> pair in dicBag_) {
                if (pair.Value.id == _id) {
                    if (_isWithoutLock) {
                        if (!pair.Value.isLock && !pair.Value.isEquip()) {
                            list.Add(pair.Value);
                        }
                    } else {/*ロック気にしない*/
                        list.Add(pair.Value);
                    }
                }
            }
            return list;
        }

        public int selectDeckSet {
            get { return selectDeckSet_; }
            set {
                if (0 > value || value >= listDeck_.Count) { return; }
                selectDeckSet_ = value;
            }
        }
        public int deckSetCount {
            get { return listDeck_.Count; }
        }
        public int deckSetCountMax {
            get { return deckSetCountMax_; }
        }

        public bool isDeckSetCountMax {
            get { return deckSetCount >= deckSetCountMax; }
        }

        public DeckWork GetCloneDeck() {
            return GetCloneDeck(selectDeckSet);
        }
        public DeckWork GetCloneDeck(int _deckSet) {
            DeckWork dW = GetDeck(_deckSet);
            // Returns a clone, so a caller can edit the deck and hand it back through SetDeck
            // without changing the stored set in between.
            return (null != dW) ? dW.Clone() : null;
        }

        public DeckWork GetDeck() {
            return GetDeck(selectDeckSet);
        }
        /// <summary>
        /// Returns null for an out-of-range set. Otherwise it resyncs the slots to the bag before
        /// returning the stored deck itself, not a copy.
        /// </summary>
        public DeckWork GetDeck(int _deckSet) {
            if (0 > _deckSet || _deckSet >= listDeck_.Count) { return null; }

            DeckCardSyncBag(_deckSet);

            return listDeck_[_deckSet];
        }
        public bool SetDeck(DeckWork _dw) {	// 現セットにセットする
            return SetDeck(_dw, selectDeckSet);
        }
        /// <summary>
        /// Checks every non-empty, non-friend card of _dw against the bag before touching the
        /// stored deck, so a rejected call leaves the set unchanged. After that it reinitialises
        /// the set from _dw, fills the slots, and writes each card's exp back onto the bag copy.
        /// </summary>
        public bool SetDeck(DeckWork _dw, int _deckSet) {
            if (null == _dw) { return false; }
            if (0 > _deckSet || _deckSet >= listDeck_.Count) { return false; }

            // 渡された_dwはまだBag登録されてない内部ライブラリのカードが含まれている可能性が大なので先にそのチェックを行う
            foreach (CardWork cW in _dw.listCard) {
                if (cW.isNull || cW.isFriend) {/*何もセットされてない or フレンド*/
                    continue;
                }
                if (null == Find(cW.innerID)) {
                    return false;
                }
            }

            DeckWork dW = listDeck_[_deckSet];

            // 一度初期化(Empty)
            dW.Init(_dw);

            for (int i = 0; i < DeckWork.CARD_MAX; ++i) {
                CardWork cW = _dw.listCard[i];
                if (cW.isNull || cW.isFriend) {/*何もセットされてない or フレンド*/
                    continue;
                }
                dW.Set(i, cW);

                // Find cannot miss here, because the first loop already confirmed that every such
                // innerID is in the bag.
                CardWork src = Find(cW.innerID) as CardWork;
                src.SetExp(cW.exp);	// バッグのカードを更新
            }
            return true;
        }

        /// <summary>
        /// Refuses once the count reaches deckSetCountMax_, which Init sets to 5.
        /// </summary>
        public bool AddNewDeckSet() {
            if (deckSetCount >= deckSetCountMax) {
                return false;
            }
            listDeck_.Add(new DeckWork());
            return true;
        }
        public bool AddDeck(int _innerID) {	// 現セットに追加する
            return AddDeck(_innerID, selectDeckSet);
        }
        public bool AddDeck(int _innerID, int _deckSetIdx) {
            CardWork_Base cB = Find(_innerID);
            // Only bag entries with category CATE_CARD may join a deck. A negative result from
            // deck.Add means the deck refused the card.
            if (null == cB || !cB.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                return false;/*カードじゃないものをデッキに加えようとした*/
            }
            CardWork cW = cB as CardWork;

            DeckWork deck = GetDeck(_deckSetIdx);
            if (null == deck) { return false; }
            int result = deck.Add(cW);
            return (0 <= result);
        }

        public bool RemoveDeck(int _innerID) {	// 現セットから除外する
            return RemoveDeck(_innerID, selectDeckSet);
        }
        public bool RemoveDeck(int _innerID, int _deckSet) {
            DeckWork deck = GetDeck(_deckSet);
            if (null == deck) { return false; }
            int idx = deck.Find(_innerID);
            if (idx < 0) {
                return false;
            }
            deck.Remove(idx);
            return true;
        }
        /// <summary>
        /// Tries every set and ignores the sets that do not contain the card.
        /// </summary>
        public void RemoveAllDeck(int _innerID) {
            for (int i = 0; i < listDeck_.Count; ++i) {
                RemoveDeck(_innerID, i);
            }
        }
        public bool IsExistDeck(int _innerID) {	// 現セットにいるかチェック
            return IsExistDeck(_innerID, selectDeckSet);
        }
        public bool IsExistDeck(int _innerID, int _deckSet) {
            if (0 > _deckSet || _deckSet >= listDeck_.Count) { return false; }
            return 0 <= listDeck_[_deckSet].Find(_innerID);
        }

        /// <summary>
        /// Sets bit i for each set i that contains the card. For example, a card in sets 0 and 2
        /// gives 0b101 = 5. The i &amp; 31 keeps the shift inside a uint.
        /// </summary>
        public uint GetExistDeckSetFlag(int _innerID) {
            uint flag = 0;
            for (int i = 0; i < listDeck_.Count; ++i) {
                if (IsExistDeck(_innerID, i)) {
                    flag |= 1u << (i & 31);
                }
            }
            return flag;
        }

        public bool IsExistAnyDeck(int _innerID) {
            uint flag = GetExistDeckSetFlag(_innerID);
            return 0 < flag;
        }

        /// <summary>
        /// Replaces each filled slot with the bag's current CardWork, so the deck reflects the
        /// latest bag state. Slots whose card is not found in the bag keep their stored card.
        /// </summary>
        private void DeckCardSyncBag(int _deckSet) {
            DeckWork dW = listDeck_[_deckSet];
            for (int i = 0; i < DeckWork.CARD_MAX; ++i) {// デッキカードのステータスをバッグのステータスへ同期
                CardWork cW = dW.listCard[i];
                if (cW.isNull) { continue; }
                CardWork src = Find(cW.innerID) as CardWork;
                if (null == src) { continue; }
                dW.Remove(i);
                dW.Set(i, src);
            }
        }

        /**
		 *	複製、移動不可のカード・アイテムで必要
		 */
        public int innerID {
            get { return innerID_; }
            set { innerID_ = value; }
        }
        /// <summary>
        /// Returns the current counter and then advances it, wrapping from int.MaxValue back to 1;
        /// the loop skips IDs already in the bag. For example, with innerID_ = int.MaxValue it
        /// returns int.MaxValue and sets innerID_ to 1.
        /// </summary>
        private int GetInnerID() {
            int ret = 0;
            do {
                ret = innerID_;
                innerID_ = (int.MaxValue > innerID_) ? (innerID_ + 1) : 1;
            } while (dicBag_.ContainsKey(ret));	// 念のため
            return ret;
        }

        /// <summary>
        /// Converts only non-card entries; ToRecvPhantomParamList is its counterpart for cards.
        /// </summary>
        public List<SolviVik.ItemDataConverter> ToRecvItemParamList() {
            List<SolviVik.ItemDataConverter> list = new List<SolviVik.ItemDataConverter>();
            foreach (KeyValuePair<int, CardWork_Base> pair in dicBag_) {
                if (pair.Value.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                    continue;
                }
                ItemWork itemW = pair.Value as ItemWork;
                SolviVik.ItemDataConverter param = itemW.ToRecvParam() as SolviVik.ItemDataConverter;
                list.Add(param);
            }
            return list;
        }
        public List<SolviVik.PhantomDataConverter> ToRecvPhantomParamList() {
            List<SolviVik.PhantomDataConverter> list = new List<SolviVik.PhantomDataConverter>();
            foreach (KeyValuePair<int, CardWork_Base> pair in dicBag_) {
                if (!pair.Value.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
                    continue;
                }
                CardWork cardW = pair.Value as CardWork;
                SolviVik.PhantomDataConverter param = cardW.ToRecvParam() as SolviVik.PhantomDataConverter;
                list.Add(param);
            }
            return list;
        }

        /// <summary>
        /// An entry whose innerID is already in the bag is overwritten in place, with no capacity
        /// check and no change to the totals. Any other entry goes through Add, which assigns an ID
        /// if it lacks one and counts it.
        /// </summary>
        public void FromRecvItemList(List<SolviVik.ItemDataConverter> _list) {
            foreach (SolviVik.ItemDataConverter param in _list) {
                ItemWork itemW = new ItemWork();
                itemW.FromRecvParam(param);

                if (null != Find(itemW.innerID)) {
                    dicBag_[itemW.innerID] = itemW;
                } else {
                    Add(itemW);
                }
            }
        }
        public void FromRecvPhantomList(List<SolviVik.PhantomDataConverter> _list) {
            foreach (SolviVik.PhantomDataConverter param in _list) {
                CardWork cardW = new CardWork();
                cardW.FromRecvParam(param);

                if (null != Find(cardW.innerID)) {
                    dicBag_[cardW.innerID] = cardW;
                } else {
                    Add(cardW);
                }
            }
        }

        /// <summary>
        /// Indexes listDeck_ directly, so _idx must be a valid set index. member gets one innerID
        /// per slot, including empty slots.
        /// </summary>
        public SolviVik.DeckInfoConverter ToDeckInfoConverter(int _idx) {
            DeckWork deck = listDeck_[_idx];
            SolviVik.DeckInfoConverter info = new SolviVik.DeckInfoConverter();
            for (int i = 0; i < deck.listCard.Count; ++i) {
                info.member.Add(deck.listCard[i].innerID);
            }
            info.leaderIndex = deck.idxLeader;
            info.friendIndex = deck.idxGuild;
            info.deckNo = _idx;
            return info;
        }
        /// <summary>
        /// _info.deckNo must be a valid set index. The leader slot is filled first, the other slots
        /// are filled from positive member IDs, and the limit index is recalculated last.
        /// </summary>
        public void FromDeckInfoConverter(SolviVik.DeckInfoConverter _info) {
            DeckWork deck = listDeck_[_info.deckNo];
            deck.Init(_info.leaderIndex, _info.friendIndex);

            // リーダは必ずセットする
            int slotL = deck.idxLeader;
            CardWork cW = Find(_info.member[slotL]) as CardWork;
            deck.Set(slotL, cW);

            // あとはあるだけ
            for (int i = 0; i < deck.listCard.Count; ++i) {
                // Skips the leader slot, which is already set, and every slot after the player
                // part of the deck is full.
                if (i == slotL || deck.IsPlayerFull()) { continue; }	// リーダを含めたらプレイヤー枠がオーバー
                if (0 < _info.member[i]) {
                    cW = Find(_info.member[i]) as CardWork;
                    deck.Set(i, cW);
                }
            }
            deck.UpdateDeckLimitIdx();
        }

        /// <summary>
        /// Adds each test card at level 1 and marks its id as obtained in Work.album. Deck set 0
        /// receives each card that it can still take.
        /// </summary>
        public void DebugInit() {

            int level = 1;

            for (int j = 0; j < 1; ++j) {
                for (int i = 0; i < DBG_CARD_TBL.Length; ++i) {
                    CardWork cW = new CardWork(DBG_CARD_TBL[i], -1, level, 0);
                    Add(cW);

                    Work.album.SetState(cW.id, AlbumWork.STATE.OBTAINING);

                    if (0 == j && GetDeck(0).IsAdd(cW)) {
                        AddDeck(cW.innerID, 0);
                    }
                }
            }
            // If set 0 has cards but no leader yet, slot 0 becomes the leader.
            if (0 < GetDeck(0).numTotal && 0 > GetDeck(0).idxLeader) {
                GetDeck(0).idxLeader = 0;
            }

            for (int j = 0; j < 1; ++j) {
                for (int i = 0; i < DBG_ITEM_TBL.Length; ++i) {
                    ItemWork iW = new ItemWork(DBG_ITEM_TBL[i]);
                    Add(iW);
                }
            }
        }
    }
}
