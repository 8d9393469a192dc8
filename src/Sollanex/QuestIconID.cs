/*
 * Converts quest icon types between enum value, name string and position in the name table. The
 * name is the bridge between them because enum values and table positions differ.
 */
namespace Sollanex {
public static class  QuestIconID
{
	public enum ID
	{
		TYPE_NULL			= 0,
		TYPE_NORMAL			= 1,
		TYPE_FIRE			= 2,
		TYPE_WATER			= 3,
		TYPE_WOOD			= 4,
		TYPE_LIGHT			= 5,
		TYPE_DARK			= 6,
		/// <summary>
		/// Its value is 10 but its table position is 7, so ID_TO_IDX(TYPE_E_CRYSTAL) returns 7,
		/// found by name.
		/// </summary>
		TYPE_E_CRYSTAL		= 10,
	}
	public static readonly string[] IDX_TO_NAME_TBL = new string[] {
		"TYPE_NULL",
		"TYPE_NORMAL",
		"TYPE_FIRE",
		"TYPE_WATER",
		"TYPE_WOOD",
		"TYPE_LIGHT",
		"TYPE_DARK",
		"TYPE_E_CRYSTAL",
	};

	public static string		ID_TO_NAME(ID _id)		{ return _id.ToString(); }
	public static int			ID_TO_IDX(ID _id)		{ return NAME_TO_IDX(ID_TO_NAME(_id)); }

	public static int			NAME_TO_IDX(string _name){ return System.Array.IndexOf(IDX_TO_NAME_TBL, _name); }
	/// <summary>
	/// Any name not in the table, null included, yields TYPE_NULL without calling
	/// SolviVik.EnumUtil.NameToEnum.
	/// </summary>
	public static ID			NAME_TO_ID(string _name){ int i = NAME_TO_IDX(_name); return (0 <= i) ? SolviVik.EnumUtil.NameToEnum<ID>(_name, ID.TYPE_NULL) : ID.TYPE_NULL; }

	public static string		IDX_TO_NAME(int _idx)	{ return (0 <= _idx && _idx < IDX_TO_NAME_TBL.Length) ? IDX_TO_NAME_TBL[_idx] : null; }
	public static ID			IDX_TO_ID(int _idx)		{ return NAME_TO_ID(IDX_TO_NAME(_idx)); }

}
}
