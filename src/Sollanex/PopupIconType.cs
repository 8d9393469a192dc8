/*
 * Defines the popup icon kinds as an enum and offers conversions among an enum value, its name and
 * an index. Each conversion passes straight to the matching SolviVik.EnumUtil generic method, with
 * ID as the type argument.
 */
namespace Sollanex
{
	/// <summary>
	/// ポップアップアイコン種別の定義
	/// </summary>
	public static class PopupIconType
	{
		/// <summary>
		/// enumと文字列変換用データ
		/// ポップアップアイコン種別
		/// </summary>
		public enum ID
		{
			TYPE_NULL = 0,
			TYPE_FIRE,
			TYPE_WATER,
			TYPE_WOOD,
			TYPE_LIGHT,
			TYPE_DARK,
			/// <summary>
			/// TYPE_TREASURE jumps to 10, so the values 6 to 9 are not assigned to any kind.
			/// </summary>
			TYPE_TREASURE = 10,
		}

		//変換
		public static string ID_TO_NAME(PopupIconType.ID		_id)	{ return SolviVik.EnumUtil.EnumToName<ID>(_id); }
		public static int    ID_TO_IDX (PopupIconType.ID		_id)	{ return SolviVik.EnumUtil.EnumToIdx<ID>(_id); }
		public static int    NAME_TO_IDX(string					_name)	{ return SolviVik.EnumUtil.NameToIdx<ID>(_name); }
		public static PopupIconType.ID NAME_TO_ID(string		_name)	{ return SolviVik.EnumUtil.NameToEnum<ID>(_name); }
		public static string IDX_TO_NAME(int					_idx)	{ return SolviVik.EnumUtil.IdxToName<ID>(_idx); }
		public static PopupIconType.ID IDX_TO_ID(int			_idx)	{ return SolviVik.EnumUtil.IdxToEnum<ID>(_idx); }
	}
}
