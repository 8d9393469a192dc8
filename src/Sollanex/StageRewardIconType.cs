// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// Marker of a stage reward on the map (stageParam TYPE_REWARD param1). A stage without a
	/// TYPE_REWARD row keeps TYPE_E_CRYSTAL but shows nothing, as it has no reward drop.
	/// </summary>
	public static class StageRewardIconType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//表示なし.
			TYPE_E_CRYSTAL,	//Eクリスタル.
			TYPE_TREASURE,	//宝箱.
		}
	}
}
