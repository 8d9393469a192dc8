/*
 * Manages a fixed six-slot deck of CardWork entries. One slot is the leader, one is the guild
 * slot, and up to two slots can be locked by rank. Empty slots hold CardWork objects whose isNull
 * is true, so the list length never changes. Set_, Remove, Swap and InitWithoutIdx call
 * UpdateDeckInfo to recount front and back cards and the total cost. Init and the rank setter call
 * UpdateDeckLimitIdx to recompute the locked slots. isValidDeck combines three checks: a leader
 * card is present, total cost is within the GameDataManager limit for the rank, and the player
 * count is within a limit that grows with rank.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex {
	[System.Serializable]
	public class DeckWork {

		/// <summary> 最大枚数 </summary>
		public static readonly int	CARD_MAX		= 6;
		/// <summary> 1つ目のランク制限の基準値 </summary>
		public static readonly int	CARD_LIMIT_RANK1= 4;
		/// <summary> 2つ目のランク制限の基準値 </summary>
		public static readonly int	CARD_LIMIT_RANK2= 9;

		[SerializeField]
		private List<CardWork>	listCard_;
		[SerializeField]
		private int	idxLeader_;
		[SerializeField]
		private int	idxGuild_;

		[SerializeField]
		private int	numForward_;
		[SerializeField]
		private int	numBack_;
		/// <summary>
		/// Cost of all cards except TYPE_FRIEND ones.
		/// </summary>
		[SerializeField]
		private int	totalCost_;

		// 編集時ランク
		[SerializeField]
		private int	rank_;
		//	デッキスロットの制限中のインデックス番号
		[SerializeField]
		private int	idxLimit1_;
		[SerializeField]
		private int	idxLimit2_;

		public DeckWork() {
			// Filled with empty CardWork objects, so every index from 0 to 5 can be read from the
			// start.
			listCard_ = new List<CardWork>(CARD_MAX);
			for(int i=0; i<CARD_MAX; i++) {
				listCard_.Add( new CardWork() );
			}

			Init();
		}
		
		public void Init() {
			// By default the leader is slot 0, the guild slot is 5, and rank -1 defers to the
			// player's rank.
			Init(0, CARD_MAX-1, -1);
		}
		
		public void Init(int _idxLeader, int _idxGuild) {
			Init(_idxLeader, _idxGuild, -1);
		}
		
		public void Init(int _idxLeader, int _idxGuild, int _rank) {
			// Init_ clears both locks to -1; they are then recomputed from the rank and the
			// now-empty slots.
			Init_(_idxLeader, _idxGuild, _rank, -1, -1);
			UpdateDeckLimitIdx();
		}
		
		public void Init(DeckWork _dw) {
			// Copies only the indices and rank from the other deck, not its cards. The copied lock
			// indices are not recomputed.
			Init_(_dw.idxLeader_, _dw.idxGuild_, _dw.rank_, _dw.idxLimit1_, _dw.idxLimit2_);
		}
		
		private void Init_(int _idxLeader, int _idxGuild, int _rank, int _idxLimit1, int _idxLimit2) {
			// リーダーの範囲チェック
			if(0>_idxLeader || _idxLeader>=CARD_MAX) {
				_idxLeader = 0;
			}
			
			// ガルドの範囲チェック
			if(0>_idxGuild || _idxGuild>=CARD_MAX) {
				_idxGuild = CARD_MAX-1;
			}
			
			// リーダーとガルドがかぶったら、ずらす
			if(_idxLeader == _idxGuild) {
				if(CARD_MAX-1 == _idxLeader) {
					_idxGuild = CARD_MAX-2;
				} else {
					_idxGuild = CARD_MAX-1;
				}
			}
			
			// カード系を初期化
			for(int i=0; i<listCard_.Count; i++) {
				// Empties every slot; the counters are zeroed directly below instead of through
				// UpdateDeckInfo.
				listCard_[i].Init();
			}
			
			// メンバーを初期化
			numForward_	= 0;
			numBack_	= 0;
			idxLeader_ = _idxLeader;
			idxGuild_ = _idxGuild;
			totalCost_ = 0;

			rank_ = _rank;
			idxLimit1_ = _idxLimit1;
			idxLimit2_ = _idxLimit2;
		}
		
		/// <summary>
		/// Empties the cards but keeps the leader, guild and lock indices.
		/// </summary>
		public void InitWithoutIdx() {
			// カード系を初期化
			foreach(CardWork cw in listCard_) {
				cw.Init();
			}
			
			//	デッキ情報更新
			UpdateDeckInfo();
		}
		
		public void Destroy() {
			
		}
		
		public int numForward {
			get {
				return numForward_;
			}
		}

		public int numBack {
			get {
				return numBack_;
			}
		}

		public int numTotal {
			get { return numForward + numBack; }
		}

		public int numPlayer {
			get {
				int num = numTotal;
				// The guild card is left out, so only the leader and normal cards are counted.
				if(true == isExistGuildCard) { num--; }
				return num;
			}
		}

		public int numPlayerLimit {
			get {
				int rank = this.rank;
				// Three normal cards at ranks 1–3, four at ranks 4–8 and five from rank 9.
				int num = CARD_MAX-3;	//	リーダーを抜いた数
				if(CARD_LIMIT_RANK1 <= rank) { num += 1; }
				if(CARD_LIMIT_RANK2 <= rank) { num += 1; }
				return num;
			}
		}

		public int idxLeader {
			get {
				return idxLeader_;
			}
			set {
				int newIdx = value;
				// A change is silently ignored if the index is out of range or is the guild slot
				// or a locked slot.
				if(0>newIdx || newIdx>=CARD_MAX) {
					return; // 範囲外
				}
				if(newIdx == idxGuild) {
					return; // 誰かとかぶっていたら終了
				}
				if(newIdx == idxLimit1) {
					return; // 誰かとかぶっていたら終了
				}
				if(newIdx == idxLimit2) {
					return; // 誰かとかぶっていたら終了
				}
				
				// 前のタイプをオリジナル化
				if(true == !listCard_[idxLeader].isNull) { listCard_[idxLeader].cardType = CardWork.CARD_TYPE.TYPE_NORMAL; }
				
				// 新しいタイプをリーダー化
				if(true == !listCard_[newIdx].isNull) { listCard_[newIdx].cardType = CardWork.CARD_TYPE.TYPE_LEADER; }
				
				idxLeader_ = newIdx;
			}
		}
		
		public int idxGuild {
			get {
				return idxGuild_;
			}
			set {
				// Goes through Swap, so the card in the target slot moves into the old guild slot,
				// and the leader and lock indices follow their cards.
				Swap(idxGuild, value);
			}
		}

		public int idxLimit1 {
			get {
				// Reading has a side effect: once rank reaches 4 the stored index becomes -1, and
				// it stays -1 until UpdateDeckLimitIdx runs again.
				idxLimit1_ = (rank<CARD_LIMIT_RANK1) ? idxLimit1_ : -1;
				return idxLimit1_;
			}
		}

		public int idxLimit2 {
			get {
				idxLimit2_ = (rank<CARD_LIMIT_RANK2) ? idxLimit2_ : -1;
				return idxLimit2_;
			}
		}

		public bool isNull {
			get {
				// Empty means no card is counted in either row.
				return (0 >= numTotal);
			}
		}
		
		public bool isExistLeaderCard {
			get {
				return false == listCard_[idxLeader].isNull;
			}
		}
		
		public bool isExistGuildCard {
			get {
				return false == listCard_[idxGuild].isNull;
			}
		}
		
		/// <summary>
		/// リーダーやガルドを除いた、プレイヤーの順番を取得する
		/// リーダ&ガルドだった場合は-1
		/// </summary>
		public int GetNormalNumber(int _idx) {
			// With leader 0 and guild 5, slots 1–4 map to 1–4. With leader 2 and guild 5, slot 0
			// maps to 1, slot 1 to 2, slot 3 to 3 and slot 4 to 4.
			if(idxLeader == _idx) { return -1; }
			if(idxGuild == _idx) { return -1; }
			int num = 1;
			for(int i=0; i<CARD_MAX; i++) {
				if(idxLeader == i) { continue; }
				if(idxGuild == i) { continue; }
				if(_idx == i) { return num; }
				num++;
			}
			return -1;
		}

		/// <summary>
		/// プレイヤーの所持数がいっぱいかどうか (ガルド以外の枚数)
		/// </summary>
		public bool IsPlayerFull() {
			return (numPlayer >= numPlayerLimit);
		}

		/// <summary>
		/// プレイヤーの所持数がオーバーかどうか (ガルド以外の枚数)
		/// </summary>
		public bool IsPlayerOver() {
			// IsPlayerFull is true when the count equals the limit, while this is true only when
			// it is above it, for example after the rank has dropped.
			return (numPlayer > numPlayerLimit);
		}

		public int rank {
			get {
				if(0 < rank_) { return rank_; }
				// Uses rank 1 when no player is loaded.
				return (Work.player!=null) ? Work.player.rank : 1;
			}
			set {
				rank_ = value;
				UpdateDeckLimitIdx();
			}
		}

		public int totalCost {
			get { return totalCost_; }
		}

		public int limitCost {
			get {
				return GameDataManager.GetRankDeckCostLimit(rank);
			}
		}

		/// <summary>
		/// コストオーバーかどうかをチェックする
		/// </summary>
		public bool IsCostOver() {
			return IsCostOver( limitCost );
		}

		/// <summary>
		/// コストオーバーかどうかをチェックする
		/// </summary>
		public bool IsCostOver(int _costMax) {
			return (totalCost > _costMax);
		}

		/// <summary>
		/// 出撃可能かどうか (リーダー設定あり、コスト以内、上限数以内)
		/// </summary>
		public bool isValidDeck {
			get {
				if(false == isExistLeaderCard) { return false; }
				if(true == IsCostOver()) { return false; }
				if(true == IsPlayerOver()) { return false; }

				return true;
			}
		}

		//	カードを追加できるかどうかチェックする
		public bool IsAdd(CardWork _cw) {
			return IsAdd(_cw, false);
		}
		
		//	カードを追加できるかどうかチェックする
		public bool IsAdd(CardWork _cw, bool _isGuild) {
			// A guild card only needs a free guild slot and fewer than six cards. A normal card
			// also needs room under numPlayerLimit and must not share an innerID with a card
			// already in the deck.
			if(null == _cw || true == _cw.IsNull()) { return false; }
			if(numTotal >= CARD_MAX	) {	return false; }
			if(true == _isGuild) {
				if(true == isExistGuildCard) { return false; }
			} else {
				if(numPlayer >= numPlayerLimit) { return false; }
				int idx = Find(_cw.innerID);
				if(0 <= idx)						{		return false;	}
			}

			return true;
		}
		
		//	カードを追加できるかどうかチェックする
		public bool IsAddWithCost(CardWork _cw) {
			if(false == IsAdd(_cw)) { return false; }

			// Adds the candidate's cost to the current total; this checks the card only as a
			// normal card, never as a guild card.
			int	nowCost = totalCost + _cw.cost;
			int	maxCost = limitCost;
			if(nowCost > maxCost) {
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 指定位置にカードを設定します
		/// </summary>
        public bool Set(int _idx, CardWork _cw) {
			if(_idx < 0 || _idx >= CARD_MAX)	{ return false; }
			if(null == _cw)						{ return false; }
			// Only an empty slot can be filled. Filling the guild slot skips the player limit, and
			// locked slots are not checked here.
			if(false == listCard_[_idx].isNull)	{ return false; }
			if(_idx != idxGuild) {
				if(numPlayer >= numPlayerLimit) { return false; }
			}

			return Set_(_idx, _cw);
        }

		/// <summary>
		/// 指定位置にカードを設定します
		/// </summary>
		private bool Set_(int _idx, CardWork _cw) {
			// カードの状態を保存しておく（リーダーやガルドかどうかの設定）
			CardWork temp = _cw.Clone();
			if(_idx == idxLeader) {
				temp.cardType =	CardWork.CARD_TYPE.TYPE_LEADER;
			} else if(_idx == idxGuild) {
				temp.cardType =	CardWork.CARD_TYPE.TYPE_FRIEND;
			} else {
				temp.cardType =	CardWork.CARD_TYPE.TYPE_NORMAL;
			}

			// 設定
			listCard_[_idx] = temp;

			//	デッキ情報更新
			UpdateDeckInfo();
			return true;
		}


		/// <summary>
		/// カードを追加します
		/// </summary>
        public int Add(CardWork _cw) {
			return Add(_cw, false);
		}

		/// <summary>
		/// カードを追加します
		/// </summary>
		public int Add(CardWork _cw, bool _isGuild) {
			if(null==_cw || true==_cw.IsNull()) { return -1; }
			if(false==IsAdd(_cw, _isGuild))		{ return -1; }
			// A guild card goes into the guild slot. Otherwise an empty leader slot is filled
			// first, then the first empty slot that is neither the guild slot nor locked.
			if(true == _isGuild) {
				Set_(idxGuild, _cw);
				return idxGuild;
			}
			if(false == isExistLeaderCard) {
				Set_(idxLeader, _cw);
				return idxLeader;
			}
			int idx = FindEmpty();
			if(0>idx) {
				return -1;
			}

			Set_(idx, _cw);
			return idx;
		}

		/// <summary>
		/// カードをデッキから消します
		/// </summary>
        public bool Remove(CardWork _cw) {
			if(null == _cw) { return false; }
			int idx = -1;
			// A friend-type card is located by the guild index; any other card is located by
			// innerID, and a null or empty card by the first TYPE_NULL slot.
			if(true == _cw.cardType.Equals(CardWork.CARD_TYPE.TYPE_FRIEND)) {
				idx = idxGuild;
			} else {
				idx = Find(_cw);
			}
			return Remove(idx);
		}

		/// <summary>
		/// カードをデッキから消します
		/// </summary>
		public bool Remove(int _idx) {
			if(_idx < 0 || _idx >= CARD_MAX)	{ return false; }

			// The slot is emptied in place; the leader, guild and lock indices stay where they
			// are.
			listCard_[_idx].Init();

			//	デッキ情報更新
			UpdateDeckInfo();

			return false;
		}

		/// <summary>
		/// 要素を入れ替えます
		/// </summary>
		public bool Swap(CardWork _cwA, CardWork _cwB) {
			return Swap( Find(_cwA), Find(_cwB) );
		}

		/// <summary>
		/// 要素を入れ替えます
		/// </summary>
		public bool Swap(int _idxA, int _idxB) {
			// Both indices must lie within the list, or nothing is swapped.
			if(_idxA < 0 || _idxA >= listCard_.Count) { return false; }
			if(_idxB < 0 || _idxB >= listCard_.Count) { return false; }
			CardWork cw = listCard_[_idxA];
			listCard_[_idxA] = listCard_[_idxB];
			listCard_[_idxB] = cw;

			//	リーダーかガルドかのフラグも入れ替え
			if(_idxA == idxLeader_)			{	idxLeader_ = _idxB;
			} else if(_idxB == idxLeader_)	{	idxLeader_ = _idxA;	}
			if(_idxA == idxGuild_)			{	idxGuild_ = _idxB;
			} else if(_idxB == idxGuild_)	{	idxGuild_ = _idxA;	}
			if(_idxA == idxLimit1)			{	idxLimit1_ = _idxB;
			} else if(_idxB == idxLimit1)	{	idxLimit1_ = _idxA;	}
			if(_idxA == idxLimit2_)			{	idxLimit2_ = _idxB;
			} else if(_idxB == idxLimit2_)	{	idxLimit2_ = _idxA;	}

			//	デッキ情報更新
			UpdateDeckInfo();

			return true;
		}

		/// <summary>
		/// パラメータを元に場所を検索する
		/// </summary>
		public int Find(int _innerID)						{ return Find(_innerID, 0);			}
		public int Find(int _innerID, int _idxCont)			{
			// An out-of-range start is replaced, not rejected, e.g. Find(id, 10) searches from 0.
			_idxCont = FixIdxCont(_idxCont, false);

			for(int i=_idxCont; i<listCard_.Count; i++) {
				if(_innerID == listCard_[i].innerID)	{ return i;}
			}
			return -1;
		}

		/// <summary>
		/// パラメータを元に場所を検索する
		/// </summary>
		public int Find(string _cardID)						{ return Find(_cardID, 0);				}
		public int Find(string _cardID, int _idxCont)			{
			_idxCont = FixIdxCont(_idxCont, false);

			for(int i=_idxCont; i<listCard_.Count; i++) {
				if(_cardID == listCard_[i].id)		{ return i; }
			}
			return -1;
		}

		/// <summary>
		/// パラメータを元に場所を検索する
		/// </summary>
		public int Find(CardWork.CARD_TYPE _cardType)		{ return Find(_cardType, 0);			}
		public int Find(CardWork.CARD_TYPE _cardType, int _idxCont)	{
			_idxCont = FixIdxCont(_idxCont, false);

			for(int i=_idxCont; i<listCard_.Count; i++) {
				if(true == _cardType.Equals( listCard_[i].cardType) )	{ return i; }
			}
			return -1;
		}

		/// <summary>
		/// パラメータを元に場所を検索する
		/// </summary>
		public int Find(CardWork _cw)						{ return Find(_cw, 0);	}
		public int Find(CardWork _cw, int _idxCont)			{
			// A null or empty card is treated as a search for the first empty slot.
			if(null == _cw || true == _cw.isNull) { return Find(CardWork.CARD_TYPE.TYPE_NULL, _idxCont); }
			return Find(_cw.innerID, _idxCont);
		}

		/// <summary>
		/// 左右逆から検索＠パラメータを元に場所を検索する
		/// </summary>
		public int FindR(int _innerID)						{ return FindR(_innerID, listCard_.Count-1);			}
		public int FindR(int _innerID, int _idxCont)			{
			// In reverse searches an out-of-range start becomes the last index.
			_idxCont = FixIdxCont(_idxCont, true);

			for(int i=_idxCont; i>=0; i--) {
				if(_innerID == listCard_[i].innerID)	{ return i;}
			}
			return -1;
		}

		/// <summary>
		/// 左右逆から検索＠パラメータを元に場所を検索する
		/// </summary>
		public int FindR(string _cardID)						{ return FindR(_cardID, listCard_.Count-1);				}
		public int FindR(string _cardID, int _idxCont)			{
			_idxCont = FixIdxCont(_idxCont, true);

			for(int i=_idxCont; i>=0; i--) {
				if(_cardID == listCard_[i].id)		{ return i;	}
			}
			return -1;
		}

		/// <summary>
		/// 左右逆から検索＠パラメータを元に場所を検索する
		/// </summary>
		public int FindR(CardWork.CARD_TYPE _cardType)		{ return FindR(_cardType, listCard_.Count-1);			}
		public int FindR(CardWork.CARD_TYPE _cardType, int _idxCont)	{
			_idxCont = FixIdxCont(_idxCont, true);

			for(int i=_idxCont; i>=0; i--) {
				if(true == _cardType.Equals( listCard_[i].cardType) )	{ return i; }
			}
			return -1;
		}

		/// <summary>
		/// 左右逆から検索＠パラメータを元に場所を検索する
		/// </summary>
		public int FindR(CardWork _cw)						{ return FindR(_cw, listCard_.Count-1);						}
		public int FindR(CardWork _cw, int _idxCont)			{
			if(null == _cw || true == _cw.isNull) { return FindR(CardWork.CARD_TYPE.TYPE_NULL, _idxCont); }
			return FindR(_cw.innerID, _idxCont);
		}
		
		/// <summary>
		/// 捜索開始位置を強制する
		/// </summary>
		private int FixIdxCont(int _idxCont, bool _isReverse) {
			if(0>_idxCont || _idxCont >=listCard_.Count) {
				_idxCont = (false==_isReverse) ? 0 : listCard_.Count-1;
			}
			return _idxCont;
		}


		/// <summary>
		/// カードを設定可能な位置を検索する
		/// </summary>
		public int FindEmpty()								{ return FindEmpty(0); }
		public int FindEmpty(int _idxCont)					{
			// Skips the guild slot and the locked slots but not the leader slot. There is no
			// FixIdxCont here, so _idxCont must not be negative.
			for(int i=_idxCont; i<listCard_.Count; i++) {
				if(i==idxGuild_)			{	continue;	}
				if(i==idxLimit1)			{	continue;	}
				if(i==idxLimit2)			{	continue;	}

				if(true == listCard_[i].cardType.Equals( CardWork.CARD_TYPE.TYPE_NULL) )	{ return i; }
			}
			return -1;
		}

		/// <summary>
		/// カードを設定可能な位置を検索する
		/// </summary>
		public int FindEmptyR()								{	return FindEmptyR(listCard_.Count-1);	}
		public int FindEmptyR(int _idxCont)					{
			// Precondition: _idxCont must be at most Count-1.
			for(int i=_idxCont; i>=0; i--) {
				if(i==idxGuild_)			{	continue;	}
				if(i==idxLimit1)			{	continue;	}
				if(i==idxLimit2)			{	continue;	}

				if(true == listCard_[i].cardType.Equals( CardWork.CARD_TYPE.TYPE_NULL) )	{ return i; }
			}
			return -1;
		}

		private void UpdateDeckInfo() {
			int cntF = 0;
			int cntB = 0;
			int cntCost = 0;

			// カウントをとる
			for(int i=0; i<listCard_.Count; i++) {
				CardWork cw = listCard_[i];
				if(true == cw.isNull) {
					continue;
				}

				// Slots 0–2 count as the front row and 3–5 as the back row, whatever role the card
				// has.
				if(i < 3)	{ cntF++; }
				else {		cntB++; }

				// Friend cards cost nothing toward the deck total.
				if(true == !cw.cardType.Equals( CardWork.CARD_TYPE.TYPE_FRIEND ) ) {
					cntCost += cw.cost;
				}
			}

			//	代入
			numForward_ = cntF;
			numBack_ = cntB;
			totalCost_ = cntCost;
		}

		/// <summary>
		/// ランクが足りないスロットのインデックス規制を更新します。
		/// </summary>
		public void UpdateDeckLimitIdx() {
			int rank = this.rank;
			// From rank 9 no slot is locked.
			if(rank >= CARD_LIMIT_RANK2) {
				idxLimit1_ = -1;
				idxLimit2_ = -1;
				return;
			}
			
			int limitIdx2 = -1;
			// The last empty non-guild slot is locked, so occupied slots are never locked. With
			// every slot empty and guild 5, this locks slot 4.
			for(int i=listCard_.Count-1; i>=0; i--) {
				if(i==idxGuild_)						{	continue;	}
				if(true == listCard_[i].cardType.Equals(CardWork.CARD_TYPE.TYPE_NULL)) {	limitIdx2 = i; break; }
			}
			idxLimit2_ = limitIdx2;		//	規制中の番号を記憶する

			// From rank 4, or when no slot is empty, only the second lock remains. With all slots
			// empty and rank 5, that gives lock2 = 4 and lock1 = -1.
			if(rank >= CARD_LIMIT_RANK1 || 0>idxLimit2_) {
				idxLimit1_ = -1;
				return;
			}
			int limitIdx1 = limitIdx2;
			// The first lock is the next empty non-guild slot below the second. If none exists,
			// limitIdx1 keeps the value of limitIdx2, so both locks point at the same slot. With
			// all slots empty, guild 5 and rank 1, this gives lock1 = 3.
			for(int i=limitIdx1-1; i>=0; i--) {
				if(i==idxGuild_)						{	continue;	}
				if(true == listCard_[i].cardType.Equals(CardWork.CARD_TYPE.TYPE_NULL)) {	limitIdx1 = i; break; }
			}
			idxLimit1_ = limitIdx1;		//	規制中の番号を記憶する
		}

		/// <summary>
		/// カードクラスのリストを取得する
		/// </summary>
        public List<CardWork>		listCard {
			get { return listCard_; }
        }

		/// <summary>
		/// クローンを複製する
		/// </summary>
		public DeckWork Clone() {
			// The index and counter ints are copied by MemberwiseClone, and each CardWork is
			// cloned into a new list.
			DeckWork clone = (DeckWork)this.MemberwiseClone();
			clone.listCard_ = new List<CardWork>();

			for(int i=0; i<CARD_MAX; i++) {
				clone.listCard_.Add(listCard_[i].Clone());
			}

			return clone;
		}



		// メッセージをゲット
		public static string			GetTextDeckLimit(bool _isLimit1) {
			string	text;
			text = SolviVik.MsgManager.GetText(
				"MSG_ID_SYS_CARD_EDIT_DECK_LOCK",
				MsgType.ID.MSG_TYPE_SYSTEM
			);

			// Inserts the rank threshold of the chosen lock, 4 or 9, into the message text.
			text = SolviVik.MsgManager.ReplaceNum(text, new int[]{(_isLimit1 ? CARD_LIMIT_RANK1 : CARD_LIMIT_RANK2)});

			
			return text;
		}
	}
}
