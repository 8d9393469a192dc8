// Type:M_Stage.
namespace Sollanex {
	/// <summary>
	/// Term of a stage's quest row (stageParam TYPE_QUEST param2). StageWork.GetQualifiedNote takes
	/// the first quest row whose term holds; param3, when given, names the stage the term looks at,
	/// otherwise the term looks at the stage itself.
	/// </summary>
	public static class StageTermType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//条件なし.
			TYPE_NOT_CLEAR,	//対象ステージが未クリア.
			TYPE_CLEAR,		//対象ステージがクリア済み.
		}
	}
}
