/*
 * Holds one battle side: a list of battle cards, slot counters and a buff manager. Stat totals and
 * GetTotalResult skip TYPE_NULL placeholder cards. The death checks instead walk the first numCard
 * entries. CalcLeaderSkill resets every card's parameters and then applies the leader card's skill
 * to this field. This class only zeroes numCard_, numForward_ and numBack_; SetCard is an empty
 * virtual. Clone copies the card list card by card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex {
	[System.Serializable]
	public class BattleWorkFieldBase {
		[SerializeField]
		private List<BattleWorkCardBase>	listCard_;

		[SerializeField]
		protected CardBattleBuffManager buffMng_;
		[SerializeField]
		protected int						numCard_;				// 設定しているカードの数
		protected int						numForward_;
		protected int						numBack_;

		public BattleWorkFieldBase() {
			numCard_	= 0;
			numForward_	= 0;
			numBack_	= 0;
			buffMng_	= new CardBattleBuffManager();
		}

		public virtual void Init() {
			numCard_ = 0;
			numForward_ = 0;
			numBack_ = 0;
			buffMng_.Clear();
		}
		
		/// <summary>
		/// Empty here; it does nothing unless overridden.
		/// </summary>
		public virtual void SetCard() {
			
		}

		/// <summary>
		/// リーダースキルを計算し、バトルカードに反映する
		/// </summary>	
		public void CalcLeaderSkill() {
			// Parameters are reset first, so the skill result is computed from fresh card values
			// rather than on top of an earlier application.
			ResetParam();
			BattleWorkCardBase	leader		= GetLeader();
			// Precondition: the list must hold a TYPE_LEADER card, because GetLeader returns null
			// otherwise and the leader is dereferenced right here.
			BatEff_ActLeaderSkillBase	action	= CardBattleActionManager.GetActionSkill<BatEff_ActLeaderSkillBase>(leader.cardWork.leaderSkill);
			action.Set(leader, this, null, false);
			action.CalcResult();						// アクション実行
		}

		/// <summary>
		/// Sums current hp. GetNormalSumHp below sums cardWork.hpMax, so the two can be compared to
		/// get a remaining-HP ratio.
		/// </summary>
		public int GetSumHp() {
			int result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.hp; 
			}
			return result;
		}

		public int GetNormalSumHp() {
			int result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.cardWork.hpMax; 
			}
			return result;
		}

		public int GetSumAtk() {
			int result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.atk; 
			}
			return result;
		}

		public int GetSumDef() {
			int result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.def; 
			}
			return result;
		}

		public int GetSumIntelligence() {
			int result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.intelligence; 
			}
			return result;
		}

		public int GetSumMnd() {
			int result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.mnd; 
			}
			return result;
		}

		/// <summary>
		/// Speed is summed as float; the other stat totals are int.
		/// </summary>
		public float GetSumSpd() {
			float result = 0;
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				result += card.spd; 
			}
			return result;
		}

		public void ResetParam() {
			foreach(BattleWorkCardBase card in listCard_) {
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {continue;}
				card.ResetParam();
			}
		}

		public List<BattleWorkCardBase> listCard {
			get { return listCard_; }
			set { listCard_ = value; }
		}
		
		public int	numCard {
			get { return numCard_; }
		}
		
		public int	numForward {
			get { return numForward_; }
		}
		
		public int	numBack {
			get { return numBack_; }
		}

		public bool IsDead(int _idx) {
			return listCard[_idx].isDead;
		}
		
		/// <summary>
		/// An empty range counts as all dead: with numCard 0 this returns true, which makes
		/// BattleWork.isEnd true.
		/// </summary>
		public bool isAllDead {
			get {
				for(int i=0; i<numCard; ++i) {
					if(IsDead(i) == false) {
						return false;
					}
				}
				
				return true;
			}
		}
		
		public bool IsShowDead(int _idx) {
			return listCard[_idx].isShowDead;
		}
		
		/// <summary>
		/// Same rule as isAllDead, but on isShowDead, and numCard 0 also yields true.
		/// </summary>
		public bool isAllShowDead {
			get {
				for(int i=0; i<numCard; ++i) {
					if(IsShowDead(i) == false) {
						return false;
					}
				}
				
				return true;
			}
		}

		/// <summary>
		/// CardWorkをもとにBattleWorkCardを探す
		/// </summary>
		public BattleWorkCardBase GetBattleCardWork(CardWork _cw) {
			foreach(BattleWorkCardBase bw in listCard_) {
				if(bw.cardWork == _cw) {
					return bw;
				}
			}

			return null;
		}

		/// <summary>
		/// カードのリストを取得する（死んでいるカードは含まれない）
		/// </summary>
		public List<BattleWorkCardBase> GetCardList() {
			return GetCardList(true, true);
		}
		
		/// <summary>
		/// カードのリストを取得する（死んでいるカードは含まれない）
		/// </summary>
		/// <param name="_isLive">生きているカードのみvalid=true</param>
		/// <param name="_isAutoTarget">ターゲット指定</param>
		public List<BattleWorkCardBase> GetCardList(bool _isLive, bool _isAutoTarget) {
			// With _isAutoTarget true nothing is filtered, including TYPE_NULL and dead cards.
			// With it false, TYPE_NULL cards are dropped, and dead cards are dropped too when
			// _isLive is true. The parameterless overload passes (true, true), so it returns every
			// entry.
			List<BattleWorkCardBase> _result = new List<BattleWorkCardBase>();
			for(int i=0; i<listCard_.Count; ++i) {
				BattleWorkCardBase card = listCard_[i];
				if(_isAutoTarget == false && card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {
					continue;
				}
				
				if(_isAutoTarget == false && _isLive == true && card.isDead == true) {
					continue;
				}
				
				_result.Add(card);
			}
			
			return _result;
		}

		public BattleWorkCardBase GetLeader() {
			// Returns the first card of leader type, or null when there is none.
			foreach(BattleWorkCardBase leaderCard in listCard_) {
				if(leaderCard.IsType(BattleWorkCardBase.CARD_TYPE.TYPE_LEADER)) {
					
					return leaderCard;
				}
			}
			return null;
		}

		public BattleWorkCardBase GetGuild() {
			foreach(BattleWorkCardBase guildCard in listCard_) {
				if(guildCard.IsType(BattleWorkCardBase.CARD_TYPE.TYPE_GUILD)) {
					
					return guildCard;
				}
			}
			return null;
		}

		/// <summary>
		/// 指定したリザルトタイプの合計値を取得する
		/// </summary>
		public int GetTotalResult(BattleWorkCardBase.RESULT_TYPE _type) {
			// Results from TYPE_NULL placeholders are excluded from the total.
			int total = 0;
			for(int i=0; i<listCard_.Count; ++i) {
				BattleWorkCardBase card = listCard_[i];
				if(card.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {
					continue;
				}

				total += card.GetResult(_type);
			}
			return total;
		}

		public System.Object Clone() {
			// MemberwiseClone copies buffMng_ by reference, so the clone shares the buff manager.
			// The card list is rebuilt from each card's Clone.
			BattleWorkFieldBase clone = (BattleWorkFieldBase)this.MemberwiseClone();
			
			// リスト
			clone.listCard_ = new List<BattleWorkCardBase>();				
			for(int i=0; i<listCard_.Count; ++i) {
				clone.listCard_.Add((BattleWorkCardBase)this.listCard_[i].Clone());
			}
			
			return clone;
		}

		public CardBattleBuffManager buffMng {
			get { return buffMng_; }
		}
	}
}
