/*
 * Holds the buffs of one card or field. Update advances each buff, destroys and removes those
 * marked isDestory, then reruns ChangeStatus for the rest. Add appends a buff, resets the target's
 * parameters when a target is set, and reapplies every buff. CalcDmg passes damage through each
 * buff in list order. listBuffName collects the names buffs append during ChangeStatus, and
 * ResetParam empties it.
 */
using System.Collections.Generic;

namespace Sollanex {
	/// <summary>
	/// 一人のカードが持うバフの管理
	/// </summary>
	public class CardBattleBuffManager {
		
		//持ってるバフのリスト
		private List<BatEff_ActBuffBase> buffList_;
		public List<BatEff_ActBuffBase> buffList { get{return buffList_;} }
		
		
		//対応するワーク
		private BattleWorkCardBase target_;
		
		
		//バフの名前リスト
		public List<string> listBuffName { get; set; }
		
		/// <summary>
		/// This constructor leaves target_ null, so Add and ResetParam skip the target reset.
		/// </summary>
		public CardBattleBuffManager(){
			buffList_ = new List<BatEff_ActBuffBase>();
			listBuffName = new List<string>();
		}
		
		/// <summary>
		/// 自身のワークも設定
		/// </summary>
		public CardBattleBuffManager(BattleWorkCardBase _target){
			buffList_ = new List<BatEff_ActBuffBase>();
			listBuffName = new List<string>();
			target_ = _target;
		}

		/// <summary>
		/// 処理or破棄実行
		/// </summary>
		public void Update(){

			BatEff_ActBuffBase tmp = null;
			
			// Count is read on each pass, and i-- after a removal keeps the next buff from being
			// skipped. With A, B, C where B is marked at i=1, B is removed, i goes back to 0 and
			// then to 1, which is now C.
			for(int i=0; i<buffList_.Count; i++){
				
				tmp = buffList_[i];//取ってくる
				
				tmp.Update();
				
				//破棄が必要なら破棄
				if(tmp.isDestory){
					tmp.Destroy();
					
					buffList_.Remove(tmp);
					
					i--;
				}
			}
			
			// Effects of the remaining buffs are applied after all removals for this frame.
			ChangeStatus();//効果
		}

		/// <summary>
		/// 指定名前のバフが存在しているかを返す
		/// </summary>
		public bool IsExistBuffByName(string _clsName){
			foreach(BatEff_ActBuffBase tmp in buffList_){
				// Compares the full class name, such as "Sollanex.BatEff_ActBuffPoison", so
				// subclasses do not match.
				if(tmp.GetType().FullName == _clsName){
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// バフリストへ追加
		/// </summary>
		public void Add(BatEff_ActBuffBase _buff){
			buffList_.Add(_buff);
			
			//バフを保持しに行った場合はリセット
			if(target_ != null){
				// The target's parameters are reset before every buff is reapplied, including the
				// new one.
				target_.ResetParam();
			}
			
			//効果
			ChangeStatus();
		}
		
		/// <summary>
		/// 効果
		/// </summary>
		private void ChangeStatus(){
			foreach(BatEff_ActBuffBase tmp in buffList_){
				tmp.ChangeStatus();
			}
		}
		
		/// <summary>
		/// ダメージ計算
		/// </summary>
		public int CalcDmg(int _dmg){
			foreach(BatEff_ActBuffBase tmp in buffList_){
				// Each buff sees what the previous ones left. A shield with hp 30 given 50 passes
				// 20 to the buffs after it.
				_dmg = tmp.CalcDmg(_dmg);
			}
			
			return _dmg;
		}
		
		/// <summary>
		/// クリア
		/// </summary>
		public void Clear(){
			// Every buff is destroyed first, then the list is emptied in one step.
			for(int i=0; i<buffList_.Count; i++){
				buffList_[i].Destroy();
			}
			
			buffList_.Clear();
		}
		
		/// <summary>
		/// 全ての状態異常をクリア
		/// </summary>
		public void ClearAbnormal(){
			// Only poison and paralysis count as abnormal here; other buffs are kept.
			string[] abnormalName = new string[]{"Sollanex.BatEff_ActBuffPoison", "Sollanex.BatEff_ActBuffPararysis"};
			
			// Iterates backwards so RemoveAt does not shift buffs not yet visited. The break stops
			// checking names against an index that was just removed.
			for(int i=buffList_.Count-1; i>=0; i--){
				for(int n=0; n<abnormalName.Length; n++){
					if(buffList_[i].GetType().FullName == abnormalName[n]){
						
						buffList_[i].Destroy();
						buffList_.RemoveAt(i);						
						
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// バフリセット
		/// </summary>
		public void ResetParam(){
			if(target_ != null){
				target_.ResetParam();
			}
			
			// Buff names are rebuilt from scratch by the next ChangeStatus pass.
			listBuffName.Clear();
		}

	}
}
