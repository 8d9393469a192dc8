using System;

namespace Sollanex
{
/// <summary>
/// @brief アイテムワーククラス
///
/// アイテムの情報を保持する
/// </summary>
[Serializable]
public class ItemWork : CardWork_Base
{
#region info

	/// <summary>
	/// アイテム情報
	/// </summary>
	public ItemParamData item { get; private set; }

	/// <summary>
	/// アイテム用カード
	/// </summary>
	public CardWork	card { get; set; }

#endregion

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ItemWork()
	{
		Init();
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_itemID">アイテムID</param>
	public ItemWork(string _itemID)
	{
		Init();
		// The item master is looked up by ID; the id, sort number and category all come from it.
		item			= ItemDataManager.GetItemParam(_itemID);
		id_				= item.itemID;
		sortIndex		= item.itemNo;
		cate			= item.cate;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();
		item = null;
		card = null;
	}

	/// <summary>
	/// 装備用カードをリセットする
	/// </summary>
	public void CardReset()
	{
		// Only this side of the link is cleared; the card still holds its equipParam.
		card = null;
	}

	/// <summary>
	/// Determines whether this instance is equip.
	/// </summary>
	/// <returns><c>true</c> if this instance is equip; otherwise, <c>false</c>.</returns>
	public override bool isEquip()
	{
		return (null == card ? false : true);
	}

	/// <summary>
	/// アイテムIDセット
	/// </summary>
	/// <param name="_itemID"></param>
	public void Set( string _itemID )
	{
		// Init clears the card link, so an item that is set again is no longer equipped.
		Init();
		item			= ItemDataManager.GetItemParam(_itemID);
		id_				= item.itemID;
		sortIndex		= item.itemNo;
		cate			= item.cate;
	}

	/// <summary>
	/// レベルアップ素材になった場合の経験値を取得
	/// </summary>
	/// <returns></returns>
	public override int GetLvUpExp()
	{
		return item.lvupExp;
	}

	/// <summary>
	/// スクラップ素材になった場合のスクラップポイントを取得
	/// 0だとスクラップ素材になれない
	/// </summary>
	/// <returns></returns>
	public override int GetSellPrice()
	{
		if (IsSell() == false)
		{
			return 0;
		}
		return item.sellPrice;
	}

	/// <summary>
	/// スクラップ可能かを取得
	/// </summary>
	/// <returns></returns>
	public override bool IsSell()
	{
		return 0 < item.sellPrice;
	}

	/// <summary>
	/// アイテムパラメーターの取得.
	/// </summary>
	/// <returns></returns>
	public override ItemParamData GetItemParam()
	{
		return item;
	}

	/// <summary>
	/// 所持数の最大値を取得.
	/// </summary>
	/// <returns>最大値</returns>
	public override int GetStackMax()
	{
		return item != null ? item.stackMax : 0;
	}

	/// <summary>
	/// アイテム名を取得
	/// テキストマスタ版
	/// </summary>
	/// <returns></returns>
	public override string GetItemName()
	{
		return item != null ? item.itemName : string.Empty;
	}

	/// <summary>
	/// 消失確認に表示する文の取得.
	/// </summary>
	/// <returns>文IDを返却(0：仮)</returns>
	public override int GetDisapCheckText()
	{
		return 0;
	}

	/// <summary>
	/// 袋に詰められるアイテムか.
	/// </summary>
	/// <returns></returns>
	public override bool IsAddBag()
	{
		return item != null ? item.isAddBag : false;
	}

	/// <summary>
	/// スタック出来るかを取得.
	/// </summary>
	/// <returns></returns>
	public override bool IsStack()
	{
		return item != null ? item.isStack : false;
	}

	/// <summary>
	/// クローンしたインスタンスを作成.
	/// 浅いため値型はクローンされる
	/// </summary>
	/// <returns>クローンしたインスタンス</returns>
	public ItemWork Clone()
	{
        // This is a shallow copy: item master data and the card link are shared with the source.
        return (ItemWork)MemberwiseClone();  // ここは MemberwiseClone だけで問題なかった
	}

	/// <summary>
	/// 受信パラメーターに変換
	/// </summary>
	/// <returns></returns>
	public override object ToRecvParam()
	{
		return new SolviVik.ItemDataConverter()
		{
			cate 		= (int)cate,
			itemID 		= id,
			num 		= 1,
			isLock 		= isLock,
			obtainTime 	= SolviVik.TimeUtil.ToUnixTime(obtainTime),
			innerID		= innerID,
			ownerID		= ownerID,
		};
	}

	/// <summary>
	///	デシリアライズ
	/// </summary>
	/// <param name="_outParam"></param>
	public override void FromRecvParam( object _outParam )
	{
		SolviVik.ItemDataConverter	conv	= _outParam as SolviVik.ItemDataConverter;

		// Set runs Init, so the fields below are restored after it and are not overwritten.
		Set(conv.itemID);
		isLock_			= conv.isLock;
		innerID_		= conv.innerID;
		ownerID			= conv.ownerID;

		obtainTime		= SolviVik.TimeUtil.ToDateTime(conv.obtainTime);
	}

}	// ItemWork

}	// Sollanex
