using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// パーツ：攻撃ターゲットまでの軌跡(子)
	/// </summary>
	public class BatEffParts_TargetLocusAtkChild : BatEffParts_TargetLocusSkillChild {
	}
}
