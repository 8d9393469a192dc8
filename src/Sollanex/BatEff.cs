/*
 * Base for battle presentation effects. An effect starts in NOP and is switched to RUN when
 * BattleEffectManager hands it an ID through RunEff. It counts as finished only when its step is
 * END and every child has a negative ID. Set stores the acting card and both fields and, by
 * default, then runs Init, so subclasses can use them there. Regist and Update are hooks with no
 * behaviour here: Regist returns -1 for "not played" and Update returns true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// バトルエフェクト基底クラス.
	/// </summary>
	public class BatEff {
		/// <summary>ステップ.</summary>
		protected enum STEP {
			NOP,	// 無し
			RUN,	// 動作中
			END,	// 終わった
		}
		
		// FXのシーケンスID.
		protected int fxInnerID_ = -1;
		
		// 計算結果.
		protected BattleWorkCalcResult result_ = null;
		
		// 演出の進行状態.
		protected SolviVik.Step step_ = null;
		
		// 次の演出を起動できるか.
		protected bool canRunNext_ = false;
	
		// FXで使われるエフェクト定義.
		protected List<EffectBase> listEffObj_ = new List<EffectBase>();
		
		// 自分のカードのワーク.
		protected BattleWorkCardBase myCardWork_ = null;
		
		// 自分のフィールドのワーク.
		protected BattleWorkFieldBase myField_ = null;

		// 相手のフィールドのワーク.
		protected BattleWorkFieldBase enemyField_ = null;

		// FXでの時間関係の割合.
		protected float FX_TIME_SCALE = Work.battle.speed;

		// 子供リスト.
		protected List<BatEff> children_ = null;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BatEff() {
			fxInnerID_ = -1;
			
			// Starting in NOP means isRun and isEnd are both false until RunEff is called.
			step_ = new SolviVik.Step((int)STEP.NOP);
			
			result_ = null;
			
			canRunNext_ = false;

			children_ = new List<BatEff>();
		}
		
		/// <summary>
		/// 破棄.
		/// </summary>
		public virtual void Destroy() {
			children_.Clear();
			
			// IsEndChildren reads a negative ID as finished, so a destroyed child stops holding up
			// its parent's isEnd.
			fxInnerID_ = -1;
		}
		
		// 使う人から演出の決定を許したら呼ばれる関数.
		public virtual void RunEff(int _btlEffectID) {
			// The ID comes from BattleEffectManager.SetEffect, which calls this before queueing
			// the effect, so the effect is already in RUN on its first update.
			fxInnerID_ = _btlEffectID;
			step_.step = (int)STEP.RUN;
		}
		
		/// <summary>
		/// メンバー変数を設定する.
		/// </summary>
		/// <param name='_myCardWork'>自分のカードのワーク.</param>
		public void Set(BattleWorkCardBase _myCardWork, BattleWorkFieldBase _myField, BattleWorkFieldBase _enemyField, bool _isInit = true) {
			myCardWork_ = _myCardWork;
			myField_ = _myField;
			enemyField_ = _enemyField;
			// Passing false skips Init, so the caller can set more state first and then call Init
			// itself.
			if (_isInit) {
				Init ();
			}
		}

		// 初期化.
		public virtual void Init() { }

		// エフェクトID.
		public int fxInnerID { get { return fxInnerID_;}}
		
		// 実行できるかどうか.
		public virtual bool isRun { get { return step_.IsStep((int)STEP.RUN); }}
		
		// 終わってるかどうか.
		public virtual bool isEnd { get { return step_.IsStep((int)STEP.END) && IsEndChildren(); }}
		
		// 次の処理に行っていいかどうか.
		public bool canRunNext { get { return canRunNext_;}}
		
		// 自分のカードモデル.
		public BattleWorkCardBase myCardWork { get { return myCardWork_; }}
		
		// 自分のカードオブジェ.
		public BattleCardBase myCardObj { get { return CardBattle.cardMng.GetCard(myCardWork); }}
		
		/// <summary>
		/// 自分で演出を起動するかどうかを持ったポインタを渡す.
		/// </summary>
		/// <returns>再生したエフェクトID。再生できなかった場合-1</returns>
		public virtual int Regist(bool _isRunEff) {
			return -1;
		}
		
		/// <summary>
		/// 自分で演出を起動する.
		/// </summary>
		/// <returns>再生したエフェクトID。再生できなかった場合-1</returns>
		public virtual int Regist() {
			return -1;
		}
		
		/// <summary>
		/// Update.毎フレーム呼ばれる.
		/// </summary>
		public virtual bool Update() {
			return true;
		}
		
		/// <summary>
		/// リセットする.
		/// </summary>
		protected virtual void Reset() {
			canRunNext_ = false;
			listEffObj_ = new List<EffectBase>();
		}
		
		/// <summary>
		/// エフェクトが全て破棄されているか.
		/// </summary>
		protected bool IsEffAllDestroy() {
			// Null entries count as destroyed, and an empty list gives true.
			foreach (var obj in listEffObj_) {
				if (obj != null && ! obj.isDestroy) {
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// 子要素が終わっているかどうか.
		/// </summary>
		protected bool IsEndChildren() {
			foreach (var child in children_) {
				// Any child with an ID of 0 or higher is still running; for example, child IDs
				// {-1, 5} give false.
				if (child.fxInnerID_ >= 0) {
					return false;
				}
			}
			return true;
		}
	}
}
