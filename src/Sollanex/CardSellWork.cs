/*
 * Collects up to ten cards or items chosen for sale in fixed slots, where null marks an empty
 * slot. AddSell and RemoveSell refresh the cached count and total sell price after each change.
 * Exec removes every listed entry from Work.bag, then credits the total through
 * ItemManager.CalcCoreEx.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Sollanex
{
	public class CardSellWork
	{
		private List<CardWork_Base>		listSell_;

		private int						sellCore_;

		private int						numSell_;
		

		public static readonly int SELL_NUM = 10;

		public CardSellWork()
		{
			listSell_	= new List<CardWork_Base>(SELL_NUM);
			for ( int i = 0; i < SELL_NUM; ++i ){
				listSell_.Add(null);
			}

			Init();
		}

		public void Init()
		{
			for ( int i = 0; i < listSell.Count; ++i ){
				listSell[i]	= null;
			}

			sellCore_	= 0;

			numSell_	= 0;
		}
		
		public List<CardWork_Base>	listSell
		{
			get {
				return listSell_;
			}
		}

		public bool		IsAddSell()
		{
			return IsAddSell_();
		}
		public bool		IsAddSell(CardWork_Base _cwb)
		{
			if ( null == _cwb ){ return false; }

		
			// Matching is by innerID, so an entry that is already listed is rejected.
			int		find	= Find(_cwb);
			if ( 0 <= find ){ return false; }

			return IsAddSell_();
		}
		private bool	IsAddSell_()
		{
			int			idx;
			// Find(-1) returns the first empty slot, or -1 when all ten are filled.
			idx = Find(-1);
			if ( 0 > idx ){ return false; }

			return true;
		}

		public bool		AddSell(CardWork_Base _cwb)
		{
			if ( ! IsAddSell(_cwb) ){ return false; }

			int			idx;
			idx = Find(-1);
			if ( 0 > idx ){ return false; }

			listSell_[idx]	= _cwb;

			numSell_		= CalcNumSell();

			sellCore_		= CalcSellCore();

			return true;
		}

		public bool		RemoveSell(CardWork_Base _cwb)
		{
			if ( null == _cwb ){ return false; }

			int		idx = Find(_cwb);
			if ( 0 > idx ){ return false; }

			// Leaves a gap; the next AddSell fills the lowest empty slot.
			listSell[idx]	= null;

			numSell_		= CalcNumSell();

			sellCore_		= CalcSellCore();

			return true;
			
		}

		public int		numSell
		{
			get {
				return numSell_;
			}
		}
		private int		CalcNumSell()
		{
			int		count	= 0;
			foreach ( CardWork_Base cwb in listSell_ ){
				if ( cwb == null ){ continue; }

				count ++;
			}

			return count;
		}

		public bool		IsFull()
		{
			return (SELL_NUM <= numSell);
		}

		public bool		IsSellWarning()
		{
			foreach ( CardWork_Base cwb in listSell_ ){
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

			foreach ( CardWork_Base cwb in listSell_ ){
				if ( cwb == null ){ continue; }

				// The result is 1 if any entry reports 1, otherwise 2 if any reports 2, otherwise
				// 0.
				if      ( cwb.GetDisapCheckText() == 1 ){	sts = 1;	}
				else if ( sts == 0 && cwb.GetDisapCheckText() == 2 ){	sts = 2;	}
			}

			return sts;
		}

		public int		sellCore
		{
			get {
				return sellCore_;
			}
		}
		private int		CalcSellCore()
		{
			int		sellCore	= 0;

			foreach ( CardWork_Base cwb in listSell_ ){
				if ( cwb == null ){ continue; }

				// The total is the sum of GetSellPrice over the filled slots.
				sellCore	+= cwb.GetSellPrice();
			}

			return sellCore;
		}

		public bool		IsCoreOver()
		{
			// True when ItemManager.IsCalcCoreEx refuses adding the total.
			return !ItemManager.IsCalcCoreEx(sellCore);
		}

		public int Find(CardWork_Base _cwb)
		{
			int		innerID	= ( _cwb != null ) ? _cwb.innerID : -1;
			return Find(innerID);
		}

		public int Find(int _innerID)
		{
			for ( int i = 0; i < listSell_.Count; ++i ){
				if ( listSell_[i] == null ){
					// A negative ID returns the first empty slot; otherwise it returns the slot
					// with that innerID; -1 when none matches.
					if ( 0 > _innerID ){
						return i;
					}
				}
				else if ( listSell_[i].innerID == _innerID ){
					return i;
				}
			}

			return -1;
		}




		public bool			IsExec()
		{
			// Only requires at least one listed entry; core overflow is checked separately by
			// IsCoreOver.
			if ( 0 >= numSell ){ return false; }

			return true;
		}

		public bool			Exec()
		{
			// 売却処理

			if ( ! IsExec() ){ return false; }

			foreach ( CardWork_Base cwb in listSell_ ){
				if ( cwb == null ){ continue; }

				Work.bag.Remove(cwb.innerID);
			}

			// Credited after every listed entry has been removed from the bag.
			ItemManager.CalcCoreEx(sellCore);

			return true;
		}

		public List<int> ToSellRequest()
		{
			List<int>		list	= new List<int>();
			
			foreach ( CardWork_Base cwb in listSell_ ){
				if ( cwb == null ){ continue; }

				list.Add(cwb.innerID);
			}

			return list;
		}

	}

}
