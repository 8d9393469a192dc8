/*
 * Converts shop item types between enum value, name string and name-table position. Here enum
 * values equal positions, 0 and 1, but conversions still go through the name.
 */
namespace Sollanex {
/// <summary>
/// ショップで売ってるアイテムトの種類  
/// </summary>
public static class ShopType
{
	public enum ID
	{
		SHOPTYPE_NULL		= 0,
		E_CRYSTAL			= 1,
	}
	public static readonly string[] IDX_TO_NAME_TBL = new string[] {
		"SHOPTYPE_NULL",
		"E_CRYSTAL",
	};

	public static string		ID_TO_NAME(ID _id)		{ return _id.ToString(); }
	public static int			ID_TO_IDX(ID _id)		{ return NAME_TO_IDX(ID_TO_NAME(_id)); }

	public static int			NAME_TO_IDX(string _name){ return System.Array.IndexOf(IDX_TO_NAME_TBL, _name); }
	/// <summary>
	/// A name outside the table, null included, yields SHOPTYPE_NULL without calling
	/// SolviVik.EnumUtil.NameToEnum.
	/// </summary>
	public static ID			NAME_TO_ID(string _name){ int i = NAME_TO_IDX(_name); return (0 <= i) ? SolviVik.EnumUtil.NameToEnum<ID>(_name, ID.SHOPTYPE_NULL) : ID.SHOPTYPE_NULL; }

	public static string		IDX_TO_NAME(int _idx)	{ return (0 <= _idx && _idx < IDX_TO_NAME_TBL.Length) ? IDX_TO_NAME_TBL[_idx] : null; }
	public static ID			IDX_TO_ID(int _idx)		{ return NAME_TO_ID(IDX_TO_NAME(_idx)); }

}
}
