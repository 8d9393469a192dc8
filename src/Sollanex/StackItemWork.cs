/*
 * Keeps the player's stackable item counts in a dictionary keyed by item ID. The constructor
 * registers a fixed set of counters and then resets them all. The public wrappers go through
 * GetStackItem, which rejects an ID if its item parameters are null, if the item is marked
 * isAddBag, or if the ID is not registered; a rejected ID reads as 0 and returns false.
 * StackWorkBase bounds each count by its limit. The Ex variants also set or clear the item
 * manager's reason text.
 */
namespace Sollanex
{	// ---------------------------------------
	// スタックアイテム　ワーク
	[System.Serializable]
	public class StackItemWork
	{
		/// <summary>
		/// Dictionary.Add throws if an ID is registered twice.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, StackWorkBase> dicStackItem_;

		public StackItemWork()
		{
			dicStackItem_ = new System.Collections.Generic.Dictionary<string, StackWorkBase>();

			AddStackItem(CoreWork.ITEM_ID, new CoreWork());
			AddStackItem(RedCoreWork.ITEM_ID, new RedCoreWork());
			AddStackItem(SilverCoreWork.ITEM_ID, new SilverCoreWork());
			AddStackItem(GuildPointWork.ITEM_ID, new GuildPointWork());
			AddStackItem(RaidPointWork.ITEM_ID, new RaidPointWork());
			AddStackItem(ArenaPointWork.ITEM_ID, new ArenaPointWork());
			AddStackItem("ITEM_ID_015", new SummonTicketWork("ITEM_ID_015"));
			AddStackItem("ITEM_ID_016", new SummonTicketWork("ITEM_ID_016"));
			AddStackItem("ITEM_ID_017", new SummonTicketWork("ITEM_ID_017"));
			AddStackItem("ITEM_ID_018", new SummonTicketWork("ITEM_ID_018"));
			AddStackItem("ITEM_ID_019", new StaminaRecoverWork("ITEM_ID_019"));
			AddStackItem("ITEM_ID_020", new StaminaRecoverWork("ITEM_ID_020"));
			AddStackItem("ITEM_ID_021", new StaminaRecoverWork("ITEM_ID_021"));

			AddStackItem("ITEM_ID_048", new CardFragmentWork("ITEM_ID_048"));
			AddStackItem("ITEM_ID_049", new CardFragmentWork("ITEM_ID_049"));
			AddStackItem("ITEM_ID_050", new CardFragmentWork("ITEM_ID_050"));
			AddStackItem("ITEM_ID_051", new CardFragmentWork("ITEM_ID_051"));
			AddStackItem("ITEM_ID_052", new CardFragmentWork("ITEM_ID_052"));
			AddStackItem("ITEM_ID_053", new CardFragmentWork("ITEM_ID_053"));
			AddStackItem("ITEM_ID_054", new CardFragmentWork("ITEM_ID_054"));
			AddStackItem("ITEM_ID_055", new CardFragmentWork("ITEM_ID_055"));
			AddStackItem("ITEM_ID_056", new CardFragmentWork("ITEM_ID_056"));
			AddStackItem("ITEM_ID_057", new CardFragmentWork("ITEM_ID_057"));
			AddStackItem("ITEM_ID_058", new CardFragmentWork("ITEM_ID_058"));
			AddStackItem("ITEM_ID_059", new CardFragmentWork("ITEM_ID_059"));
			AddStackItem("ITEM_ID_060", new CardFragmentWork("ITEM_ID_060"));

			// Resets every registered counter to zero after registration.
			Init();
		}

		public void Init()
		{
			foreach (System.Collections.Generic.KeyValuePair<string, StackWorkBase> _kvp in dicStackItem_) {
				_kvp.Value.Init();
			}
		}

		public int GetNum(string _itemID)
		{
			StackWorkBase _sw = GetStackItem(_itemID);
			// Unknown or rejected items read as 0.
			if (null == _sw)
				return 0;

			return _sw.num;
		}

		public void SetNum(string _itemID, int _num)
		{
			StackWorkBase _sw = GetStackItem(_itemID);
			if (null == _sw)
				return;

			// Set clamps the value; it does not reject it.
			_sw.Set(_num);
		}

		public bool IsCalcNum(string _itemID, int _num)
		{
			StackWorkBase _sw = GetStackItem(_itemID);
			if (null == _sw)
				return false;

			return _sw.IsCalc(_num);
		}

		public bool IsCalcExNum(string _itemID, int _num)
		{
			StackWorkBase _sw = GetStackItem(_itemID);
			if (null == _sw)
				return false;

			return _sw.IsCalcEx(_num);
		}

		public bool CalcNum(string _itemID, int _num)
		{
			StackWorkBase _sw = GetStackItem(_itemID);
			if (null == _sw)
				return false;

			return _sw.Calc(_num);
		}

		public bool CalcExNum(string _itemID, int _num){
			StackWorkBase _sw = GetStackItem(_itemID);
			if (null == _sw)
				return false;

			return _sw.CalcEx(_num);
		}

		public StackWorkBase GetStackItem(string _itemID)
		{
			// The item parameters are checked before the dictionary, so a registered ID whose
			// parameters are null or isAddBag still gives null.
			ItemParamData _ip = ItemDataManager.GetItemParam(_itemID);
			if (_ip.IsNull() || _ip.isAddBag)
				return null;

			if (false == dicStackItem_.ContainsKey(_itemID))
				return null;

			return dicStackItem_[_itemID];
		}

		void AddStackItem(string _itemID, StackWorkBase _sw)
		{
			dicStackItem_.Add(_itemID, _sw);
		}

		public System.Collections.Generic.Dictionary<string, StackWorkBase> dicStackItem
		{
			get { return dicStackItem_; }
		}

		
		// デバッグ用
		public void DebugInit()
		{

			// These go through Calc, so each amount is added and clamped to the item's limit, and
			// Calc(0) changes nothing.
			dicStackItem_[CoreWork.ITEM_ID].Calc(100000);
			dicStackItem_[RedCoreWork.ITEM_ID].Calc(20);
			dicStackItem_[SilverCoreWork.ITEM_ID].Calc(20);
			dicStackItem_[GuildPointWork.ITEM_ID].Calc(100000);
			dicStackItem_[RaidPointWork.ITEM_ID].Calc(0);
			dicStackItem_[ArenaPointWork.ITEM_ID].Calc(0);

			dicStackItem_["ITEM_ID_019"].Calc(5);
			dicStackItem_["ITEM_ID_020"].Calc(0);
			dicStackItem_["ITEM_ID_021"].Calc(1);

			dicStackItem_["ITEM_ID_048"].Calc(1);
			dicStackItem_["ITEM_ID_049"].Calc(2);
			dicStackItem_["ITEM_ID_050"].Calc(3);
			dicStackItem_["ITEM_ID_051"].Calc(4);
			dicStackItem_["ITEM_ID_052"].Calc(5);
			dicStackItem_["ITEM_ID_053"].Calc(6);
			dicStackItem_["ITEM_ID_054"].Calc(7);
			dicStackItem_["ITEM_ID_055"].Calc(8);
			dicStackItem_["ITEM_ID_056"].Calc(9);
			dicStackItem_["ITEM_ID_057"].Calc(1);
			dicStackItem_["ITEM_ID_058"].Calc(2);
			dicStackItem_["ITEM_ID_059"].Calc(3);
			dicStackItem_["ITEM_ID_060"].Calc(4);
		}
	}
	
	// ---------------------------------------
	// スタックワークベース
	[System.Serializable]
	public class StackWorkBase
	{
		/// <summary>
		/// Looked up once in the constructor and not marked for serialization.
		/// </summary>
		protected ItemParamData	ip_;
		[UnityEngine.SerializeField]
		protected int	num_;		///< 個数
		[UnityEngine.SerializeField]
		protected int	max_;		///< 最大負荷
		[UnityEngine.SerializeField]
		protected int	limit_;		///< 持てる成約（所持個数が維持できる量）
		[UnityEngine.SerializeField]
		protected int	limitLv_;		///< 最大負荷UPするレベル
		[UnityEngine.SerializeField]
		protected int	limitLvMax_;	///< 最大負荷UPするレベル最大


		public StackWorkBase(string _itemID)
		{
			ip_ = ItemDataManager.GetItemParam(_itemID);

			Init();
		}

		public virtual void Init()
		{
			num_ = 0;
			// A limit_ of -1 means the limit falls back to stackMax.
			max_ = ip_.stackMax;
			limit_ = -1;
			limitLv_ = 0;
			limitLvMax_ = 0;
		}

		public ItemParamData	ip	{ get { return ip_; } }
		public int	num	{ get { return num_; } }
		public int	max	{ get { return max_; } }
		/// <summary>
		/// With limit_ = -1 and max = 99, the limit is 99.
		/// </summary>
		public int	limit	{ get { return (0 > limit_) ? max : limit_; } }
		public int	limitLv	{ get { return limitLv_; } }
		public int	limitLvMax	{ get { return limitLvMax_; } }

		public bool	isLimit	{ get { return (limit <= num); } }

		public virtual void Set(int _num)
		{
			// Negative values become 0, and values above a positive limit become the limit. With
			// limit 99, Set(150) stores 99.
			if (0 > _num)
				_num = 0;
			else if ((0 < limit) && (_num > limit))
				_num = limit;

			num_ = _num;
		}

		public virtual bool IsCalc(int _num)
		{
			// 成約確認
			int _calc = num + _num;
			// The result must stay within 0..limit. With num 5 and limit 10, +6 gives 11 and -6
			// gives -1, so both fail.
			if (0 <= _calc && limit >= _calc)
				return true;
			return false;
		}

		public virtual bool IsCalcEx(int _num)
		{
			bool _ret = IsCalc(_num);
			SetCalcReason(_ret, _num);
			return _ret;
		}

		public virtual bool Calc(int _num)
		{
			bool _ret = IsCalc(_num);

			// Subtractions apply only when IsCalc passes, but additions always apply and are
			// clamped. With num 8 and limit 10, Calc(5) returns false yet stores 10.
			if ((_ret && (0 > _num)) || (0 <= _num))
			{
				num_ += _num;
				if (num_ > limit)
					num_ = limit;
			}
			return _ret;
		}

		public virtual bool CalcEx(int _num)
		{
			// The count changes first, then the reason text and the action hook reflect the
			// result.
			bool bRet_ = Calc(_num);
			SetCalcReason(bRet_, _num);
			SetCalcAction(bRet_, _num);
			return bRet_;
		}

		protected virtual void SetCalcReason(bool _ret, int _num)
		{
			// A failed nonzero change sets the reason to the item name plus a shortage message
			// (negative amount) or an overflow message (positive amount). Anything else clears the
			// reason.
			if ((false == _ret) && (0 != _num))
			{
				string _sMsg = (0 > _num) ? "たりない" : "あふれ";
				ItemManager.SetReasonText(ip.itemName + _sMsg);
			}
			else
			{
				ItemManager.InitReasonMsg();

			}
		}

		/// <summary>
		/// Empty here, for subclasses to override.
		/// </summary>
		protected virtual void SetCalcAction(bool _ret, int _num)
		{
		}
	}
	
	// ---------------------------------------
	// スタミナ回復ワーク
	[System.Serializable]
	public class StaminaRecoverWork : StackWorkBase
	{
		public StaminaRecoverWork(string _itemID)
			: base(_itemID)
		{
		}

		public override void Init()
		{
			base.Init();
			// Resets limit_ to -1, the same as the base class, so the limit follows stackMax.
			limit_ = -1;
		}
	};

	// ---------------------------------------
	// 召喚チケットワーク
	[System.Serializable]
	public class SummonTicketWork : StackWorkBase
	{
		public SummonTicketWork(string _itemID)
			: base(_itemID)
		{
		}

		public override void Init()
		{
			base.Init();
			limit_ = -1;
		}
	};
}
