/*
 * Picks the cards a skill affects, measures distances between battle slots, filters cards by
 * attribute and category bit flags, and spawns locus effects whose completion it tracks. It is the
 * base class that skill actions build on. Slot positions come from a fixed table of six slots per
 * side. Every target query reads the skill parameters in param_, the acting card in myCardWork_
 * and the two inherited field objects. GetTarget branches on param_.group to the enemy or ally
 * selectors, which fetch a field's card list, sort it by distance from GetMyCardPos, and keep the
 * cards on the chosen row or column. Subclasses override Calc, CalcResult and GetSkillText, and
 * register the buffs made by AddBuff in listBuff_.
 */
using UnityEngine;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex {
/// <summary>
/// スキルアクト基底
/// </summary>
public class BatEff_Act : BatEff {
	/// <summary>
	/// Slot coordinates indexed [side][slot]: index 0 is the enemy side (y = 1 or 2) and index 1 is
	/// the own side (y = -1 or -2), so the two sides never share a y value and no entry is (0,0).
	/// Slots 0-2 sit at |y| = 1 and slots 3-5 at |y| = 2. Columns are x = 8, 0 and -5, in mirrored
	/// order between the sides, so enemy slot 0 and own slot 2 share x = 8.
	/// </summary>
	static protected Vector2[][] cardPos_ = new Vector2[][]{
		new Vector2[] {
			new Vector2(8f, 1f),	// 0
			new Vector2(0f, 1f),	// 1
			new Vector2(-5f, 1f),	// 2
			new Vector2(8f, 2f),	// 3
			new Vector2(0f, 2f),	// 4
			new Vector2(-5f, 2f),	// 5
		},
		new Vector2[] {
			new Vector2(-5f, -1f),	// 0
			new Vector2(0f, -1f),	// 1
			new Vector2(8f, -1f),	// 2
			new Vector2(-5f, -2f),	// 3
			new Vector2(0f, -2f),	// 4
			new Vector2(8f, -2f),	// 5
		},
	};
	protected List<BattleWorkCardBase>	listTargetBw_;		///< 対象のリスト
	protected CardSkillParamData		param_;			///< スキルパラメータ
	protected List<BatEffParts_Base> 	listEffParts_;		///< エフェクトパーツ用リスト
	protected int				attr_;
	/// <summary>
	/// When set, GetMyCardPos() replaces the acting card's x (or, for the Y flag, its y) with the
	/// current attack target's coordinate. GetTargetEnemy turns the Y flag on for SIDE_TAR, and
	/// Reset does not clear it.
	/// </summary>
	protected bool				isEnableTargetX_;
	protected bool				isEnableTargetY_;
	/// <summary>
	/// Default liveness argument used by the parameterless GetTarget().
	/// </summary>
	protected bool				isLiveTarget_ = true;
	protected List<BatEff_ActBuffBase> 	listBuff_;
	/// <summary>
	/// Slot index override for the acting card when computing its position; -1 means
	/// myCardWork_.idx is used instead.
	/// </summary>
	protected int 				myCardIdx_ = -1;

	/// <summary>
	/// Creates only param_ and listBuff_; listTargetBw_ and listEffParts_ are created in Reset,
	/// which also replaces listBuff_ with an empty list.
	/// </summary>
	public BatEff_Act() {
		param_	= new CardSkillParamData();
		listBuff_ = new List<BatEff_ActBuffBase>();
	}

	protected override void Reset() {
		base.Reset();
		listTargetBw_	= new List<BattleWorkCardBase>();
		listEffParts_	= new List<BatEffParts_Base>();
		listBuff_ = new List<BatEff_ActBuffBase>();
	}

	// ターゲット設定
	public List<BattleWorkCardBase> listTargetBw { set { listTargetBw_ = value; } }

	public virtual void Set(CardSkillParamData _param) {
		param_ = _param;
	}

	// 結果計算
	public virtual void CalcResult(bool _isRunEff) {
	}

	/// <summary>
	/// カードの戦闘場所の座標を取得する。
	/// </summary>
	/// <returns>戦闘場所の座標</returns>
	/// <param name="_isEnemy">戦闘場所のサイド true:相手側の戦闘場所 false:自分側の戦闘場所</param>
	/// <param name="_idx">戦闘場所の添字 (0〜5)</param>
	protected Vector2 GetCardPos(bool _isEnemy, int _idx) {
		// Enemy slots are read from index 0 of the table and own slots from index 1. _idx is not
		// range-checked, so a value outside 0-5 throws from the array access.
		var arr = (_isEnemy)? cardPos_[0]: cardPos_[1];
		return arr[_idx];
	}

	/// <summary>
	/// このスキルを発動するカードの戦闘場所の座標を取得する。
	/// </summary>
	/// <returns>このスキルを発動するカードの戦闘場所の座標</returns>
	protected Vector2 GetMyCardPos() {
		return GetMyCardPos( isEnableTargetX_, isEnableTargetY_ );
	}

	/// <summary>
	/// このスキルを発動するカードの戦闘場所の座標を取得する。
	/// 引数で指定した座標軸が有効な場合は、
	/// 同士討ちしていたカードがいれば該当の座標軸を同士討ちしていたカードの戦闘場所にセットする。
	/// </summary>
	/// <returns>このスキルを発動するカードの戦闘場所の座標(計算後の座標)/returns>
	/// <param name="_enableTargetX">X座標一致 true: X座標を同士討ちしていたカードが戦闘していた場所のX座標にセットする		false:結果に影響なし</param>
	/// <param name="_enableTargetY">Y座標一致 true: Y座標を同士討ちしていたカードが戦闘していた場所のY座標にセットする		false:結果に影響なし</param>
	protected Vector2 GetMyCardPos(bool _enableTargetX, bool _enableTargetY) {

		// 自分の戦闘場所の座標を取得
		int idx = myCardIdx_<0 ? myCardWork_.idx : myCardIdx_;
		var myPos = GetCardPos(myCardWork_.isEnemy, idx);
		// With neither axis enabled, the plain slot position is returned and no target lookup
		// happens.
		if( !_enableTargetX && !_enableTargetY ) {
			return myPos;
		}

		// 攻撃対象計算
		BattleCardBase nowTarget;
		// The target comes from the opposing side's manager: an own card asks enemyMng and an
		// enemy card asks playerMng.
		if (!myCardWork_.isEnemy) {
			nowTarget = CardBattle.enemyMng.GetTargetCard();
		} else {
			nowTarget = CardBattle.playerMng.GetTargetCard();
		}
		if (nowTarget == null) {	// ターゲットがいないので演出はスキップする
			return myPos;
		}

		BattleWorkCardBase target = nowTarget.bwCard;

		// 対象の戦闘場所の座標を取得
		Vector2 targetPos = GetCardPos( target.isEnemy, target.idx );

		// X,Y座標を対象の座標に補正
		if( _enableTargetX ) {
			// Example: an own card in slot 4 at (0,-2), with the target in enemy slot 2 at (-5,1),
			// gives (-5,-2) with only X enabled. With only Y enabled it gives (0,1), which puts
			// the reference point on the target's row.
			myPos.x = targetPos.x;
		}
		if( _enableTargetY ) {
			myPos.y = targetPos.y;
		}
		return myPos;
	}

	/// <summary>
	/// このスキルが作用するカード群を取得する。
	/// </summary>
	/// <returns>作用するカード群</returns>
	public virtual List<BattleWorkCardBase> GetTarget() {
		return GetTarget( isLiveTarget_ );
	}

	/// <summary>
	/// このスキルが作用するカード群を取得する。
	/// </summary>
	/// <returns>作用するカード群</returns>
	public virtual List<BattleWorkCardBase>  GetTarget( bool _isLive ) {

		// Only THEM goes to the enemy selectors; every other group value is treated as allies.
		if( param_.group == TargetType.ID.THEM) {
			return GetTargetEnemy(_isLive);
		} else {
			return GetTargetUs(_isLive);
		}
	}

	// 効果対象取得(相手)
	public List<BattleWorkCardBase>  GetTargetEnemy( bool _isLive ) {
		// Target types not listed return null, so callers of GetTarget must handle a null list.
		switch( param_.target ) {
		case TargetType.ID.ONE:					// 相手単体
			// Single target: the card nearest the acting card's position by full 2D distance,
			// capped at one card. The result is an empty list when the enemy field returns no
			// cards.
			return GetEnemyDefalut( 1, true );
		case TargetType.ID.LONGIT:				// 相手列
			return GetEnemyLongit( _isLive );
		case TargetType.ID.FORWARD:				// 相手前列
			return GetEnemyForward(_isLive);
		case TargetType.ID.SIDE_TAR:			// 相手前列・単体
			// Sets the Y flag before selecting, so SortCardByLenY measures from the target's row;
			// the forward row then becomes the row holding the current attack target.
			isEnableTargetY_ = true;
			return GetEnemyForward(_isLive);
		case TargetType.ID.BACK:				// 相手後列
			return GetEnemyBack(_isLive);
		case TargetType.ID.ALL:					// 相手全体
			return enemyField_.GetCardList( _isLive, param.placeTarget );
		case TargetType.ID.RAD:					// 相手ランダム
			return enemyField_.GetCardList( _isLive, param.placeTarget );
		}

		return null;
	}

	protected List<BattleWorkCardBase> GetTargetUs( bool _isLive ) {
		return GetTargetUs( param_.target, _isLive );
	}

	// 効果対象取得(味方)
	protected List<BattleWorkCardBase> GetTargetUs( TargetType.ID _type, bool _isLive ) {
		switch( _type ) {
		// Self only, whatever _isLive is and whatever the field holds.
		case TargetType.ID.ONE:					// 自分
			{
				var list = new List<BattleWorkCardBase>();
				list.Add( myCardWork_ );
				return list;
			}
		case TargetType.ID.LONGIT_ONE:			// 味方列単体
			return GetUsLongitOne( _isLive );
		case TargetType.ID.LONGIT:				// 味方列
			return GetUsLongit( _isLive );
		case TargetType.ID.ALL:					// 自分全体
			return myField_.GetCardList( _isLive, param.placeTarget );
		}
		return null;
	}

	// 効果対象取得(相手前列)
	protected List<BattleWorkCardBase> GetEnemyForward( bool _isLive ) {
		// Sorted by vertical distance only, so the first live card found lies on the row nearest
		// the reference y from GetMyCardPos().
		var list = enemyField_.GetCardList( _isLive, param.placeTarget );
		list.Sort(SortCardByLenY);

		List<BattleWorkCardBase> ret = new List<BattleWorkCardBase>();

		if( list.Count > 0 ) {
			Vector2 standPos = Vector2.zero;

			foreach( var c in list ) {
				// The first non-empty, living card fixes the reference row. The test also requires
				// _isLive to be true, so with _isLive false no row is found and an empty list is
				// returned.
				if( c.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL && _isLive == true && c.isDead == false ) {
					standPos = GetCardPos( c.isEnemy, c.idx );
					break;
				}
			}
			// Vector2.zero serves as the not-found marker because no slot in cardPos_ has y = 0.
			if( standPos == Vector2.zero ) {
				return ret;
			}

			Vector2 pos;

			// The second pass keeps every listed card, empty slots included, whose y equals the
			// reference row. Exact equality matches because both values are read from the same
			// table constants.
			foreach( var c in list ) {
				pos = GetCardPos( c.isEnemy, c.idx );
				if( standPos.y == pos.y ) {
					ret.Add(c);
				}
			}
		}

		return ret;
	}

	// 効果対象取得(相手後列)
	protected List<BattleWorkCardBase> GetEnemyBack( bool _isLive ) {
		var list = enemyField_.GetCardList( _isLive, param.placeTarget );
		list.Sort(SortCardByLenY);
		// Reversing the ascending y-distance order puts the farthest row first. Example: from an
		// own card at y = -1, the enemy row at y = 1 is 2 away and the row at y = 2 is 3 away, so
		// y = 2 is taken as the back row.
		list.Reverse();

		List<BattleWorkCardBase> ret = new List<BattleWorkCardBase>();

		if( list.Count > 0 ) {
			Vector2 standPos = Vector2.zero;

			foreach( var c in list ) {
				if( c.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL && _isLive == true && c.isDead == false ) {
					standPos = GetCardPos( c.isEnemy, c.idx );
					break;
				}
			}
			if( standPos == Vector2.zero ) {
				return ret;
			}

			Vector2 pos;

			foreach( var c in list ) {
				pos = GetCardPos( c.isEnemy, c.idx );
				if( standPos.y == pos.y ) {
					ret.Add(c);
				}
			}
		}

		return ret;
	}

	// 効果対象取得(相手列)
	protected List<BattleWorkCardBase> GetEnemyLongit( bool _isLive ) {
		var list = enemyField_.GetCardList( _isLive, param.placeTarget );
		// Sorted by full 2D distance; the nearest live card fixes the column, and every listed
		// card with the same x is returned.
		list.Sort(SortCardByLen);

		List<BattleWorkCardBase> ret = new List<BattleWorkCardBase>();

		if( list.Count > 0 ) {
			Vector2 standPos = Vector2.zero;

			foreach( var c in list ) {
				if( c.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL && _isLive == true && c.isDead == false ) {
					standPos = GetCardPos( c.isEnemy, c.idx );
					break;
				}
			}
			if( standPos == Vector2.zero ) {
				return ret;
			}

			Vector2 pos;

			foreach( var c in list ) {
				pos = GetCardPos( c.isEnemy, c.idx );
				if( standPos.x == pos.x ) {
					ret.Add(c);
				}
			}
		}

		return ret;
	}

	// 効果対象取得(味方列)
	protected List<BattleWorkCardBase> GetUsLongit( bool _isLive ) {
		var list = myField_.GetCardList( _isLive, param.placeTarget );
		List<BattleWorkCardBase> ret = new List<BattleWorkCardBase>();

		{
			// The acting card's own slot fixes the column, ignoring myCardIdx_. Every listed card
			// with that x is returned, including the acting card itself if the field list holds
			// it.
			Vector2 standPos = GetCardPos( myCardWork_.isEnemy, myCardWork_.idx );
			Vector2 pos;

			foreach( var c in list ) {
				pos = GetCardPos( c.isEnemy, c.idx );
				if( standPos.x == pos.x ) {
					ret.Add(c);
				}
			}
		}

		return ret;
	}

	// 効果対象取得(味方列単体[自分は除く])
	protected List<BattleWorkCardBase> GetUsLongitOne( bool _isLive ) {
		var list = myField_.GetCardList( _isLive, param.placeTarget );
		List<BattleWorkCardBase> ret = new List<BattleWorkCardBase>();

		{
			Vector2 standPos = GetCardPos( myCardWork_.isEnemy, myCardWork_.idx );
			Vector2 pos;

			foreach( var c in list ) {
				pos = GetCardPos( c.isEnemy, c.idx );
				// Returns at most one card: the first in field-list order that shares the column
				// but sits on the other row. When no such card exists, the acting card itself is
				// returned. Example: own slot 1 at (0,-1) pairs with own slot 4 at (0,-2).
				if( standPos.x == pos.x && standPos.y != pos.y) {
					ret.Add(c);
					return ret;
				}
			}
			ret.Add(myCardWork_);
		}

		return ret;
	}

	// 相手のカード取得(先頭のカードを返す)
	// num 必要なカードの枚数
	// _isLive 生きているカードの取得の有無
	protected List<BattleWorkCardBase> GetEnemyDefalut(int _num, bool _isLive) {
		var _list = enemyField_.GetCardList( _isLive, param.placeTarget );
		_list.Sort(SortCardByLen);

		// _num is capped to the list size so GetRange never reads past the end; an empty list
		// yields an empty result.
		if( _list.Count < _num ) {
			_num = _list.Count;
		}

		return _list.GetRange(0, _num);
	}

	// 座標計算
	protected int SortCardByLen(BattleWorkCardBase _a, BattleWorkCardBase _b) {
		// Comparison for List.Sort that orders cards by distance from GetMyCardPos(), which is
		// evaluated on every comparison. The difference is scaled by 100 and truncated, so
		// distances within 0.01 compare equal. Example: from own slot 1 at (0,-1), enemy slot 1 at
		// (0,1) is 2.0 away and slot 0 at (8,1) about 8.25 away. That gives -624, so slot 1 sorts
		// first.
		Vector2 xy	= GetMyCardPos();
		Vector2 a	= GetCardPos( _a.isEnemy, _a.idx );
		Vector2 b	= GetCardPos( _b.isEnemy, _b.idx );

		float lenA = (xy - a).magnitude;
		float lenB = (xy - b).magnitude;

		return ((int)((lenA - lenB)*100f));
	}

	// 座標計算(y座標のみ算出)
	protected int SortCardByLenY(BattleWorkCardBase _a, BattleWorkCardBase _b) {
		// Same ordering with every x zeroed, leaving only vertical distance. Cards on one row
		// compare equal and keep no guaranteed order, since List.Sort is unstable.
		Vector2 xy	= GetMyCardPos();
		xy.x = 0f;
		Vector2 a	= GetCardPos( _a.isEnemy, _a.idx );
		a.x = 0f;
		Vector2 b	= GetCardPos( _b.isEnemy, _b.idx );
		b.x = 0f;

		float lenA = (xy - a).magnitude;
		float lenB = (xy - b).magnitude;

		return ((int)((lenA - lenB)*100f));
	}




	// 相手のカード取得(ランダムで指定枚数を返す)
	// num 必要なカードの枚数
	// _isLive 生きているカードの取得の有無
	protected List<BattleWorkCardBase> GetEnemyRad(int _num, bool _isLive) {
		// Shuffles the enemy list and takes the first _num cards, capped to the list size.
		var _list = enemyField_.GetCardList( _isLive, false );
		SortCardByRad(_list);

		if( _list.Count < _num ) {
			_num = _list.Count;
		}

		return _list.GetRange(0, _num);
	}

	// ランダムに並び替え
	protected void SortCardByRad(List<BattleWorkCardBase> _list) {
		// Fisher-Yates shuffle: Random.Range with int arguments excludes its upper bound, so j is
		// drawn from 0..i inclusive.
		for( int i = _list.Count - 1; i > 0; --i ) {
			int j = Random.Range(0, i + 1);
			var tmp = _list[i];
			_list[i] = _list[j];
			_list[j] = tmp;
		}
	}

	// 属性or種別フィルタ
	protected List<BattleWorkCardBase> AttrCateFilter( List<BattleWorkCardBase> _list ) {
		var ret = new List<BattleWorkCardBase>();

		foreach( var c in _list ) {
			// Empty slots are always dropped before the attribute and
			// category test.
			if( c.type == BattleWorkCardBase.CARD_TYPE.TYPE_NULL) {
				continue;
			}
			// A card passes only if its attribute bit is set in flagAttr and its phantom category
			// bit is set in flagCate. If either mask is zero, no card passes.
			if( IsAttr( c.nowCardWork.attr ) &&
			    IsCate( c.nowCardWork.phantomCate ) ) {
				ret.Add(c);
			}
		}

		return ret;
	}

	// 属性取得
	public int GetAttr() {
		int a;
		// Returns the lowest attribute number from 1 to 5 whose bit is set in flagAttr, or -1 if
		// none is set; bit 0 is never examined. Example: flagAttr 0b1100 returns 2.
		for(int i=1; i<6; ++i) {
			a = 1<<i;
			if( (a&param.flagAttr) != 0L ) {
				return i;
			}
		}
		return -1;
	}
	// 属性判定
	public bool IsAttr(int _attr) {
		// Tests bit _attr of flagAttr; for example, attribute 3 checks the value 8.
		_attr = 1<<(_attr);
		return !((_attr&param.flagAttr) == 0L);
	}

	protected bool IsTargetAllDead() {
		// True when every target is dead, and also when the list is empty.
		foreach( var c in listTargetBw_ ) {
			if( !c.isDead ) {
				return false;
			}
		}

		return true;
	}

	// 種別取得
	public int GetCate() {
		int a;
		// Same scan as GetAttr, over category bits 1 to 6 of flagCate.
		for(int i=1; i<7; ++i) {
			a = 1<<i;
			if( (a&param.flagCate) != 0L ) {
				return i;
			}
		}
		return -1;
	}
	// 種別判定
	public bool IsCate(int _cate) {
		_cate = 1<<_cate;
		return !((_cate&param.flagCate) == 0L);
	}


	/// <summary>
	/// 攻撃エフェクト線を作成
	/// </summary>
	/// <returns>作成したエフェクトオブジェクト</returns>
	/// <param name="_start">カード攻撃開始地点のカードオブジェクト</param>
	/// <param name="_end">攻撃終端地点のカードオブジェクト</typeparam>
	/// <typeparam name="T">エフェクトのタイプ</param>
	protected T CreateAtkLocus<T>(BattleCardBase _start, BattleCardBase _end, AttrType.ID _attr, int _dmg) where T : BatEffParts_Base {
		// Attack loci go under one named panel and skill loci (CreateSkillLocus) under another;
		// both delegate to CreateLocus<T>.
		return CreateLocus<T>( _start, _end,  _attr, _dmg, "panel46_GameEffect" );
	}

	/// <summary>
	/// スキル攻撃エフェクト線を作成
	/// </summary>
	/// <returns>作成したエフェクトオブジェクト</returns>
	/// <param name="_start">カード攻撃開始地点のカードオブジェクト</param>
	/// <param name="_end">攻撃終端地点のカードオブジェクト</typeparam>
	/// <typeparam name="T">エフェクトのタイプ</param>
	protected T CreateSkillLocus<T>(BattleCardBase _start, BattleCardBase _end, AttrType.ID _attr, int _dmg) where T : BatEffParts_Base {
		return CreateLocus<T>( _start, _end,  _attr, _dmg, "panel41_GameEffect" );
	}


	/// <summary>
	/// エフェクト線を作成
	/// </summary>
	/// <returns>作成したエフェクトオブジェクト</returns>
	/// <param name="_start">カード攻撃開始地点のカードオブジェクト</param>
	/// <param name="_end">攻撃終端地点のカードオブジェクト</typeparam>
	/// <typeparam name="T">エフェクトのタイプ</param>
	/// <typeparam name="_panelName">エフェクトを作成するバトル画面側のパネル名</param>
	protected T CreateLocus<T>(BattleCardBase _start, BattleCardBase _end, AttrType.ID _attr, int _dmg, string _panelName) where T : BatEffParts_Base {
		// The panel is looked up by name on each call. The new locus object is parented there,
		// given a T component, initialised with the endpoints, attribute and damage, started, and
		// recorded in listEffParts_ so that IsEndAtkLocus waits for it.
		var panel			= GameObject.Find( _panelName );
		UIBattle script		= CardBattle.uiBtl.GetComponent<UIBattle>();
		var go = script.CreateAtkLocusGo();	// エフェクトを作成
		panel.transform.SafeAddChild(go);		// 軌道Goを配置

		T		locus		= go.SafeAddComponent<T>();	// コンポーネントを追加
		locus.Init(_start, _end, _attr, _dmg);			// 初期化
		locus.Play();									// 軌道エフェクト再生

		listEffParts_.Add(locus);

		return(locus);
	}


	/// <summary>
	/// エフェクト線を作成
	/// </summary>
	/// <returns>作成したエフェクトオブジェクト</returns>
	/// <param name="_start">カード攻撃開始地点のカードオブジェクト</param>
	/// <param name="_end">攻撃終端地点のカードオブジェクト</typeparam>
	/// <typeparam name="T">エフェクトのタイプ</param>
	protected BatEffParts_TargetLocusSetPos CreateLocus(Vector3 _start, Vector3 _end, AttrType.ID _attr, int _dmg ) {
		// Variant that takes positions instead of cards; it always uses the skill panel and a
		// BatEffParts_TargetLocusSetPos component.
		var panel			= GameObject.Find( "panel41_GameEffect" );
		UIBattle script		= CardBattle.uiBtl.GetComponent<UIBattle>();
		var go = script.CreateAtkLocusGo();	// エフェクトを作成
		panel.transform.SafeAddChild(go);		// 軌道Goを配置

		var locus	= go.SafeAddComponent<BatEffParts_TargetLocusSetPos>();	// コンポーネントを追加
		locus.Init(_start, _end, _attr, _dmg);			// 初期化
		locus.Play();									// 軌道エフェクト再生

		listEffParts_.Add(locus);

		return(locus);
	}

	/// <summary>
	/// 軌道が全て終了したか
	/// </summary>
	/// <returns>真：終わり</returns>
	protected bool IsEndAtkLocus() {
		// True once every recorded locus reports isEnd, and immediately when none were created.
		for(int i=0; i<listEffParts_.Count; ++i) {
			if( listEffParts_[i].isEnd == false ) {
				return false;
			}
		}
		return true;
	}


	/// <summary>
	/// Builds a buff bound to the acting card and both fields, carrying param.Clone(). The buff is
	/// not registered here, so callers add it to listBuff_ themselves.
	/// </summary>
	protected virtual T AddBuff<T>() where T : BatEff_ActBuffBase, new() {
		var b = new T();
		b.Set( myCardWork_, myField_, enemyField_, true );
		b.param = param.Clone();
		return b;
	}

	public CardSkillParamData param{ get { return param_; } set{ param_=value; } }

	public virtual string GetSkillText() {
		return MsgManager.GetText(param_.skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL);
	}

	protected virtual float Calc() {
		return 0.0f;
	}

	/// <summary>
	/// Exposes the subclass's Calc value; the base implementation returns 0.
	/// </summary>
	public float GetPower() {
		return Calc();
	}

	public int myCardIdx{ get { return myCardIdx_; } set { myCardIdx_ = value; } }
}
}	// Sollanex
