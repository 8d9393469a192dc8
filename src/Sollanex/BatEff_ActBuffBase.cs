/*
 * Base class for timed buffs held by a card's or field's buff manager. Each manager Update calls
 * Update here, which adds frame time to nowTime. When nowTime passes maxTime (only if maxTime >
 * 0), it resets nowTime, calls RunWithTime and decrements cnt. Independently, time counts down and
 * calls TimeOutCB once it drops below zero. Either path sets isDestory, which the manager uses to
 * call Destroy and drop the buff. ChangeStatus appends listBuffName to the owner's buff names;
 * subclasses override it to apply their effect.
 */
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex {
	public class BatEff_ActBuffBase : BatEff_Act {
		
		#region Properties

		//ダメージを与えるまでの経過時間
		protected float nowTime { get; private set; }

		//ダメージを与える時間
		public float maxTime { get; set; }

		//持続時間
		public float time { get; set; }

		//回数
		public float cnt { get; set; }

		//破棄が必要か
		public bool isDestory { get; set; }
		
		//バフリスト
		public List<string> listBuffName { get; set; }

		#endregion

		#region Variables
		
		//エフェクト保存用
		protected Dictionary<Transform, EffectBase> dicEff_ = new Dictionary<Transform, EffectBase>();

		#endregion

		#region Methods    
		
		public BatEff_ActBuffBase(){
			
			nowTime = 0;
			maxTime = 0;
			// -1 leaves the duration unset, because Update only counts time down while it is above
			// zero.
			time = -1;
			// Starting at -1, decrements give -2, -3 and so on and never hit 0, so count never
			// ends the buff. With cnt = 3, the third tick marks it for removal.
			cnt = -1;
			
			isDestory = false;
			
			listBuffName = new List<string>();
		}
		
		public virtual void Init(){
			
		}
		
		/// <summary>
		/// アップデート
		/// </summary>
		public override bool Update(){
			
			// While paused, neither the tick timer nor the duration advances.
			if(CardBattle.isPause)return false;
		 
			//経過時間を計算
			nowTime += Time.deltaTime;

			//指定のタイミングなら継続処理を行う
			if(nowTime > maxTime && maxTime > 0){
				
				// The timer is reset to 0 rather than reduced by maxTime, so the overshoot is
				// dropped. With maxTime 1.0 and nowTime 1.02, the next tick comes a full second
				// later.
				nowTime = 0;
				
				//継続で行う処理
				RunWithTime();
				
				cnt -- ;//回数を減らす
				
				//回数が０なら破棄
				if(cnt == 0){
					isDestory = true;
				}
			}


			//持続時間が指定されているなら経過を計算
			if(time > 0){
				
				time -= Time.deltaTime;
				
				//指定の時間が経過済みなら破棄
				if(time < 0){
					//時間切れ
					TimeOutCB();
					
					isDestory = true;
				}
			}

			//破棄するかを返す
			return isDestory;
		}
		
		/// <summary>
		/// 変更を行う
		/// </summary>
		public virtual void ChangeStatus(){
			
			myCardWork_.buffMng.listBuffName.AddRange(listBuffName);
		}
		
		/// <summary>
		/// ダメージの計算
		/// </summary>
		public virtual int CalcDmg(int _dmg){
			
			// Identity by default. The manager chains every buff's CalcDmg, so a buff that does
			// not change damage passes it through untouched.
			return _dmg;
			
		}
		
		/// <summary>
		/// 一定時間ごとの処理
		/// </summary>
		public virtual void RunWithTime(){
			
			
		}
		
		/// <summary>
		/// カードワークに追加
		/// </summary>
		public virtual void Add(BattleWorkCardBase _card){
			// myCardWork_ must be set before buffMng.Add, because that call immediately runs
			// ChangeStatus on every held buff, this one included. Init runs only after the buff is
			// in the list.
			myCardWork_ = _card;
			_card.buffMng.Add(this);
			
			Init();
		}
		/// <summary>
		/// フィールドにバフを追加
		/// </summary>
		public virtual void Add(BattleWorkCardBase _card, BattleWorkFieldBase _field){
			myCardWork_ = _card;
			_field.buffMng.Add(this);
			
			Init();
		}
		
		/// <summary>
		/// 時間切れ
		/// </summary>
		protected virtual void TimeOutCB(){
			
		}
		
		/// <summary>
		/// 破棄を行う
		/// </summary>
		public override void Destroy(){
			
			base.Destroy();

			foreach(EffectBase tmp in dicEff_.Values){
				// Skips entries that are null or whose Unity object is already gone.
				if(!tmp)continue;
				// Effects are not destroyed here. They are told to stop looping and remove
				// themselves, and the dictionary is then emptied.
				tmp.isAutoDestroy = true;
				tmp.isLoop = false;
			}
			
			dicEff_.Clear();
		}
		#endregion
	}
}
