// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// Stage category (stageParam TYPE_PARAM param1). Only TYPE_MAIN stages make up the player's
	/// progress through an area.
	/// </summary>
	public static class StageType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//空白.
			TYPE_MAIN,		//メインステージ.
			TYPE_SUB,		//サブステージ(マップには出さない).
			TYPE_EXTRA,		//エクストラステージ(クエストボーナスなし).
		}
	}
}
