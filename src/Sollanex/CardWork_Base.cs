using System;
using UnityEngine;

namespace Sollanex
{
/// <summary>
/// @brief カード・アイテムワーク
///
/// 所持しているカード・アイテムの情報を保持する
/// </summary>
[Serializable]
public abstract class CardWork_Base
{
	/// <summary>
	/// ロックフラグ
	/// </summary>
	protected bool							isLock_;


#region info

	/// <summary>
	/// ID
	/// </summary>
	[SerializeField]
	protected string			id_;

#endregion

	/// <summary>
	/// 袋のなかでの通し番号
	/// </summary>
	[SerializeField]
	protected int innerID_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CardWork_Base()
	{
		// This is a virtual call; a subclass override runs here before the subclass's own
		// constructor body.
		Init();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void Init()
	{
		id_							= string.Empty;
		cate						= ItemCategoryType.ID.CATE_NULL;
		isNew						= true;
		innerID_					= -1;
		obtainTime					= 0;
		ownerID						= string.Empty;
		isLock_						= false;
	}

	/// <summary>
	/// クローンしたインスタンスを作成.
	/// 浅いため値型はクローンされる
	/// </summary>
	/// <returns>クローンしたインスタンス</returns>
	public CardWork_Base Clone()
	{
		// This is a shallow copy: reference fields stay shared with the source.
		return (CardWork_Base)MemberwiseClone();
	}

	/// <summary>
	/// カードにユニークな値を入れる
	/// </summary>
	/// <param name="_id"></param>
	public void SetInnerID( int _id )
	{
		innerID_ = _id;
	}

	/// <summary>
	/// 取得時刻をUTCで.
	/// </summary>
	public void SetObtainTime( long _time )
	{
		obtainTime = _time;
	}

	/// <summary>
	/// 空優先表示
	/// </summary>
	/// <returns></returns>
	public bool IsNull()
	{
		// An empty id marks an empty slot; Init sets id_ to empty.
		return id_.Length <= 0;
	}

	/// <summary>
	/// 所持数の最大値を取得
	/// </summary>
	/// <returns></returns>
	public virtual int GetStackMax()
	{
		return 0;
	}

	/// <summary>
	/// LIM回数
	/// </summary>
	/// <returns></returns>
	public virtual int GetBreakCnt()
	{
		return 0;
	}

	/// <summary>
	/// レベルアップ素材になった場合の経験値を取得
	/// </summary>
	/// <returns></returns>
	public virtual int GetLvUpExp()
	{
		return 0;
	}

	/// <summary>
	/// レベルアップ素材になった場合の基礎コアを取得
	/// </summary>
	/// <returns></returns>
	public virtual int GetLvUpBaseCore()
	{
		return 0;
	}

	/// <summary>
	/// スクラップ素材になった場合のスクラップポイントを取得
	/// 0だとスクラップ素材になれない
	/// </summary>
	/// <returns></returns>
	public virtual int GetSellPrice()
	{
		return 0;
	}

	/// <summary>
	/// アイテム名を取得
	/// テキストマスタ版
	/// </summary>
	/// <returns></returns>
	public virtual string GetItemName()
	{
		return string.Empty;
	}

	/// <summary>
	/// 消失確認に表示する文の取得
	/// </summary>
	/// <returns></returns>
	public virtual int GetDisapCheckText()
	{
		return 0;
	}

	/// <summary>
	/// スクラップ可能かを取得
	/// </summary>
	/// <returns></returns>
	public virtual bool IsSell()
	{
		return false;
	}

	/// <summary>
	/// スタック出来るかを取得
	/// </summary>
	/// <returns></returns>
	public virtual bool IsStack()
	{
		return false;
	}

	/// <summary>
	/// 袋に詰める事が可能なデータか
	/// </summary>
	/// <returns></returns>
	public virtual bool IsAddBag()
	{
		return false;
	}

#region info

	/// <summary>
	/// ロック状態.
	/// </summary>
	public bool isLock { get { return isLock_; } }

	/// <summary>
	/// ロックフラグ設定.
	/// </summary>
	public void SetLockFlg( bool _isLock ) {
		isLock_ = _isLock;
	}

	/// <summary>
	/// ID
	/// </summary>
	public string id { get{ return id_; } }

	/// <summary>
	/// アイテムカテゴリ(本来ならIDでの所持も可能)
	/// </summary>
	public ItemCategoryType.ID cate { get; protected set; }

	/// <summary>
	/// 新規で入ったカードかどうか
	/// </summary>
	public bool isNew { get; protected set; }

	/// <summary>
	/// カードの入っている袋での固有番号
	/// </summary>
	public int innerID { get{ return innerID_; } }

	/// <summary>
	/// カードの取得時刻
	/// </summary>
	public long	obtainTime { get; protected set; }

	/// <summary>
	/// ソート整理番号
	/// </summary>
	public int sortIndex { get; protected set; }

	/// <summary>
	/// 親となる者のサーバ管理ID
	/// </summary>
	public string ownerID { get; protected set; }

#endregion


	/// <summary>
	/// 装備しているか
	/// </summary>
	/// <returns>The equip.</returns>
	public virtual bool isEquip()
	{
		return false;
	}

	/// <summary>
	/// 最大レアリティを取得.
	/// </summary>
	/// <returns>最大レアリティ</returns>
	public virtual RarityType.ID GetMaxRare()
	{
		return RarityType.ID.RARE_NULL;
	}

	/// <summary>
	/// カードパラメーターの取得
	/// </summary>
	/// <returns></returns>
	public virtual CardParamData GetCardParam()
	{
		return null;
	}

	/// <summary>
	/// アイテムパラメーターの取得
	/// </summary>
	/// <returns></returns>
	public virtual ItemParamData GetItemParam()
	{
		return null;
	}

	/// <summary>
	/// 現在の進化段階を取得
	/// </summary>
	/// <returns>現在の進化段階</returns>
	public virtual int GetNowEvolveCount()
	{
		return 0;
	}

	/// <summary>
	/// 残り進化可能回数を取得
	/// </summary>
	/// <returns>残り進化可能回数</returns>
	public virtual int GetRemainEvolveCount()
	{
		return 0;
	}

	/// <summary>
	/// 進化扱い回数を取得.
	/// </summary>
	/// <returns>進化扱い回数</returns>
	public virtual int GetMaxEvolveCount()
	{
		return 0;
	}

	/// <summary>
	/// 受信パラメーターに変換
	/// </summary>
	/// <returns></returns>
	public abstract object ToRecvParam();

	/// <summary>
	///	デシリアライズ
	/// </summary>
	/// <param name="_param"></param>
	public abstract void FromRecvParam( object _param );
}		// CardWork_Base

}		// Sollanex
