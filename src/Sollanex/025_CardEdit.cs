using System;
using System.Collections.Generic;

namespace Sollanex
{
public static class CardSort
{
	/// <summary>
	/// ソートの指定
	/// </summary>
	/// <param name="_cwbA"></param>
	/// <param name="_cwbB"></param>
	/// <returns></returns>
	public static int Obtain(CardWork_Base _cwbA, CardWork_Base _cwbB)
	{
		if (_cwbA == null || _cwbB == null)
		{
			return 0;
		}
		
		ItemCategoryType.ID cateA = _cwbA.cate;
		ItemCategoryType.ID cateB = _cwbB.cate;
		// Cards always come before items. Within each group the newest obtainTime comes first, and
		// equal times fall back to innerID ascending.
		if (cateA.Equals(ItemCategoryType.ID.CATE_CARD))
		{
			if (cateB.Equals(ItemCategoryType.ID.CATE_CARD))
			{
				long	df		= _cwbB.obtainTime - _cwbA.obtainTime;
				if (df != 0)
				{
					// The sign is used instead of the raw long difference, which could lose data
					// when cast to int.
					return (df < 0 ? -1 : 1);
				}
				return _cwbA.innerID - _cwbB.innerID;
			}
			return -1;
		}
		else if (!cateB.Equals(ItemCategoryType.ID.CATE_CARD))
		{
			long	df		= _cwbB.obtainTime - _cwbA.obtainTime;
			if (df != 0)
			{
				return (df < 0 ? -1 : 1);
			}
			return _cwbA.innerID - _cwbB.innerID;
		}
		return 1;
	}

	/// <summary>
	/// 表示順にソート
	/// </summary>
	/// <param name="_cwbA"></param>
	/// <param name="_cwbB"></param>
	/// <returns></returns>
	public static int DispIdx(CardWork_Base _cwbA, CardWork_Base _cwbB)
	{
		if (_cwbA == null || _cwbB == null)
		{
			return 0;
		}
		
		ItemCategoryType.ID cateA = _cwbA.cate;
		ItemCategoryType.ID cateB = _cwbB.cate;
		// Cards come before items; within a group the order follows the master numbers cardNo or
		// itemNo.
		if (cateA.Equals(ItemCategoryType.ID.CATE_CARD))
		{
			if (cateB.Equals(ItemCategoryType.ID.CATE_CARD))
			{
				CardParamData	cardParamA		= _cwbA.GetCardParam();
				CardParamData	cardParamB		= _cwbB.GetCardParam();
				return cardParamA.cardNo - cardParamB.cardNo;
			}
			return -1;
		}
		else if (!cateB.Equals(ItemCategoryType.ID.CATE_CARD))
		{
			ItemParamData	itemParamA		= _cwbA.GetItemParam();
			ItemParamData	itemParamB		= _cwbB.GetItemParam();
			return itemParamA.itemNo - itemParamB.itemNo;
		}
		return 1;
	}

	/// <summary>
	/// 評価値でソート(昇順)
	/// </summary>
	/// <param name="_paramA"></param>
	/// <param name="_paramB"></param>
	/// <returns></returns>
	public static int CardSortParam_SortEvalAscOrder(CardSortParam _paramA, CardSortParam _paramB)
	{
		// The raw int subtraction can overflow when evaluations are far apart.
		return _paramA.evaluation - _paramB.evaluation;
	}
	
	/// <summary>
	/// 評価値でソート(降順)
	/// </summary>
	/// <param name="_paramA"></param>
	/// <param name="_paramB"></param>
	/// <returns></returns>
	public static int CardSortParam_SortEvalDescOrder(CardSortParam _paramA, CardSortParam _paramB)
	{
		return _paramB.evaluation - _paramA.evaluation;
	}
}	// CardSort

/// <summary>
/// ソート用パラメータ
/// </summary>
public class CardSortParam
{
	/// <summary>
	/// カード
	/// </summary>
	public CardWork_Base cwb_;
	
	/// <summary>
	/// 評価値
	/// </summary>
	public int evaluation_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_cwb"></param>
	/// <param name="_evaluation"></param>
	public CardSortParam(CardWork_Base _cwb, int _evaluation)
	{
		cwb_		= _cwb;
		evaluation_	= _evaluation;
	}

	/// <summary>
	/// カードワーククラスのベース
	/// </summary>
	public CardWork_Base cwb { get { return cwb_; } }

	/// <summary>
	/// カードワーククラス
	/// </summary>
	public CardWork cw { get { return cwb_ as CardWork; } }

	/// <summary>
	/// アイテムワーククラス
	/// </summary>
	public ItemWork iw { get { return cwb_ as ItemWork; } }

	/// <summary>
	/// 評価値
	/// </summary>
	public int evaluation { get { return evaluation_; } }
}	// CardSortParam

/// <summary>
/// @biref カード編成情報ワーク
/// </summary>
public class CardEditDeckWork
{
	/// <summary>
	/// @brief オートモード
	/// </summary>
	private	int idxAutoMode_;
	
	/// <summary>
	/// 保持するソート用コレクション
	/// </summary>
	private System.Collections.Generic.List<CardSortParam> listSortParam_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CardEditDeckWork()
	{
		// 領域確保だけして削除しない
		listSortParam_	= new System.Collections.Generic.List<CardSortParam>();

		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		listSortParam_.Clear();
		idxAutoMode_		= 0;
	}

	/// <summary>
	/// @brief オートによる追加
	///
	/// コストオーバー等を考えず、引数の所持しているカードからオートで一番強いカードから追加してくれる
	/// </summary>
	/// <param name="_dw">デッキワーク</param>
	/// <returns>成功かどうか</returns>
	public bool AutoDeck( DeckWork _dw )
	{
		// ソートの検証
		// カード所持数によっては物凄い掛る
		float	beforeTime	= UnityEngine.Time.realtimeSinceStartup;
		
		// 保持しているカードの取得
		List<CardWork_Base>	lwb		= Work.bag.GetAllCard();

		// ソートする親コレクションに全アイテムを評価値と一緒に追加
		listSortParam_.Clear();
		foreach ( CardWork_Base temp in lwb )
		{
			// Items in the bag reach CalcEvaluation as null here, because the cast to CardWork
			// fails; the bag list must hold only cards.
			int			eval	= CalcEvaluation(temp as CardWork);
			listSortParam_.Add(new CardSortParam(temp, eval));
		}
		
		// 評価値でソート(降順)
		listSortParam_.Sort(CardSort.CardSortParam_SortEvalDescOrder);

		// カードを詰める
		_dw.InitWithoutIdx();
		int idx = 0 ;
		// Stops when the deck is full or the candidates run out. A card that would go over the
		// cost limit is skipped, not ended on.
		while (false == _dw.IsPlayerFull())
		{
			if (idx >= listSortParam_.Count )	{ break; }
			CardSortParam tempParam = listSortParam_[idx];
			if (_dw.IsAddWithCost(tempParam.cw))
			{
				_dw.Add(tempParam.cw);
			}
			++idx;
		}

		return true;
	}

	/// <summary>
	/// @brief オートによる追加した場合の評価値算出
	/// </summary>
	/// <param name="_cw">カードワーク</param>
	/// <returns>評価値</returns>
	int CalcEvaluation(CardWork _cw)
	{
		CardParamData	cardParam		= _cw.GetCardParam();

#region	評価値算出方法
		// 仕様：リーダースキルとスキルのダメージ計算方式

		// リーダースキルの算出方法1 --------------
		int				leaderSkillParam		= CalcSkillEvaluation(_cw, true);

		// スキルの算出方法1 --------------
		int				skillParam		= CalcSkillEvaluation(_cw, false);
#endregion

		int	atkParam				= _cw.atk;
		int defParam				= _cw.def;
		int intParam				= _cw.intelligence;
		int	mndParam				= _cw.mnd;
		// A lower cost gives a higher score; for example, cost 30 gives 970.
		int costParam				= 1000 - _cw.cost;
		// Each step of rarity is worth 1000, so rarity outweighs most stat differences.
		int rareParam				= (int)cardParam.rare * 1000;

		// 総合評価値取得
		int	evaluation				= leaderSkillParam*2 + skillParam
										+ atkParam + defParam + intParam + mndParam + costParam + rareParam;

		return evaluation;
	}

	/// <summary>
	/// @brief スキルの攻撃力加算量取得
	/// </summary>
	/// <param name="_cw">カードワーク</param>
	/// <returns>攻撃力加算量</returns>
	int CalcSkillEvaluation(CardWork _cw, bool _isLeader)
	{
		CardSkillParamData	cardSkillParam		= _isLeader ? _cw.leaderSkill : _cw.skill;
		if (cardSkillParam.IsNull() == true)
		{
			return 0;
		}
		if (cardSkillParam.skillID.Equals("SKILL_ID_00000000_0000") == true)
		{
			return 0;
		}
		

		BatEff_ActSkillBase	skillEffObj	= CardBattleActionManager.GetActionObject(cardSkillParam) as BatEff_ActSkillBase;
		if (skillEffObj == null)
		{
			return 0;
		}

		BattleWorkCardBase	cb = new BattleWorkCardBase();
		// A temporary battle work is built so the skill's power can be worked out from this card's
		// stats outside a battle.
		cb.Set(_cw, BattleWorkCardBase.GUARD_TYPE.NULL, 0);
		skillEffObj.Set(cb, null, null, false);
		int skillParam			= (int)skillEffObj.GetPower();
		// Negative power counts by its size.
		if (skillParam < 0)	{ skillParam = -skillParam; }

		// そのままだと0をデフォルト値とされるので全部1000しないことにしておく
		if (skillParam < 1000)
		{
			// Any real skill scores at least 1000, so it beats a card with no skill, which scores
			// 0.
			skillParam = 1000;
		}
		return skillParam;
	}
}		// CardEditDeckWork

/// <summary>
/// データベース編集所ワーク
/// </summary>
public class CardEditWork
{
	/// <summary>
	/// 編成機能
	/// </summary>
	private CardEditDeckWork				_editDeck;

	/// <summary>
	/// レベルアップ機能
	/// </summary>
	private CardLevelUpWork					cardLvUp_;
	
	/// <summary>
	/// スクラップ機能
	/// </summary>
	private CardSellWork					cardSell_;

	/// <summary>
	/// 選択中のカードおよびアイテム
	/// </summary>
	private CardWork_Base					selectCard_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CardEditWork()
	{
		_editDeck							= new CardEditDeckWork();
		cardLvUp_							= new CardLevelUpWork();
		cardSell_							= new CardSellWork();

		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		_editDeck.Init();
		cardLvUp_.Init();
		cardSell_.Init();
		
		selectCard_							= null;
	}


#region	info

	/// <summary>
	/// カードデッキワーク
	/// </summary>
	public CardEditDeckWork editDeck { get { return _editDeck; } }
	
	/// <summary>
	/// レベルアップワーク
	/// </summary>
	public CardLevelUpWork cardLvUp { get { return cardLvUp_; } }
	
	/// <summary>
	/// スクラップワーク
	/// </summary>
	public CardSellWork cardSell { get { return cardSell_; } }

	/// <summary>
	/// 選択したカードワーク
	/// </summary>
	public CardWork_Base selectCardBase { get { return selectCard_; } set { selectCard_ = value; } }

	/// <summary>
	/// 選択したカードワーク
	/// </summary>
	public CardWork selectCard { get { return selectCardBase as CardWork; } }

	/// <summary>
	/// 選択したアイテムワーク
	/// </summary>
	public ItemWork selectItem { get { return selectCardBase as ItemWork; } }

#endregion
}			// CardEditWork

}			// Sollanex
