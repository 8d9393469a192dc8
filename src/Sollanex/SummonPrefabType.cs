// Type:M_Summon.
namespace Sollanex {
	/// <summary>
	/// Background scene kind of a summon demo, read from summonParam "prefabType". Nothing reads
	/// the value yet, so only the fallback is defined.
	/// </summary>
	public static class SummonPrefabType {
		//定義データ.
		public enum ID {
			NULL,		//空白.
		}
	}
}
