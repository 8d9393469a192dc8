// Type:M_Drop.
namespace Sollanex {
	/// <summary>
	/// How a drop table draws (dropParam "type").
	/// </summary>
	public static class DropType {
		//定義データ.
		public enum ID {
			TYPE_NULL,		//空白.
			TYPE_ONE,		//単発.
			TYPE_SUM,		//合算.
			TYPE_SUMMON,	//召喚.
		}
	}
}
