/*
 * Holds one item entry as a category, a name, a base count, a bonus count and an extra integer,
 * and answers simple queries about them. Every constructor and Init write through Set, so all five
 * values are assigned in one place; outside code can only change them by calling Set or Init
 * again.
 */
using UnityEngine;
using System;

namespace Sollanex
{
	///--------------------------------------------------------------------------------
	///	アイテム情報
	///--------------------------------------------------------------------------------
	[Serializable]
	public class ItemData {
		public ItemData() { Init(); }
		/// <summary>
		/// Copies the source's base and bonus counts separately rather than the summed num, so
		/// IsBonus still gives the same answer on the copy.
		/// </summary>
		public ItemData(ItemData _src) {
			Set(_src.cate,
				_src.idName,
				_src.numOrg,
				_src.numBonus,
				_src.extendedData);
		}
		public ItemData(ItemCategoryType.ID _cate,
						string _idName,
						int _num, int _numBonus,
						int _extendedData = 0) {
			Set(_cate, _idName, _num, _numBonus, _extendedData);
		}

		//----------------------------------
		/** 初期化 */
		//----------------------------------
		public void Init() {
			// CATE_NULL is what IsNull tests for, and extendedData falls back to 0 here.
			Set(ItemCategoryType.ID.CATE_NULL,
				string.Empty,
				0,
				0);
		}
		//----------------------------------
		/** セット */
		//----------------------------------
		public void Set(ItemCategoryType.ID _cate,
						string _idName,
						int _num, int _numBonus,
						int _extendedData = 0) {
			cate = _cate;
			idName = _idName;
			numOrg = _num;
			numBonus = _numBonus;
			extendedData = _extendedData;
		}
		//----------------------------------
		/** カテゴリIDを保持しているか */
		//----------------------------------
		public bool ContainsCate(ItemCategoryType.ID _cate) {
			return (cate == _cate);
		}
		//----------------------------------
		/** 種類名を保持しているか */
		//----------------------------------
		public bool ContainsIDName(string _idName) {
			return (idName == _idName);
		}
		//----------------------------------
		/** ボーナスを保持しているか */
		//----------------------------------
		public bool IsBonus() {
			// Only a positive bonus counts, so a bonus of zero or below gives false.
			return (0 < numBonus);
		}
		//----------------------------------
		/** Null判定 */
		//----------------------------------
		public bool IsNull() {
			return cate == ItemCategoryType.ID.CATE_NULL;
		}

		public ItemCategoryType.ID cate { get; private set; }
		public int numOrg { get; private set; }
		public int numBonus { get; private set; }
		public int num {
			get {
				// The total is computed on each read, e.g. base 3 plus bonus 2 gives 5.
				return numOrg + numBonus;
			}
		}
		public string idName { get; private set; }
		public int extendedData { get; private set; }

		//----------------------------------
		/** 複製 */
		//----------------------------------
		public ItemData Clone() {
			// Every member is an enum, an int or an immutable string, so this field-by-field copy
			// shares nothing that either instance can change.
			return (ItemData)MemberwiseClone();
		}
	}
}
