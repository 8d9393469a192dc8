namespace Sollanex {
	/// <summary>
	/// スキルの種類(cardSkillParamのgenre)と、その行動クラス(BatEff_Act*)
	/// </summary>
	public static class SkillGenreType {
		//定義データ.
		public enum ID {
			GENRE_NULL,	//空白.
			GENRE_PHYSICAL_ATK,	//物理攻撃(通常攻撃).
			GENRE_MAGIC_ATK,	//魔法攻撃.
			GENRE_POWER_ATK,	//強攻撃(前列で威力増).
			GENRE_COMBO_MAGIC_ATK,	//連続魔法攻撃.
			GENRE_COMBO_POWER_ATK,	//連続強攻撃.
			GENRE_COMBO_POWER_ATK_RAD_POS,	//連続強攻撃(ランダム位置).
			GENRE_ARROW_RAIN,	//矢の雨.
			GENRE_ADD_STATUS,	//ステータス加算.
			GENRE_CHANGE_DMG,	//被ダメージ変更.
			GENRE_DMG_SHIELD,	//ダメージ吸収の盾.
			GENRE_CHANGE_ATK_BY_HP_RATE,	//HP割合で攻撃変化.
			GENRE_NO_ABNORMAL,	//状態異常無効.
			GENRE_PARALYSIS,	//麻痺.
			GENRE_POISON,	//毒.
			GENRE_POISON_PARALYSIS,	//毒と麻痺.
			GENRE_PROVOCATION,	//挑発.
			GENRE_ABSORPTION_HP,	//HP吸収.
			GENRE_ABSORPTION_DEF,	//防御吸収.
			GENRE_RECOVERY_HP,	//HP回復.
			GENRE_RECOVERY_HP_RATE,	//HP割合回復.
			GENRE_RESURRECTION,	//蘇生.
			GENRE_LEADER_SKILL_CHANGE_ABNORMAL_PROBA,	//リーダー:状態異常確率.
			GENRE_LEADER_SKILL_CHANGE_ATTR_ATK_AFFINITY,	//リーダー:属性攻撃相性.
			GENRE_LEADER_SKILL_CHANGE_ATTR_DEF_AFFINITY,	//リーダー:属性防御相性.
			GENRE_LEADER_SKILL_CHANGE_CATE_ATK_AFFINITY,	//リーダー:種族攻撃相性.
			GENRE_LEADER_SKILL_CHANGE_CATE_DEF_AFFINITY,	//リーダー:種族防御相性.
			GENRE_LEADER_SKILL_CHANGE_STATUS,	//リーダー:ステータス.
			GENRE_LEADER_SKILL_CHANGE_STATUS_ABNORMAL_PROBA,	//リーダー:ステータスと状態異常確率.
			GENRE_LEADER_SKILL_CHANGE_STATUS_ATTR_ATK_AFFINITY,	//リーダー:ステータスと属性攻撃相性.
			GENRE_LEADER_SKILL_CHANGE_STATUS_ATTR_DEF_AFFINITY,	//リーダー:ステータスと属性防御相性.
			GENRE_LEADER_SKILL_CHANGE_STATUS_RECOVERY_HP,	//リーダー:ステータスとHP回復.
			GENRE_LEADER_SKILL_CHANGE_STATUS_WITH_SAME_SKILL,	//リーダー:同じスキルの数でステータス.
			GENRE_LEADER_SKILL_RECOVERY_HP,	//リーダー:HP回復.
			GENRE_PASSIVE_CHANGE_ATK_BY_HP_RATE,	//パッシブ:HP割合で攻撃.
			GENRE_PASSIVE_CHANGE_ATK_BY_SP_RATE,	//パッシブ:SP割合で攻撃.
			GENRE_PASSIVE_CHANGE_DEF_MND_BY_HP_RATE,	//パッシブ:HP割合で防御・精神.
			GENRE_PASSIVE_CHANGE_POWER_WHEN_FORWARD,	//パッシブ:前列で威力.
			GENRE_PASSIVE_CHANGE_SP_SPD_WHEN_FORWARD,	//パッシブ:前列でSP速度.
			GENRE_PASSIVE_NO_ABNORMAL,	//パッシブ:状態異常無効.
			GENRE_PASSIVE_RECOVERY_HP_WHEN_BACK,	//パッシブ:後列でHP回復.
		}

		//行動クラス名.
		public static readonly string[] IDX_TO_CLSNAME_TBL = new string[] {
			string.Empty,
			"BatEff_ActPhysicalAtk",
			"BatEff_ActMagicAtk",
			"BatEff_ActPowerAtk",
			"BatEff_ActComboMagicAtk",
			"BatEff_ActComboPowerAtk",
			"BatEff_ActComboPowerAtkRadPos",
			"BatEff_ActArrowRain",
			"BatEff_ActAddStatus",
			"BatEff_ActChangeDmg",
			"BatEff_ActDmgShield",
			"BatEff_ActChangeAtkByHpRate",
			"BatEff_ActNoAbnormal",
			"BatEff_ActPararysis",
			"BatEff_ActPoison",
			"BatEff_ActPoisonParaysis",
			"BatEff_ActProvocation",
			"BatEff_ActAbsorptionHp",
			"BatEff_ActAbsorptionDef",
			"BatEff_ActRecoveryHp",
			"BatEff_ActRecoveryHpRate",
			"BatEff_ActResurrection",
			"BatEff_ActLeaderSkillChangeAbnormalProba",
			"BatEff_ActLeaderSkillChangeAttrAtkAffinity",
			"BatEff_ActLeaderSkillChangeAttrDefAffinity",
			"BatEff_ActLeaderSkillChangeCateAtkAffinity",
			"BatEff_ActLeaderSkillChangeCateDefAffinity",
			"BatEff_ActLeaderSkillChangeStatus",
			"BatEff_ActLeaderSkillChangeStatusAbnormalProba",
			"BatEff_ActLeaderSkillChangeStatusAttrAtkAffinity",
			"BatEff_ActLeaderSkillChangeStatusAttrDefAffinity",
			"BatEff_ActLeaderSkillChangeStatusRecoveryHp",
			"BatEff_ActLeaderSkillChangeStatusWithSameSkill",
			"BatEff_ActLeaderSkillRecoveryHp",
			"BatEff_ActPassiveChangeAtkByHpRate",
			"BatEff_ActPassiveChangeAtkBySpRate",
			"BatEff_ActPassiveChangeDefMndByHpRate",
			"BatEff_ActPassiveChangePowerWhenForward",
			"BatEff_ActPassiveChangeSpSpdWhenForward",
			"BatEff_ActPassiveNoAbnormal",
			"BatEff_ActPassiveRecoveryHpWhenBack",
		};

		public static string IDX_TO_CLSNAME( int _idx ) { return ( ( 0 <= _idx ) && ( _idx < IDX_TO_CLSNAME_TBL.Length ) ) ? ( IDX_TO_CLSNAME_TBL[_idx] ) : ( string.Empty ); }
		public static string ID_TO_CLSNAME( ID _id ) { return IDX_TO_CLSNAME( (int)_id ); }
	}
}
