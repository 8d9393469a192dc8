namespace Sollanex {
	/// <summary>
	/// スキルの対象(cardSkillParamのgroupとtarget)
	/// group:THEMなら相手側、それ以外は自分側。target:その側の誰に効くか
	/// </summary>
	public static class TargetType {
		//定義データ.
		public enum ID {
			TARGET_NULL,	//空白.
			/// <summary>
			/// Only THEM and US are group values. The values after them are target values.
			/// </summary>
			THEM,			//相手側(group).
			US,				//自分側(group).
			ONE,			//単体(相手:一番近い一枚 / 自分:自分).
			LONGIT,			//列.
			LONGIT_ONE,		//味方列単体.
			FORWARD,		//前列.
			SIDE_TAR,		//前列・単体.
			BACK,			//後列.
			ALL,			//全体.
			RAD,			//ランダム.
		}
	}
}
