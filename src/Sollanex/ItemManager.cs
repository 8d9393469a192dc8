/*
 * Routes item and currency changes through one static entry point, picking the Work store that
 * owns a category and forwarding a signed amount to it. Callers can ask IsCalcEx whether a change
 * fits, then apply it with CalcEx using the same category, ID and amount; both use the same
 * category switch, so the check and the change reach the same store. Bag-held categories are
 * counted as individual card or item objects, while currencies and stack items are kept as numbers
 * inside their own stores. A separate group of static fields holds the latest reason why something
 * could not be obtained, read through the reason properties.
 */
namespace Sollanex
{
	public static class ItemManager
	{
		/// <summary>
		/// カード名取得.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <param name="_idName">アイテムID名</param>
		/// <returns>カード名</returns>
		public static string GetCardName(ItemCategoryType.ID _cate, string _idName)
		{
			// Cards and other items live in separate master tables, so the category decides which
			// lookup supplies the display name.
			if(_cate == ItemCategoryType.ID.CATE_CARD)
			{
				CardParamData param = CardDataManager.GetCardParam(_idName);
				return param.cardName;
			}
			// Any category other than CATE_CARD, currencies included, is looked up in the item
			// table by the same ID.
			ItemParamData param2 = ItemDataManager.GetItemParam(_idName);
			return param2.itemName;
		}

		/// <summary>
		/// バッグ追加アイテム.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <returns>バッグ追加アイテムフラグ</returns>
		public static bool IsAddBagItem(ItemCategoryType.ID _cate)
		{
			// Only the category table decides this; no item ID is consulted.
			return ItemCategoryType.ID_TO_ISADDBAG_IMP(_cate);
		}

		/// <summary>
		/// 確認消滅.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <param name="_id">ID</param>
		/// <returns>true:あり false:なし</returns>
		public static bool IsDisapCheck(ItemCategoryType.ID _cate, string _id)
		{
			if(_cate.Equals(ItemCategoryType.ID.CATE_CARD) == true)
			{
				// Any nonzero disapCheck value counts as needing confirmation, so both 1 and 2,
				// the two values with texts in GetDisapCheckText, give true.
				return (CardDataManager.GetCardParam(_id).disapCheck == 0) ? false : true;
			}
			return (ItemDataManager.GetItemParam(_id).disapCheck == 0) ? false : true;
		}

		/// <summary>
		/// 確認消滅テキスト取得.
		/// </summary>
		/// <param name="_disapCheck">確認消滅フラグ</param>
		/// <returns>確認消滅テキスト</returns>
		public static string GetDisapCheckText(int _disapCheck)
		{
			// Only 1 and 2 have a warning text; 0 and every other value fall through to an empty
			// string.
			switch(_disapCheck)
			{
				case 1: return SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_DISAP_CHECK_1", MsgType.ID.MSG_TYPE_SYSTEM);
				case 2: return SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_WARNING_DISAP_CHECK_2", MsgType.ID.MSG_TYPE_SYSTEM);
				default: break;
			}
			return string.Empty;
		}



		/// <summary>
		/// ファントムレベルテキスト取得.
		/// </summary>
		/// <param name="_cwb">カードワーク</param>
		/// <returns>ファントムレベルテキスト カード以外は空文字</returns>
		public static string GetPhantomLvText(CardWork_Base _cwb)
		{
			// Null references and empty works (IsNull) return before the cast, so the cast only
			// sees a real work.
			if(_cwb == null || _cwb.IsNull() == true)
			{
				return string.Empty;
			}
			// Item works share the CardWork_Base base but are not CardWork, so the as cast yields
			// null for them and they get an empty string.
			CardWork cw = _cwb as CardWork;
			if(cw == null)
			{
				// カード以外は空文字で返す
				return string.Empty;
			}

			// The text is the localized level label, a dot, then the level number; level 12 gives
			// the label followed by ".12".
			string lvText = SolviVik.MsgManager.GetText("MSG_ID_SYS_CARD_STAT_LV", MsgType.ID.MSG_TYPE_SYSTEM) + ".";
			lvText += cw.lv.ToString();

			// For limit-level cards the whole string, label included, is wrapped in the
			// CARD_STAT_LV_LIMIT color.
			if(cw.isLimitLv == true)
			{
				lvText = SolviVik.MsgManager.AddColor(lvText, SolviVik.SysColor.TYPE.CARD_STAT_LV_LIMIT);
			}

			return lvText;
		}

		/// <summary>
		/// コアのEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcCoreEx(int _calc)
		{
			// Each Is/Calc pair from here forwards the signed amount to the same Work store: the
			// Is form asks whether the change would be accepted, the other applies it and reports
			// success. Limits and negative amounts are judged by that store, not here.
			return Work.core.IsCalcEx(_calc);
		}

		/// <summary>
		/// コアのEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcCoreEx(int _calc)
		{
			return Work.core.CalcEx(_calc);
		}

		/// <summary>
		/// エクリスのEX加算判定.
		/// </summary>
		/// <param name="_itemID">アイテムID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcECrystalEx(string _itemID, int _calc)
		{
			// Crystals are addressed by item ID within their store, unlike the single-count
			// currencies around them.
			return Work.eCrystal.IsCalcEx(_itemID, _calc);
		}

		/// <summary>
		/// エクリスのEX加算/減算.
		/// </summary>
		/// <param name="_itemID">アイテムID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcECrystalEx(string _itemID, int _calc)
		{
			return Work.eCrystal.CalcEx(_itemID, _calc);
		}

		/// <summary>
		/// スタミナのEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcStaminaEx(int _calc)
		{
			return Work.stamina.IsCalcEx(_calc);
		}

		/// <summary>
		/// スタミナのEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcStaminaEx(int _calc)
		{
			return Work.stamina.CalcEx(_calc);
		}

		/// <summary>
		/// ギルドポイントのEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcGuildPointEx(int _calc)
		{
			return Work.guildPoint.IsCalcEx(_calc);
		}

		/// <summary>
		/// ギルドポイントのEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcGuildPointEx(int _calc)
		{
			return Work.guildPoint.CalcEx(_calc);
		}

		/// <summary>
		/// レイドポイント（協力クエポイント）のEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcRaidPointEx(int _calc)
		{
			return Work.raidPoint.IsCalcEx(_calc);
		}

		/// <summary>
		/// レイドポイント（協力クエポイント）のEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcRaidPointEx(int _calc)
		{
			return Work.raidPoint.CalcEx(_calc);
		}

		/// <summary>
		/// 赤いコアのEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcRedCoreEx(int _calc)
		{
			return Work.redCore.IsCalcEx(_calc);
		}

		/// <summary>
		/// 赤いコアのEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcRedCoreEx(int _calc)
		{
			return Work.redCore.CalcEx(_calc);
		}

		/// <summary>
		/// 銀のコアのEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcSilverCoreEx(int _calc)
		{
			return Work.silverCore.IsCalcEx(_calc);
		}

		/// <summary>
		/// 銀のコアのEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcSilverCoreEx(int _calc)
		{
			return Work.silverCore.CalcEx(_calc);
		}

		/// <summary>
		/// スタックアイテムのEX加算判定.
		/// </summary>
		/// <param name="_itemID">アイテムID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcStackItemEx(string _itemID, int _calc)
		{
			// Stack items use the store's Num-suffixed methods and need the item ID to pick which
			// stack changes.
			return Work.stackItem.IsCalcExNum(_itemID, _calc);
		}

		/// <summary>
		/// スタックアイテムのEX加算/減算.
		/// </summary>
		/// <param name="_itemID">アイテムID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcStackItemEx(string _itemID, int _calc)
		{
			return Work.stackItem.CalcExNum(_itemID, _calc);
		}


		/// <summary>
		/// アリーナ ポイントEXの 加算可能判定.
		/// </summary>
		/// <param name="_calc"> 加減値. </param>
		/// <returns> trueなら 成功 falseならば 失敗. </returns>
		public static bool IsCalcArenaPointEx(int _calc)
		{
		    return Work.arenaPoint.IsCalcEx(_calc);
		}

		/// <summary>
		/// アリーナ ポイントEXの 加算を行います.
		/// </summary>
		/// <param name="_calc"> 加減値. </param>
		/// <returns> trueなら 成功 falseならば 失敗. </returns>
		public static bool CalcArenaPointEx(int _calc)
		{
		    return Work.arenaPoint.CalcEx(_calc);
		}

		/// <summary>
		/// カードのEX加算判定.
		/// </summary>
		/// <param name="_cwb">カードワーク基底</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool IsCalcCardEx(CardWork_Base _cwb)
		{
			// The category stored on the work, not its runtime type, picks the branch. The as cast
			// has static type CardWork or ItemWork, so overload resolution calls the typed
			// overload below instead of this one again. If the category and the actual type
			// disagree, the cast yields null and that null is passed on.
			if(_cwb.cate.Equals(ItemCategoryType.ID.CATE_CARD))
			{
				return IsCalcCardEx(_cwb as CardWork);
			}
			return IsCalcItemEx(_cwb as ItemWork);
		}

		/// <summary>
		/// カードのEX加算/減算.
		/// </summary>
		/// <param name="_cwb">カードワーク基底</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcCardEx(CardWork_Base _cwb)
		{
			// Same dispatch as IsCalcCardEx(CardWork_Base), ending in bag.Add instead of
			// bag.IsAdd.
			if(_cwb.cate.Equals(ItemCategoryType.ID.CATE_CARD))
			{
				return CalcCardEx(_cwb as CardWork);
			}
			return CalcItemEx(_cwb as ItemWork);
		}

		/// <summary>
		/// カードのバッグ追加判定.
		/// </summary>
		/// <param name="_cw">カードワーク</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool IsCalcCardEx(CardWork _cw)
		{
			// Cards and items share one bag, so the same IsAdd and Add decide space for either
			// type.
			return Work.bag.IsAdd(_cw);
		}

		/// <summary>
		/// カードのバッグ追加/削除.
		/// </summary>
		/// <param name="_cw">カードワーク</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcCardEx(CardWork _cw)
		{
			// The overloads taking a single work carry no count: each call passes exactly one
			// object to the bag.
			return Work.bag.Add(_cw);
		}

		/// <summary>
		/// アイテムのバッグ追加判定.
		/// </summary>
		/// <param name="_iw">アイテムワーク</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool IsCalcItemEx(ItemWork _iw)
		{
			return Work.bag.IsAdd(_iw);
		}

		/// <summary>
		/// アイテムのバッグ追加/削除.
		/// </summary>
		/// <param name="_iw">アイテムワーク</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcItemEx(ItemWork _iw)
		{
			return Work.bag.Add(_iw);
		}

		/// <summary>
		/// カード・アイテムの加算・減算.
		/// </summary>
		/// <param name="_cate">カテゴリー</param>
		/// <param name="_id">ID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool IsCalcCardEx(ItemCategoryType.ID _cate, string _id, int _calc)
		{
			// A negative amount means removal, and the check passes only if the bag holds at least
			// that many matching entries. Example: _calc -3 with 2 matching entries gives 3 > 2,
			// so false; with 3 or more entries it falls through to true.
			if(0 > _calc)
			{
				// 初期値取得
				System.Collections.Generic.List<CardWork_Base> lst = Work.bag.GetItemList(_cate, _id, true);

				// 足りなければ終了
				if(-_calc > lst.Count)
				{
					return false;
				}
			}
			else
			{
				// 加算
				return Work.bag.IsAdd(_calc);
			}

			// Reached only for negative amounts the bag can cover. Zero and positive amounts have
			// already returned the bag's answer, and only the count is passed to IsAdd, not the
			// category or ID.
			return true;
		}

		/// <summary>
		/// カード・アイテムの加算・減算.
		/// </summary>
		/// <param name="_cate">カテゴリー</param>
		/// <param name="_id">ID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcCardEx(ItemCategoryType.ID _cate, string _id, int _calc)
		{
			// 減算
			if(0 > _calc)
			{
				// 初期値取得
				System.Collections.Generic.List<CardWork_Base> lst = Work.bag.GetItemList(_cate, _id, true);

				// 足りていれば削除
				if(-_calc <= lst.Count)
				{
					// Removes the first -_calc entries in list order; with _calc -2 and five
					// matching entries, lst[0] and lst[1] are removed and the other three stay.
					for(int i = 0; i < -_calc; i++)
					{
						Work.bag.Remove(lst[i]);
					}
					return true;
				}
				// Nothing is removed when the bag holds fewer matching entries than requested, so
				// removal is all or nothing.
				return false;
			}

			// カード
			if(_cate.Equals(ItemCategoryType.ID.CATE_CARD) == true)
			{
				// Zero and positive amounts reach here; zero adds nothing and only reports the bag
				// state. For both cards and items the final result is isBagCountMaxOrLess, read
				// after the new entries are already in the bag, so a false result does not take
				// the added entries back out.
				CardParamData pm = CardDataManager.GetCardParam(_id);
				// A card ID whose master data is empty (IsNull) stops before anything is added.
				if(pm.IsNull() == true)
				{
					return false;
				}

				// カード個数分回す
				for(int i = 0; i < _calc; i++)
				{
					// One new CardWork is built per unit, so _calc 3 adds three separate bag
					// entries rather than one entry with a count of three.
					CardWork cw = new CardWork(_id, 0, -1, 0);
					Work.bag.Add(cw);
				}
			}

			// アイテム
			else
			{
				ItemParamData pm = ItemDataManager.GetItemParam(_id);
				if(pm.IsNull() == true)
				{
					return false;
				}
				// Items whose master data is not marked isAddBag are refused, and no entries are
				// created for them.
				if(pm.isAddBag == false)
				{
					return false;
				}

				// カード個数分回す
				for(int i = 0; i < _calc; i++)
				{
					// As with cards, each unit becomes its own ItemWork entry in the bag.
					ItemWork iw = new ItemWork(_id);
					Work.bag.Add(iw);
				}
			}

			// 上限以上判定
			return Work.bag.isBagCountMaxOrLess;
		}

		/// <summary>
		/// 経験値のEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool IsCalcExpEx(int _calc)
		{
			// The amount is ignored: any change is accepted while the rank is below its maximum
			// and refused once isRankMax is set.
			return Work.exp.isRankMax == false;
		}

		/// <summary>
		/// 経験値の加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool CalcExpEx(int _calc)
		{
			return Work.exp.Calc(_calc);
		}

		/// <summary>
		/// バッグ拡張のEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool IsCalcExpandBagEx(int _calc)
		{
			// マイナス値はダメ
			if(0 > _calc)
			{
				return false;
			}
			// The new level must stay strictly below bagHaveLvMax: with bagHaveLv 3 and a max of
			// 5, _calc 1 gives 4 and passes, while _calc 2 gives 5 and fails.
			int calc_num = Work.bag.bagHaveLv + _calc;

			// 拡張数オーバー
			if(calc_num >= Work.bag.bagHaveLvMax)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// バッグ拡張のEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool CalcExpandBagEx(int _calc)
		{
			bool ret = IsCalcExpandBagEx(_calc);
			// 判定がtrueだったか 加減値がプラスの時は拡張する
			if(ret || 0 < _calc)
			{
				// IncBagHaveLv runs once per unit, so _calc 2 raises the bag level by two steps;
				// the returned value is the result of the check above.
				for(int i = 0; i < _calc; i++)
				{
					Work.bag.IncBagHaveLv();
				}
			}
			return ret;
		}

		/// <summary>
		/// デッキセット拡張のEX加算判定.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool IsCalcExpandDeckEx(int _calc)
		{
			// マイナス値はダメ
			if(0 > _calc)
			{
				return false;
			}
			// Unlike the bag check, reaching the maximum exactly is allowed: deckSetCount 3 with a
			// max of 5 and _calc 2 gives 5, which is not greater than 5, so true; _calc 3 gives 6
			// and fails.
			int calc_num = Work.bag.deckSetCount + _calc;

			// 拡張数オーバー
			if(calc_num > Work.bag.deckSetCountMax)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// デッキセット拡張のEX加算/減算.
		/// </summary>
		/// <param name="_calc">加減値</param>
		/// <returns>true:経験値あり false:経験値加減算なし</returns>
		public static bool CalcExpandDeckEx(int _calc)
		{
			bool ret = IsCalcExpandDeckEx(_calc);
			// 判定がtrueだったか 加減値がプラスの時は拡張する
			if(ret || 0 < _calc)
			{
				for(int i = 0; i < _calc; i++)
				{
					// Each unit appends one deck set through AddNewDeckSet, so the count grows by
					// _calc.
					Work.bag.AddNewDeckSet();
				}
			}
			return ret;
		}

		/// <summary>
		/// 加算・減算可能かどうか.
		/// </summary>
		/// <param name="_cate">カテゴリー</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:OK false:NG</returns>
		public static bool IsCalcEx(ItemCategoryType.ID _cate, int _calc)
		{
			// These categories need an item ID to pick a crystal or a stack, so this ID-less
			// overload refuses them instead of dispatching with a null ID.
			if(_cate.Equals(ItemCategoryType.ID.CATE_CRYSTAL) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_STAMINA_RECOVERY) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD_FRAGMENT) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_SUMMON_TICKET) == true)
			{
				return false;
			}
			// A null ID skips the master data lookups and reaches the category switch with no ID.
			return IsCalcEx(_cate, null, _calc);
		}

		/// <summary>
		/// 加算・減算可能かどうか.
		/// </summary>
		/// <param name="_cate">カテゴリー</param>
		/// <param name="_id">アイテムID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:OK false:NG</returns>
		public static bool IsCalcEx(ItemCategoryType.ID _cate, string _id, int _calc)
		{
			if(_id != null)
			{
				if(_cate.Equals(ItemCategoryType.ID.CATE_CARD) == true)
				{
					CardParamData param = CardDataManager.GetCardParam(_id);
				}
				else
				{
					ItemParamData param = ItemDataManager.GetItemParam(_id);
				}
			}

			// Any category without a case falls to the final false, so an unlisted category is
			// never reported as changeable.
			switch(_cate)
			{
				case ItemCategoryType.ID.CATE_CORE: return IsCalcCoreEx(_calc);
				case ItemCategoryType.ID.CATE_CRYSTAL: return IsCalcECrystalEx(_id, _calc);
				case ItemCategoryType.ID.CATE_STAMINA: return IsCalcStaminaEx(_calc);
				case ItemCategoryType.ID.CATE_GUILD_POINT: return IsCalcGuildPointEx(_calc);
				case ItemCategoryType.ID.CATE_RAID_POINT: return IsCalcRaidPointEx(_calc);
				case ItemCategoryType.ID.CATE_RED_CORE: return IsCalcRedCoreEx(_calc);
				case ItemCategoryType.ID.CATE_SILVER_CORE: return IsCalcSilverCoreEx(_calc);
				case ItemCategoryType.ID.CATE_STAMINA_RECOVERY: return IsCalcStackItemEx(_id, _calc);
				case ItemCategoryType.ID.CATE_CARD_FRAGMENT: return IsCalcStackItemEx(_id, _calc);
				case ItemCategoryType.ID.CATE_ARENA_POINT: return IsCalcArenaPointEx(_calc);
				case ItemCategoryType.ID.CATE_SUMMON_TICKET: return IsCalcStackItemEx(_id, _calc);
				// The four bag-held categories share IsCalcCardEx with category and ID, which
				// counts matching entries for removals and asks the bag for space when adding.
				case ItemCategoryType.ID.CATE_CARD: return IsCalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_EXP_ITEM: return IsCalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_EQUIP: return IsCalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_EVOLVE: return IsCalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_RANK_EXP: return IsCalcExpEx(_calc);
				case ItemCategoryType.ID.CATE_EXPAND_BAG: return IsCalcExpandBagEx(_calc);
				case ItemCategoryType.ID.CATE_EXPAND_DECK: return IsCalcExpandDeckEx(_calc);
				default: break;
			}
			return false;
		}

		/// <summary>
		///  アイテムクラスを渡して 加算・減算.
		/// </summary>
		/// <param name="_item">アイテム</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcEx(ItemData _item)
		{
			// A null item or an empty one (IsNull) fails before any store is touched; otherwise
			// its num is used as the signed amount, so a negative num removes.
			if (_item == null || _item.IsNull() == true)
			{
				return false;
			}

			return CalcEx(_item.cate, _item.idName, _item.num);
		}


		/// <summary>
		/// 加算・減算。
		/// </summary>
		/// <param name="_cate">カテゴリー</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcEx(ItemCategoryType.ID _cate, int _calc)
		{
			// Every category that needs an ID, whether to pick a crystal or stack or to build a
			// card or item entry, is refused by this ID-less overload.
			if(_cate.Equals(ItemCategoryType.ID.CATE_CRYSTAL) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_STAMINA_RECOVERY) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD_FRAGMENT) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EXP_ITEM) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EQUIP) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EVOLVE) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_SUMMON_TICKET) == true)
			{
				return false;
			}
			return CalcEx(_cate, null, _calc);
		}

		/// <summary>
		/// 加算・減算.
		/// </summary>
		/// <param name="_cate">カテゴリー</param>
		/// <param name="_id">アイテムID</param>
		/// <param name="_calc">加減値</param>
		/// <returns>true:成功 false:失敗</returns>
		public static bool CalcEx(ItemCategoryType.ID _cate, string _id, int _calc)
		{
			if(_id != null)
			{
				if(_cate.Equals(ItemCategoryType.ID.CATE_CARD) == true)
				{
					CardParamData param = CardDataManager.GetCardParam(_id);
				}
				else
				{
					ItemParamData param = ItemDataManager.GetItemParam(_id);
				}
			}

			// Same category mapping as in IsCalcEx, so a check and a change with identical
			// arguments go to the same store; unlisted categories return false.
			switch(_cate)
			{
				case ItemCategoryType.ID.CATE_CORE: return CalcCoreEx(_calc);
				case ItemCategoryType.ID.CATE_CRYSTAL: return CalcECrystalEx(_id, _calc);
				case ItemCategoryType.ID.CATE_STAMINA: return CalcStaminaEx(_calc);
				case ItemCategoryType.ID.CATE_GUILD_POINT: return CalcGuildPointEx(_calc);
				case ItemCategoryType.ID.CATE_RAID_POINT: return CalcRaidPointEx(_calc);
				case ItemCategoryType.ID.CATE_RED_CORE: return CalcRedCoreEx(_calc);
				case ItemCategoryType.ID.CATE_SILVER_CORE: return CalcSilverCoreEx(_calc);
				case ItemCategoryType.ID.CATE_STAMINA_RECOVERY: return CalcStackItemEx(_id, _calc);
				case ItemCategoryType.ID.CATE_CARD_FRAGMENT: return CalcStackItemEx(_id, _calc);
				case ItemCategoryType.ID.CATE_ARENA_POINT: return CalcArenaPointEx(_calc);
				case ItemCategoryType.ID.CATE_SUMMON_TICKET: return CalcStackItemEx(_id, _calc);
				// Bag-held categories go through CalcCardEx with category and ID, which removes
				// existing entries for negative amounts or builds new ones for positive amounts.
				case ItemCategoryType.ID.CATE_CARD: return CalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_EXP_ITEM: return CalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_EQUIP: return CalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_EVOLVE: return CalcCardEx(_cate, _id, _calc);
				case ItemCategoryType.ID.CATE_RANK_EXP: return CalcExpEx(_calc);
				case ItemCategoryType.ID.CATE_EXPAND_BAG: return CalcExpandBagEx(_calc);
				case ItemCategoryType.ID.CATE_EXPAND_DECK: return CalcExpandDeckEx(_calc);
				default: break;
			}
			return false;
		}

		//*******************************************
		// 入手不可の理由取得用
		//*******************************************
		/** ID */
		private static MsgType.ID reasonMsgType_ = MsgType.ID.MSG_TYPE_NULL;
		/// <summary>
		/// These fields hold the latest reason something could not be obtained and stay set until
		/// another Set call or InitReasonMsg replaces them. The defaults are the NULL message type,
		/// an empty ID and a null text.
		/// </summary>
		private static string reasonMsgID_ = string.Empty;
		private static string reasonText_ = null;

		/// <summary>
		/// ID.
		/// </summary>
		public static MsgType.ID reasonMsgType
		{
			get { return reasonMsgType_; }
		}
		public static string reasonMsgID
		{
			get { return reasonMsgID_; }
		}
		/// <summary>
		/// テキスト.
		/// </summary>
		public static string reasonText
		{
			get { return reasonText_; }
		}

		/// <summary>
		/// メッセージデータ初期化.
		/// </summary>
		public static void InitReasonMsg()
		{
			// Restores the defaults, so reasonText reads null until a new reason is set.
			reasonMsgType_	= MsgType.ID.MSG_TYPE_NULL;
			reasonMsgID_	= string.Empty;
			reasonText_		= null;
		}

		/// <summary>
		/// メッセージデータセット.
		/// </summary>
		/// <param name="_msgID">メッセージID</param>
		/// <param name="_msgType">メッセージタイプ</param>
		public static void SetReasonMsg(string _msgID, MsgType.ID _msgType)
		{
			// 初期化
			InitReasonMsg();

			// A null message ID is stored as an empty string, so reasonMsgID does not return null
			// after this call.
			reasonMsgID_	= (_msgID != null) ? _msgID : string.Empty;
			reasonMsgType_	= _msgType;
			// The text is fetched through the properties, which at this point return the ID and
			// type stored on the two lines above.
			reasonText_ = SolviVik.MsgManager.GetText(reasonMsgID, reasonMsgType);
		}

		/// <summary>
		/// メッセージテキストセット.
		/// </summary>
		/// <param name="_msgText">メッセージテキスト</param>
		public static void SetReasonText(string _msgText)
		{
			// 初期化
			InitReasonMsg();

			// テキストセット
			reasonText_ = _msgText;
		}

		/// <summary>
		/// アイテムの数を取得.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <returns>アイテムの数</returns>
		public static int GetNum(ItemCategoryType.ID _cate)
		{
			// The same ID-needing categories that CalcEx refuses give 0 here instead of being
			// looked up with a null ID.
			if(_cate.Equals(ItemCategoryType.ID.CATE_CRYSTAL) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_STAMINA_RECOVERY) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD_FRAGMENT) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EXP_ITEM) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EQUIP) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EVOLVE) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_SUMMON_TICKET) == true)
			{
				return 0;
			}
			return GetNum(_cate, null);
		}

		/// <summary>
		/// アイテムの数を取得.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <param name="_id">ID</param>
		/// <returns>アイテムの数</returns>
		public static int GetNum(ItemCategoryType.ID _cate, string _id)
		{
			if(_id != null)
			{
				if(_cate.Equals(ItemCategoryType.ID.CATE_CARD) == true)
				{
					CardParamData param = CardDataManager.GetCardParam(_id);
				}
				else
				{
					ItemParamData param = ItemDataManager.GetItemParam(_id);
				}
			}

			// Currencies report their stored num, stack categories ask the stack store by ID, bag
			// categories count matching bag entries, and the expansion categories report the
			// current bag level or deck set count. CATE_RANK_EXP has no case here and so reads 0.
			switch(_cate)
			{
				case ItemCategoryType.ID.CATE_CORE: return Work.core.num;
				case ItemCategoryType.ID.CATE_CRYSTAL: return Work.eCrystal.num;
				case ItemCategoryType.ID.CATE_STAMINA: return Work.stamina.num;
				case ItemCategoryType.ID.CATE_GUILD_POINT: return Work.guildPoint.num;
				case ItemCategoryType.ID.CATE_RAID_POINT: return Work.raidPoint.num;
				case ItemCategoryType.ID.CATE_RED_CORE: return Work.redCore.num;
				case ItemCategoryType.ID.CATE_SILVER_CORE: return Work.silverCore.num;
				case ItemCategoryType.ID.CATE_STAMINA_RECOVERY: return Work.stackItem.GetNum(_id);
				case ItemCategoryType.ID.CATE_CARD_FRAGMENT: return Work.stackItem.GetNum(_id);
				case ItemCategoryType.ID.CATE_ARENA_POINT: return Work.arenaPoint.num;
				case ItemCategoryType.ID.CATE_SUMMON_TICKET: return Work.stackItem.GetNum(_id);
				case ItemCategoryType.ID.CATE_CARD: return Work.bag.GetItemList(_cate, _id).Count;
				case ItemCategoryType.ID.CATE_EXP_ITEM: return Work.bag.GetItemList(_cate, _id).Count;
				case ItemCategoryType.ID.CATE_EQUIP: return Work.bag.GetItemList(_cate, _id).Count;
				case ItemCategoryType.ID.CATE_EVOLVE: return Work.bag.GetItemList(_cate, _id).Count;
				case ItemCategoryType.ID.CATE_EXPAND_BAG: return Work.bag.bagHaveLv;
				case ItemCategoryType.ID.CATE_EXPAND_DECK: return Work.bag.deckSetCount;
				default: break;
			}
			return 0;
		}

		/// <summary>
		/// アイテム取得上限値を取得.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <returns>アイテムの数</returns>
		public static int GetLimitNum(ItemCategoryType.ID _cate)
		{
			if(_cate.Equals(ItemCategoryType.ID.CATE_CRYSTAL) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_STAMINA_RECOVERY) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD_FRAGMENT) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_CARD) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EXP_ITEM) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EQUIP) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_EVOLVE) == true
			|| _cate.Equals(ItemCategoryType.ID.CATE_SUMMON_TICKET) == true)
			{
				return 0;
			}
			return GetLimitNum(_cate, null);
		}

		/// <summary>
		/// アイテム取得上限値を取得.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <param name="_id">ID</param>
		/// <returns>アイテムの数</returns>
		public static int GetLimitNum(ItemCategoryType.ID _cate, string _id)
		{
			if(_id != null)
			{
				if(_cate.Equals(ItemCategoryType.ID.CATE_CARD) == true)
				{
					CardParamData param = CardDataManager.GetCardParam(_id);
				}
				else
				{
					ItemParamData param = ItemDataManager.GetItemParam(_id);
				}
			}

			// Mostly mirrors GetNum: all four bag categories share bagCountLimit rather than a
			// per-ID limit, crystals report eCrystal.max, and the expansion categories report the
			// maximum bag level or deck set count. CATE_RANK_EXP again falls through to 0.
			switch(_cate)
			{
				case ItemCategoryType.ID.CATE_CORE: return Work.core.limit;
				case ItemCategoryType.ID.CATE_CRYSTAL: return Work.eCrystal.max;
				case ItemCategoryType.ID.CATE_STAMINA: return Work.stamina.limit;
				case ItemCategoryType.ID.CATE_GUILD_POINT: return Work.guildPoint.limit;
				case ItemCategoryType.ID.CATE_RAID_POINT: return Work.raidPoint.limit;
				case ItemCategoryType.ID.CATE_RED_CORE: return Work.redCore.limit;
				case ItemCategoryType.ID.CATE_SILVER_CORE: return Work.silverCore.limit;
				// Each stack item carries its own limit, taken from the stack the store returns
				// for this ID.
				case ItemCategoryType.ID.CATE_STAMINA_RECOVERY: return Work.stackItem.GetStackItem(_id).limit;
				case ItemCategoryType.ID.CATE_CARD_FRAGMENT: return Work.stackItem.GetStackItem(_id).limit;
				case ItemCategoryType.ID.CATE_ARENA_POINT: return Work.arenaPoint.limit;
				case ItemCategoryType.ID.CATE_SUMMON_TICKET: return Work.stackItem.GetStackItem(_id).limit;			
				case ItemCategoryType.ID.CATE_CARD: return Work.bag.bagCountLimit;
				case ItemCategoryType.ID.CATE_EXP_ITEM: return Work.bag.bagCountLimit;
				case ItemCategoryType.ID.CATE_EQUIP: return Work.bag.bagCountLimit;
				case ItemCategoryType.ID.CATE_EVOLVE: return Work.bag.bagCountLimit;
				case ItemCategoryType.ID.CATE_EXPAND_BAG: return Work.bag.bagHaveLvMax;
				case ItemCategoryType.ID.CATE_EXPAND_DECK: return Work.bag.deckSetCountMax;
				default: break;
			}
			return 0;
		}

		/// <summary>
		/// アイテムの数を設定.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <param name="_num">値</param>
		public static void SetNum(ItemCategoryType.ID _cate, int _num)
		{
		}

		/// <summary>
		/// アイテムの数を設定.
		/// </summary>
		/// <param name="_cate">アイテムカテゴリー</param>
		/// <param name="_id">ID</param>
		/// <param name="_num">値</param>
		public static void SetNum(ItemCategoryType.ID _cate, string _id, int _num)
		{
		}
	}
}
