using System;

using UnityEngine;

namespace Sollanex
{
	[Serializable]
	/// <summary>
	/// 無料・有料のクリスタルを管理するクラス
	/// </summary>
	public class ECrystalWork
	{
		[SerializeField]
		private StackWorkBase	ecFree_;
		[SerializeField]
		private StackWorkBase	ecToll_;

		public static string ITEM_ID_FREE	{ get { return "ITEM_ID_100001_00"; } }
		public static string ITEM_ID_TOLL	{ get { return "ITEM_ID_100013_00"; } }


		public ECrystalWork()
		{
			ecFree_	= new StackWorkBase(ITEM_ID_FREE);
			ecToll_	= new StackWorkBase(ITEM_ID_TOLL);
		}
		public void Init()
		{
			ecFree.Init();
			ecToll.Init();
		}

		/// <summary>
		/// 所持数
		/// </summary>
		/// <value>The number.</value>
		public int num		{ get { return ecFree.num + ecToll.num; } }
		/// <summary>
		/// マックス
		/// </summary>
		/// <value>The max.</value>
		public int max		{ get { return ecFree.max; } }
		/// <summary>
		/// 獲得制限（無料分のみ）
		/// </summary>
		/// <value>The limit.</value>
		public int limit	{ get { return ecFree.limit; } }
		/// <summary>
		/// ゲーム側に保持している獲得制限値
		/// </summary>
		/// <value>The limit lv.</value>
		public int limitLv	{ get { return ecFree.limitLv; } }
		/// <summary>
		/// ゲームのマスター側の獲得制限値
		/// </summary>
		/// <value>The limit lv max.</value>
		public int limitLvMax	{ get { return ecFree.limitLvMax; } }

		private StackWorkBase	ecFree	{ get { return ecFree_; } }
		private StackWorkBase	ecToll	{ get { return ecToll_; } }

		public int GetNum(string _itemID)
		{
			if ( !IsValidID(_itemID) ){ return 0; }

			if ( ITEM_ID_TOLL == _itemID ){
				return ecToll.num;
			}
			else {
				return ecFree.num;
			}
		}
		public int GetLimit(string _itemID)
		{
			if ( !IsValidID(_itemID) ){ return 0; }

			if ( ITEM_ID_TOLL == _itemID ){
				return ecToll.limit;
			}
			else {
				return ecFree.limit;
			}
		}

		/// <summary>
		/// アイテムの所持数をセットする。<br />
		/// マックスは自動的に調整する
		/// </summary>
		/// <param name="_itemID">Item ID.</param>
		/// <param name="_num">所持数.</param>
		public void Set(string _itemID, int _num)
		{
			if ( !IsValidID(_itemID) ){ return; }

			if ( ITEM_ID_TOLL == _itemID ){
				ecToll.Set(_num);
			}
			else {
				ecFree.Set(_num);
			}
		}

		/// <summary>
		/// 指定した計算、足し算・引き算が可能かどうかチェックする
		/// </summary>
		/// <returns><c>true</c>, if can was calced, <c>false</c> otherwise.</returns>
		/// <param name="_itemID">Item ID.</param>
		/// <param name="_num">Number.</param>
		public bool IsCalc(string _itemID, int _num)
		{
			if ( !IsValidID(_itemID) ){ return false; }

			// 有料分の上限チェック
			if ( ITEM_ID_TOLL == _itemID && 0 < _num && ecToll.num + _num > ecToll.limit ){ return false; }

			// The combined total of free and paid must stay between 0 and the free limit.
			int		sum	= num + _num;

			if ( 0 <= sum && sum <= limit ){
				return true;
			}

			return false;
		}
		/// <summary>
		/// 指定した計算、足し算・引き算が可能かどうかチェックする。<br />
		/// アイテムの説明に常時表示することを目的とした区分け
		/// </summary>
		/// <returns><c>true</c>, if can was calced ex, <c>false</c> otherwise.</returns>
		/// <param name="_itemID">Item ID.</param>
		/// <param name="_num">Number.</param>
		public bool IsCalcEx(string _itemID, int _num)
		{
			bool	ret	= IsCalc(_itemID, _num);

			SetCalcReason(ret, _itemID, _num);

			return ret;
		}

		/// <summary>
		/// 指定した計算ができれば、足し算・引き算をする
		/// </summary>
		/// <returns><c>true</c>, if can was calced, <c>false</c> otherwise.</returns>
		/// <param name="_num">Number.</param>
		public bool Calc(string _itemID, int _num)
		{
			if ( !IsValidID(_itemID) ){ return false; }

			bool		ret = IsCalc(_itemID, _num);
			// Additions are always applied, even when IsCalc fails. Subtractions are applied only
			// when allowed.
			if ( (ret && 0 > _num) || 0 <= _num ){
				if ( 0 <= _num ){
					if ( ITEM_ID_TOLL == _itemID ){
						ecToll.Calc(_num);
					}
					else {
						ecFree.Calc(_num);
					}
				}
				else {
					// Free crystals are spent first and paid ones cover the rest. For example,
					// spending 30 with 20 free gives 20 from free and 10 from paid.
					int		_numFree	= (-_num <= ecFree.num) ? _num : -ecFree.num;
					int		_numToll	= (_numFree > _num) ? _num - _numFree : 0;

					ecFree.Calc(_numFree);
					ecToll.Calc(_numToll);
				}
			}

			return 	ret;
		}
		/// <summary>
		/// 指定した計算ができれば、足し算・引き算をする
		/// </summary>
		/// <returns><c>true</c>, if can was calced, <c>false</c> otherwise.</returns>
		/// <param name="_num">Number.</param>
		public virtual bool CalcEx(string _itemID, int _num)
		{
			bool		ret = Calc(_itemID, _num);

			SetCalcReason(ret, _itemID, _num);
			SetCalcAction(ret, _itemID, _num);

			return ret;
		}

		// 何故出来ないかのメッセージをセットする
		private void SetCalcReason(bool _ret, string _itemID, int _num)
		{
			if ( ! _ret && _num != 0 ){
				string			word	= (0 > _num) ? "たりない" : "あふれ";
				// The paid item name is used only for an overflow of paid crystals; every other
				// case names the free item.
				ItemParamData	ip		= (0 <= _num && ITEM_ID_TOLL == _itemID) ? ecToll.ip : ecFree.ip;
				ItemManager.SetReasonText(ip.itemName + word);
			}
			else {
				ItemManager.InitReasonMsg();
			}
		}

		// アクション系関わる処理
		private void SetCalcAction(bool _ret, string _itemID, int _num)
		{
		}

		private bool IsValidID(string _itemID)
		{
			return (ITEM_ID_FREE == _itemID || ITEM_ID_TOLL == _itemID);
		}

		public void DebugInit()
		{
			ecFree.Calc(2000);
		}
	}
}
