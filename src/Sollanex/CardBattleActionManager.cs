/*
 * Creates skill action objects from skill parameter data by reflection. The skill's genre is
 * turned into a class name, looked up in the Sollanex namespace, instantiated with its
 * parameterless constructor and then given the parameters through Set. Also defines a buff that
 * adds four stats and a cool-time offset to each target card.
 */
using System;
using System.Collections.Generic;
using SolviVik;
using UnityEngine;

namespace Sollanex {
	// カード要素のスキルのインスタンスを生成するマネージャ
	public class CardBattleActionManager : SingletonMonoBehaviour<CardBattleActionManager> {

		public CardBattleActionManager() {
		}
		
		public override void OnInitialize() {
		}

		public override void OnFinalize() {
		}

		// インスタンスを生成して返す
		public static BatEff_Act GetActionObject(string _idName) {
			CardSkillParamData param = CardDataManager.GetSkillParam(_idName);
			return GetActionObject(param);
		}
		
		// インスタンスを生成して返す
		public static BatEff_Act GetActionObject(CardSkillParamData _param) {
			CardBattleActionManager self = instance;
			// Without the scene singleton, no object is created and null is returned.
			if (null == self) {
				return null;
			}
			BatEff_Act ret = null;

			string clsName = SkillGenreType.ID_TO_CLSNAME(_param.genre);

			// Type.GetType with a name that is not assembly-qualified searches only the calling
			// assembly and the core library.
			System.Type type = System.Type.GetType("Sollanex."+clsName);
			if(type == null){
				// An unknown class name falls back to a plain BatEff_Act that is not given the
				// parameters.
				return new BatEff_Act();
			}
			
			ret = Activator.CreateInstance (type) as BatEff_Act;
			ret.Set (_param);
			
			return ret;
		}
		
		// インスタンスを生成して返す
		public static T GetActionSkill<T>(string _idName) where T : BatEff_Act {
			CardSkillParamData param = CardDataManager.GetSkillParam(_idName);
			return GetActionSkill<T>(param);
		}
		
		// インスタンスを生成して返す
		public static T GetActionSkill<T>(CardSkillParamData _param) where T : BatEff_Act {
			// Gives null if the created action is not a T.
			return GetActionObject (_param) as T;
		}
	}
	
	
	//////////////////////////////////////////////////
	// スキル使用に伴うパラメータの変化
	//////////////////////////////////////////////////
	public class BatEff_ActBuffAddStatus : BatEff_ActBuffBase {

		public float atk { get; set; }
		
		public float def { get; set; }
		
		public float intelligence { get; set; }

		public float mnd { get; set; }
		
		public float coolTimeOffSet { get; set; }

		public BatEff_ActBuffAddStatus () {
			atk = 0.0f;
			def = 0.0f;
			intelligence = 0.0f;
			mnd = 0.0f;
			coolTimeOffSet = 0.0f;
		}
		
		public override void ChangeStatus() {
			foreach(BattleWorkCardBase bw in listTargetBw_){
				// The four stats are truncated to int, while coolTimeOffSet is added to spd as a
				// float.
				bw.nowCardWork.pubAtk += (int)atk;
				bw.nowCardWork.pubDef += (int)def;
				bw.nowCardWork.pubIntelligence += (int)intelligence;
				bw.nowCardWork.pubMnd += (int)mnd;

				bw.spd += coolTimeOffSet;
				
				bw.buffMng.listBuffName.AddRange(listBuffName);
			}
		}
		
	}
}
