/*
 * Holds one card level-up session: a target card, five material slots, the core cost, and the
 * experience the materials would grant. Setting cwLvUp stores three clones: an untouched original,
 * a preview copy that CalcLvUpAfter rewrites on each material change, and a result copy that
 * SetResult advances. Setting cwLvUp, AddMaterial, RemoveMaterial and InitMaterial all recompute
 * totalCardExp_ and remainNextLvCardExp_, so the cached values follow the slots. Exec pays the
 * core through Work.core, removes the materials from Work.bag, applies the experience to the bag's
 * copy of the target, and records the outcome with SetResult.
 */
using System;
using System.Collections.Generic;

namespace Sollanex
{
	public class CardLevelUpWork
	{
		private CardWork	cwLvUp_;
		private CardWork	cwLvUpAfter_;
		private CardWork	cwLvUpResult_;

		private List<CardWork_Base>		listMaterial_;

		private int					costCore_;

		private int					totalCardExp_;
		private int					remainNextLvCardExp_;

		private int					lvupType_;
		private float				lvupMag_;
		private int					lvupExp_;

		public static readonly int MATERIAL_NUM	= 5;

		public CardLevelUpWork()
		{
			// The list always keeps MATERIAL_NUM entries; a null entry marks an empty slot, which
			// Find(-1) looks for.
			listMaterial_	= new List<CardWork_Base>(MATERIAL_NUM);
			for ( int i = 0; i < MATERIAL_NUM; ++i ){
				listMaterial_.Add(null);
			}

			Init();
		}

		public void Init()
		{
			cwLvUp_						= null;
			cwLvUpAfter_				= null;
			cwLvUpResult_				= null;

			for ( int i = 0; i < listMaterial_.Count; ++i ){
				listMaterial_[i]	= null;
			}

			costCore_					= 0;

			totalCardExp_				= 0;
			// -1 means there is no remaining value: either no target is set or the preview has
			// reached maxLimitLv.
			remainNextLvCardExp_		= -1;
		}

		public void InitMaterial()
		{
			for ( int i = 0; i < listMaterial_.Count; ++i ){
				listMaterial_[i]	= null;
			}

			totalCardExp_			= CalcTotalCardExp();
			remainNextLvCardExp_	= CalcLvUpAfter(cwLvUpAfter, cwLvUp, totalCardExp);
		}

		public CardWork		cwLvUp
		{
			set {
				// Each copy is a separate clone, so previewing and applying results never touches
				// the card passed in; assigning null clears all three.
				cwLvUp_				= (value != null) ? value.Clone() : value;
				cwLvUpAfter_		= (value != null) ? value.Clone() : value;
				cwLvUpResult_		= (value != null) ? value.Clone() : value;

				// The getter returns the clone assigned just above, so this must come after it;
				// for example, a base core of 100 at level 3 costs 300.
				costCore_			= (cwLvUp != null) ? cwLvUp.GetLvUpBaseCore() * cwLvUp.lv : 0;

				totalCardExp_		= CalcTotalCardExp();
				// Passes the preview clone, which CalcLvUpAfter overwrites in place.
				remainNextLvCardExp_= CalcLvUpAfter(cwLvUpAfter, cwLvUp, totalCardExp);
			}

			get {
				return cwLvUp_;
			}
		}

		public bool		IsExistCwLvUp()
		{
			return (null != cwLvUp);
		}

		public CardWork		cwLvUpAfter
		{
			get {
				return cwLvUpAfter_;
			}
		}

		public float expRateBefore
		{
			get {
				return CalcExpRate(cwLvUp);
			}
		}
		public float expRateAfter
		{
			get {
				return CalcExpRate(cwLvUpAfter);
			}
		}
		/// <summary>
		/// Gives the progress from the current level's threshold to the next level's. For example,
		/// thresholds 100 and 200 with exp 150 give (150-100)/(200-100) = 0.5. It returns 1 at
		/// maxLimitLv, caps the value at 1, and returns 0 when exp is below the current threshold
		/// or the thresholds do not increase.
		/// </summary>
		public float		CalcExpRate(CardWork _cw)
		{
			if ( null == _cw ){ return 0.0f; }

			if ( _cw.lv == _cw.maxLimitLv ){ return 1.0f; }

			float		needExpNow	= _cw.GetNeedExp(_cw.lv);
			float		expNow		= _cw.exp;
			float		needExpNext	= _cw.GetNeedExp(_cw.lv+1);

			float		rate		= 0.0f;

			if ( needExpNow <= expNow && needExpNow < needExpNext ){
				rate	= (expNow - needExpNow) / (needExpNext - needExpNow);
				if ( 1.0 < rate ){
					rate = 1.0f;
				}	
			}
			else {
				// 條件を満たしていないので、0
			}

			return rate;
		}

		public List<CardWork_Base>	listMaterial
		{
			get {
				return listMaterial_;
			}
		}

		public bool		IsAddMaterial()
		{
			return IsAddMaterial_();
		}
		public bool		IsAddMaterial(CardWork_Base _cwb)
		{
			if ( null == _cwb ){ return false; }

			if ( IsExistMaterial(_cwb) ){ return false; }

			return IsAddMaterial_();
		}
		private bool	IsAddMaterial_()
		{
			int			idx;
			// A negative ID makes Find return the first empty slot, or -1 when all slots are
			// filled.
			idx = Find(-1);

			return (0 <= idx);
		}

		public bool		AddMaterial(CardWork_Base _cwb)
		{
			if ( null == _cwb ){ return false; }

			int			idx;
			idx = Find(-1);
			if ( 0 > idx ){ return false; }

			// Fills the first empty slot. Duplicates are rejected only by IsAddMaterial(_cwb), not
			// here.
			listMaterial_[idx]		= _cwb;

			totalCardExp_			= CalcTotalCardExp();
			remainNextLvCardExp_	= CalcLvUpAfter(cwLvUpAfter, cwLvUp, totalCardExp);

			return true;
		}

		public bool		IsExistMaterial(CardWork_Base _cwb)
		{
			if ( null == _cwb ){ return false; }

			int		idx = Find(_cwb.innerID);

			return	(0 <= idx);

		}

		public bool		RemoveMaterial(CardWork_Base _cwb)
		{
			if ( null == _cwb ){ return false; }

			int		idx = Find(_cwb.innerID);
			if ( 0 > idx ){ return false; }

			// Leaves a gap rather than compacting, so the next add fills the lowest empty slot.
			listMaterial_[idx]		= null;

			totalCardExp_			= CalcTotalCardExp();
			remainNextLvCardExp_	= CalcLvUpAfter(cwLvUpAfter, cwLvUp, totalCardExp);

			return true;
		}

		public int		numMaterial
		{
			get {
				int		count	= 0;
				foreach ( CardWork_Base cwb in listMaterial_ ){
					if ( cwb == null ){ continue; }

					count ++;
				}

				return count;
			}
		}

		public bool		IsFull()
		{
			return (MATERIAL_NUM <= numMaterial);
		}

		public int costCore
		{
			get { return costCore_; }
		}

		public int totalCardExp
		{
			get { return totalCardExp_; }
		}

		public int remainNextLvCardExp
		{
			get { return remainNextLvCardExp_; }
		}

		public bool		IsLvUpWarning()
		{
			foreach ( CardWork_Base cwb in listMaterial_ ){
				if ( cwb == null ){ continue; }

				if ( ItemManager.IsDisapCheck(cwb.cate, cwb.id) ){
					return true;
				}
			}

			return false;
		}

		public int		GetDisapCheck()
		{
			int	sts = 0;

			foreach ( CardWork_Base cwb in listMaterial_ ){
				if ( cwb == null ){ continue; }

				// The result is 1 if any material reports 1, otherwise 2 if any reports 2,
				// otherwise 0.
				if      ( cwb.GetDisapCheckText() == 1 ){	sts = 1;	}
				else if ( sts == 0 && cwb.GetDisapCheckText() == 2 ){	sts = 2;	}
			}

			return sts;
		}

		private int		CalcTotalCardExp()
		{
			int			cardExp	= 0;

			foreach ( CardWork_Base cwb in listMaterial ){
				if ( cwb == null ){ continue; }

				// Scored against the original target clone; with no target there is no attribute
				// bonus.
				cardExp	+= CalcCardExp(cwb, cwLvUp);
			}

			return cardExp;
		}

		private int		CalcLvUpAfter(CardWork _cwLvUpAfter, CardWork _cwLvUp, int _cardExp)
		{
			if ( null == _cwLvUp || null == cwLvUpAfter ){ return -1; }

			// Resets the preview to the original's exp before adding, so repeated recalculations
			// don't pile up experience.
			_cwLvUpAfter.SetExp(_cwLvUp.exp);
			_cwLvUpAfter.CalcExp(_cardExp);

			// At or beyond maxLimitLv there is no next level, so this yields -1.
			return (_cwLvUpAfter.lv < _cwLvUpAfter.maxLimitLv)
					? _cwLvUpAfter.GetRemainExp(_cwLvUpAfter.lv+1, _cardExp)
					: -1
				;
		}

		public int		CalcCardExp(CardWork_Base _cwbMat, CardWork _cwTgt)
		{
			float		expParam	= 0.0f;
			float		expLv		= 1.0f;
			float		expAttr		= 1.0f;

			// A card material yields lvupExp × its level × 1.5 when it shares the target's
			// attribute. For example, 40 × 3 × 1.5 = 180. An item material yields lvupExp alone.
			// The product is truncated to int.
			if ( _cwbMat.cate.Equals(ItemCategoryType.ID.CATE_CARD) ){
				CardWork		cw	= _cwbMat as CardWork;
				if ( null != cw ){
					expParam	= cw.GetCardParam().lvupExp;
					expLv		= cw.lv;
					if ( _cwTgt != null ){
						if ( _cwTgt.attr.Equals(cw.attr) ){
							expAttr	= 1.5f;
						}
					}
				}
			}
			else {
				// アイテム素材
				ItemWork		iw	= _cwbMat as ItemWork;
				if ( null != iw ){
					expParam	= iw.GetItemParam().lvupExp;
				}
			}

			return (int)(expParam * expLv * expAttr);
		}

		public void SetResult(int _lvupType, float _lvupMag, int _lvupExp)
		{
			lvupType_	= _lvupType;
			lvupMag_	= _lvupMag;
			lvupExp_	= _lvupExp;
			// Requires cwLvUp to have been set; otherwise cwLvUpResult_ is null.
			cwLvUpResult_.CalcExp(_lvupExp);
		}

		public CardWork cwLvUpResult
		{
			get { return cwLvUpResult_; }
		}

		public int		lvupType
		{
			get { return lvupType_; }
		}

		public float	lvupMag
		{
			get { return lvupMag_; }
		}

		public int		lvupExp
		{
			get { return lvupExp_; }
		}

		public bool		IsExec()
		{
			if ( cwLvUp == null ){ return false; }

			if ( 0 >= numMaterial ){ return false; }

			// Checks that the current core can pay the cost.
			if ( ! Work.core.IsCalc(-costCore) ){ return false; }

			return true;
		}

		public bool		Exec()
		{
			// 計算

			if ( ! IsExec() ){ return false; }

			// Order is core deduction, material removal, then experience on the target.
			Work.core.Calc(-costCore);

			foreach ( CardWork_Base cwb in listMaterial ){
				if ( cwb == null ){ continue; }

				Work.bag.Remove(cwb.innerID);
			}

			// Looks up the card stored in the bag by innerID, because the cwLvUp property holds
			// only a clone; the local name shadows the property.
			CardWork	cwLvUp	= Work.bag.Find(this.cwLvUp.innerID) as CardWork;
			cwLvUp.CalcExp(totalCardExp);

			// Records type 1 and magnification 1.0 with the granted experience.
			SetResult(1, 1.0f, totalCardExp);

			return true;
		}

		public int Find(CardWork_Base _cwb)
		{
			int		innerID	= (_cwb != null) ? _cwb.innerID	: -1;
			return Find(innerID);
		}

		/// <summary>
		/// A negative ID returns the first empty slot; any other ID returns the slot holding that
		/// innerID; -1 when nothing matches.
		/// </summary>
		public int Find(int _innerID)
		{
			for ( int i = 0; i < listMaterial_.Count; ++i ){
				if ( listMaterial_[i] == null ){
					if ( 0 > _innerID ){
						return i;
					}
				}
				else if ( listMaterial_[i].innerID == _innerID ){
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Lists material innerIDs in slot order, skipping empty slots.
		/// </summary>
		public List<int>	ToLvUpRequestMaterial()
		{
			List<int>	lst	= new List<int>();

			foreach ( CardWork_Base cwb in listMaterial_ ){
				if ( cwb == null ){ continue; }

				lst.Add(cwb.innerID);
			}

			return lst;
		}

	}

}
