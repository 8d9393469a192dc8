using UnityEngine;

namespace Sollanex
{
	//--------------------------------------
	// ここが計算統括クラス
	//--------------------------------------
	public class CardBattleCalculator : SolviVik.SingletonMonoBehaviour<CardBattleCalculator> {

		private BattleWorkCalcResult		result_ = null;							// 計算結果

		/**
		* 初期化処理.
		*/
		override public void OnInitialize(){
			this.result_ = null;
		}

		/**
		* 終了処理.
		*/
		override public void OnFinalize(){
		}

		/**
		* 計算結果を取得する.
		* @return 計算結果
		*/
		public static BattleWorkCalcResult GetResult()
		{
			var instance = CardBattleCalculator.instance;
			if (null == instance)
			{
				return null;
			}

			return instance.result_;
		}

		/**
		* 毒ダメージ計算を行う.
		* @param _atkBw 攻撃カードの作業データ
		* @param _defBw 防御カードの作業データ
		* @param _pow 計算倍率
		* @param _isMagic 魔法攻撃か
		* @param _result 計算結果
		*/
	    public static void CalcPoisonDmg(BattleWorkCardBase _atkBw, BattleWorkCardBase _defBw, float _pow, bool _isMagic, BattleWorkCalcResult _result) {
	        // Poison damage never rolls a critical and ignores affinity tables.
	        CalcAtkDmg(_atkBw, _defBw, _pow, _isMagic, false, false, _result);
	    }

		/**
		* 攻撃力計算を行う.
		* @param _atkBw 攻撃カードの作業データ
		* @param _defBw 防御カードの作業データ
		* @param _pow 計算倍率
		* @param _isMagic 魔法攻撃か
		* @param _result 計算結果
		*/
	    public static void CalcAtkDmg(BattleWorkCardBase _atkBw, BattleWorkCardBase _defBw, float _pow, bool _isMagic, BattleWorkCalcResult _result) {
	        CalcAtkDmg(_atkBw, _defBw, _pow, _isMagic, true, true, _result);
	    }

		/**
		* 攻撃力計算を行う.
		* @param _atkBw 攻撃カードの作業データ
		* @param _defBw 防御カードの作業データ
		* @param _pow 計算倍率
		* @param _isMagic 魔法攻撃か
		* @param isCrit クリティカル抽選を行うか
		* @param _isAttr 相性を反映するか
		* @param _result 計算結果
		*/
	    public static void CalcAtkDmg(BattleWorkCardBase _atkBw, BattleWorkCardBase _defBw, float _pow, bool _isMagic, bool isCrit, bool _isAttr, BattleWorkCalcResult _result) {
			float rateAtk = 1.0f;
			int atkDmg   = 0;// 攻撃ダメージ
			int affDmg   = 0;// 相性ダメージ
			int critDmg  = 0;// クリティカルダメージ
	        
			float CriticalProba = BattleDataManager.GetHitTypeHitRate(HitType.ID.DMG_CRITICAL);	 // クリティカル出現確率
	        // Speed is capped at 4 and scaled to 0..1. The critical chance moves from the table
	        // base rate toward 15% as speed falls. Example: base 0.05, spd 2 gives 0.05 + 0.5 *
	        // 0.10 = 0.10. At spd 4 the base rate is unchanged.
	        float ratSpd = _atkBw.spd > 4 ? 4 : _atkBw.spd; // 4で打ち止め
	        ratSpd /= 4;
	        CriticalProba += (1 -ratSpd) *(.15f - CriticalProba); // 素早さ最大時はクリ確率15%で
			float hitP = UnityEngine.Random.Range(0.0f, 1.0f); 
			int hitT =	(hitP < CriticalProba && (!Work.flag.GetFlag(LocalFlagID.ID.LOCAL_FLAG_BATTLE_PLAYER_NO_CRITICAL)) && isCrit) ? (int)HitType.ID.DMG_CRITICAL : (int)HitType.ID.DMG_NORMAL;		// クリティカル抽選
	      	
			//-----------------------
			// 攻撃力
			//-----------------------
			if( _defBw.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL ){
				float atk = (_isMagic)? _atkBw.intelligence : _atkBw.atk;
				// Clamped to at least 1 so the atk/def division never divides by zero.
				if( atk < 1 ){
					atk = 1.0f;
				}

				// 物理か魔法かで分かれる
				float def	= (_isMagic)? _defBw.mnd : _defBw.def;
				if( def < 1 ){
					def = 1.0f;
				}

				// 攻撃力計算
				float rate = 		(int)( 	(( (float)_atkBw.lv * 5 / 5 + 2 )
													 * ( ((int)_atkBw.nowCardWork.GetCardParam().rare-1) * 2 / 10f + 1 )
													 * _pow * atk / def / 50 + 2 ) * UnityEngine.Random.Range(0.85f, 1.0f) ) ;	// php/battleWork/math/dmgcalcbase.phpの関数を参考

				// 相性テーブル
				rateAtk *= (_isAttr)? _defBw.nowCardWork.cateAffinityDef[  _atkBw.cate ] : 1;
				rateAtk *= (_isAttr)? _atkBw.nowCardWork.cateAffinityAtk[ _defBw.cate ] : 1;
				rateAtk *= (_isAttr)? _defBw.nowCardWork.attrAffinityDef[ _atkBw.attr ] : 1;
	            rateAtk *= BattleDataManager.GetHitTypeDmgRate((HitType.ID)hitT);
				rate *= rateAtk;

				// A zero multiplier, for example from immunity, gives exactly 0 damage. Any
				// positive multiplier guarantees at least 1 damage.
				if( rateAtk > 0 ){//2015/06/16 ダメージ0を確実に表示する
					if( rate < 1) rate = 1; // 最低保証
				}else{
					rate = 0;
				}

				atkDmg = (int)rate;
				// The second value starts from the truncated base damage and adds attribute and
				// physical or magic affinity on top.
				float affrate = atkDmg;

				// 相性計算
				affDmg = 0;
				rateAtk = (_isAttr)? _atkBw.nowCardWork.attrAffinityAtk[ _defBw.attr ] : 1;
				rateAtk *= (_isMagic)? _defBw.magicAffinity : _defBw.physicsAffinity;

				if( rateAtk > 1 ){
					affDmg = _atkBw.attr; // 一応、有利な場合は、攻撃側の属性を返しておく
				}
				affrate   *= rateAtk;

				if( rateAtk > 0 ){//2015/06/16 ダメージ0を確実に表示する
					if( affrate < 1) affrate = 1; // 最低保証
				}else{
					affrate = 0;
				}

				critDmg = (int)affrate;
			}

			// 攻撃結果を保存する
			if( _result != null ){
				_result.AddDamageResult(
					CardBattle.cardMng.GetCard( _atkBw ), 
					CardBattle.cardMng.GetCard( _defBw ),
					atkDmg, critDmg, hitT, affDmg 
					);
			}
		}


		//-----------------------
		// 被回復値計算
		// _recvHpの値に影響を与える。
		//-----------------------
		/**
		* 被回復値計算を行う.
		* @param _atkBw 攻撃カードの作業データ
		* @param _defBw 防御カードの作業データ
		* @param _recvHp 被回復値
		* @param _result 計算結果
		*/
		public static void CalcRecvHp(BattleWorkCardBase _atkBw, BattleWorkCardBase _defBw, ref int _recvHp, BattleWorkCalcResult _result){
			CalcRecvHp(_atkBw, _defBw, ref _recvHp, _result, true);
		}

		/**
		* 被回復値計算を行う.
		* @param _atkBw 攻撃カードの作業データ
		* @param _defBw 防御カードの作業データ
		* @param _recvHp 被回復値
		* @param _result 計算結果
		* @param _isCrit クリティカル判定を行うか
		*/
		public static void CalcRecvHp(BattleWorkCardBase _atkBw, BattleWorkCardBase _defBw, ref int _recvHp, BattleWorkCalcResult _result, bool _isCrit)
	    {
			// Healing never crits, whatever the caller passes.
			_isCrit = false;	// クリティカルしないように

			// クリティカル抽選
			float   CriticalProba = BattleDataManager.GetHitTypeHitRate( HitType.ID.DMG_CRITICAL);	 // クリティカル出現確率
			float hitP = UnityEngine.Random.Range(0.0f, 1.0f);
			int hitT =	(hitP < CriticalProba && _isCrit )? (int)HitType.ID.DMG_CRITICAL : (int)HitType.ID.DMG_NORMAL;

			// 回復値
			_recvHp = (int)( _recvHp * BattleDataManager.GetHitTypeDmgRate( (HitType.ID)hitT ) );
			// Healing is always at least 1 HP, even when the incoming value is 0 or negative.
			if( _recvHp < 1 ){
				_recvHp = 1;
			}

			// 回復結果を保存する
			if( _result != null ){
				_result.AddDamageResult(
					CardBattle.cardMng.GetCard( _atkBw ), 
					CardBattle.cardMng.GetCard( _defBw ),
					_recvHp , _recvHp , hitT , 0 
					);
			}
		}
		//-----------------------
		// 異常付与確率
		// @param _atkBw	攻撃カードの作業データ
		// @param _defBw	防御カードの作業データ
		// @param _rate		発動確率(0.0～1.0)
		// @param _type		状態異常のタイプ
		//-----------------------
		/**
		* 異常を付加可能か判定する.
		* @param _atkBw 攻撃カードの作業データ
		* @param _defBw 防御カードの作業データ
		* @param _rate 発動確率
		* @param _type 状態異常のタイプ
		*/
		public static bool IsAbnormal(BattleWorkCardBase _atkBw, BattleWorkCardBase _defBw, float _rate, AbnormalType.ID _type){
			if (_defBw.isDead) {
				return false;
			}

			float rand = UnityEngine.Random.Range(0.0f, 1.0f);
			
			// レベル差で発動率を変化
			_rate += ( _atkBw.lv - _defBw.lv )*0.01f;
			
			// 敵の発動耐久率を計算;
			_rate *= _defBw.abnormalProba[(int)_type];
			
			// A rate at or below 0 never succeeds; a rate of 1 or more always does.
			return (rand < _rate);
		}
	}
}
