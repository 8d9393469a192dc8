namespace Sollanex {
	/// <summary>
	/// スキルの使い方(cardSkillParamのtype)
	/// </summary>
	public static class SkillType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//空白.
			TYPE_NORMAL,	//通常攻撃.
			TYPE_ACTIVE,	//アクティブスキル(ゲージで使う).
			TYPE_PASSIVE,	//パッシブスキル(通常攻撃に代わる).
			TYPE_LEADER,	//リーダースキル.
		}
	}
}
