// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// What earns a stage's reward drop (stageParam TYPE_REWARD param3). The map shows the reward
	/// marker until it is earned.
	/// </summary>
	public static class StageRewardTermType {
		//定義データ.
		public enum ID {
			TYPE_NULL,				//初回クリア.
			TYPE_BONUS_COMPLETE,	//クエストボーナスを全て獲得.
			TYPE_CLEAR_COUNT,		//クリア回数がparam4に到達.
		}
	}
}
