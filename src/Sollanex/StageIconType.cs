// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// Icon drawn on a stage of the map (stageParam TYPE_PARAM param5, TYPE_TERMINAL param3).
	/// </summary>
	public static class StageIconType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//アイコンなし.
			TYPE_VILLAGE,	//村.
			TYPE_TOWN,		//町.
			TYPE_LABO,		//研究所.
			TYPE_CAVE,		//洞窟.
			TYPE_MID_BOSS,	//中ボス.
			TYPE_BOSS,		//ボス.
		}
	}
}
