/*
 * Maps each scene among enum value, constant name, scene name string and BGM id through three
 * parallel tables indexed by the same position. Every conversion goes through that position: names
 * are found with Array.IndexOf, and positions are range-checked, returning null outside the
 * tables. Adding a scene means adding it at the same position in the enum order and in all three
 * tables.
 */
namespace Sollanex {
public static class SceneType
{
	public enum ID
	{
		NULL,
		START_UP,
		TITLE,
		HOME,
		CARD_EDIT,
		SUMMON,
		SHOP,
		MENU,
		QUEST,
		BATTLE_NORMAL,
		QUEST_RESULT,
		ACHIEVEMENT,
		MESSAGE,
		FRIEND,
		OPENING_DEMO,
		PROLOGUE_DEMO,
		/// <summary>
		/// Its table position is 16, not 1000, so ID_TO_IDX(DEBUG_MENU) gives 16 via its name.
		/// </summary>
		DEBUG_MENU		=	1000	//デバッグメニュー。通常のメニュー(menu)と被るのを避けて大きな数字に飛ばす
	}
	public static readonly string[] IDX_TO_NAME_TBL = new string[] {
		"NULL",
		"START_UP",
		"TITLE",
		"HOME",
		"CARD_EDIT",
		"SUMMON",
		"SHOP",
		"MENU",
		"QUEST",
		"BATTLE_NORMAL",
		"QUEST_RESULT",
		"ACHIEVEMENT",
		"MESSAGE",
		"FRIEND",
		"OPENING_DEMO",
		"PROLOGUE_DEMO",
		"DEBUG_MENU"
	};
	public static readonly string[] IDX_TO_SCENENAME_TBL = new string[] {
		string.Empty,
		"StartUp",
		"Title",
		"Home",
		"CardEdit",
		"Summon",
		"Shop",
		"Menu",
		"Quest",
		"BattleNormal",
		"QuestResult",
		"Achievement",
		"Message",
		"Friend",
		"OpeningDemo",
		"PrologueDemo",
		"DebugMenu"
	};
	/// <summary>
	/// Empty strings mark scenes with no BGM id in this table, and several scenes repeat
	/// BGM_TITLE_01.
	/// </summary>
	public static readonly string[] IDX_TO_BGMID_TBL = new string[] {
		string.Empty,
		string.Empty,			// "START_UP"
		"BGM_TITLE_01",			// "TITLE",
		"BGM_TITLE_01",			// "HOME",
		"BGM_TITLE_01",			// "CARD_EDIT",
		"BGM_SUMMON_01",		// "SUMMON",
		"BGM_TITLE_01",			// "SHOP",
		"BGM_TITLE_01",			// "MENU",
		"BGM_QUEST_01",			// "QUEST",
		string.Empty,			// "BATTLE_NORMAL",
		string.Empty,			// "QUEST_RESULT",
		"BGM_TITLE_01",			// "ACHIEVEMENT",
		"BGM_TITLE_01",			// "MESSAGE",
		"BGM_TITLE_01",			// "FRIEND",
		"BGM_TITLE_01",			// "OPENING_DEMO",
		"BGM_TITLE_01",			// "PROLOGUE_DEMO",
		string.Empty			// "DEBUG_MENU"
	};

	//IDから名前に
	public static string		ID_TO_NAME(ID _id)			{ return _id.ToString(); }
	//IDからインデックスに
	public static int			ID_TO_IDX(ID _id)			{ return NAME_TO_IDX(ID_TO_NAME(_id)); }


	//名前からインデックスに
	public static int			NAME_TO_IDX(string _name)	{ return System.Array.IndexOf(IDX_TO_NAME_TBL, _name); }
	// 名前からIDに
	public static ID			NAME_TO_ID(string _name)	{ int i = NAME_TO_IDX(_name); return (0 <= i) ? SolviVik.EnumUtil.NameToEnum<ID>(_name, ID.NULL) : ID.NULL; }


	//インデックスから名前に
	public static string		IDX_TO_NAME(int _idx)		{ return (0 <= _idx && _idx < IDX_TO_NAME_TBL.Length) ? IDX_TO_NAME_TBL[_idx] : null; }
	/// <summary>
	/// A position outside the tables gives a null name, which NAME_TO_ID maps to NULL.
	/// </summary>
	public static ID 			IDX_TO_ID(int _idx)			{ return NAME_TO_ID(IDX_TO_NAME(_idx)); }
	public static string		IDX_TO_SCENENAME(int _idx)	{ return (0 <= _idx && _idx < IDX_TO_SCENENAME_TBL.Length) ? IDX_TO_SCENENAME_TBL[_idx] : null; }
	public static string		ID_TO_SCENENAME(ID _id)		{ return IDX_TO_SCENENAME(ID_TO_IDX(_id)); }
	public static string		NAME_TO_SCENENAME(string _name)	{ return IDX_TO_SCENENAME(NAME_TO_IDX(_name)); }
	/// <summary>
	/// Array.IndexOf returns the first match, so string.Empty maps to position 0 (NULL).
	/// </summary>
	public static int			SCENENAME_TO_IDX(string _scenename)	{ return System.Array.IndexOf(IDX_TO_SCENENAME_TBL, _scenename); }
	public static ID			SCENENAME_TO_ID(string _scenename)	{ return IDX_TO_ID(SCENENAME_TO_IDX(_scenename)); }
	public static string		SCENENAME_TO_NAME(string _scenename){ return IDX_TO_NAME(SCENENAME_TO_IDX(_scenename)); }
	public static string		IDX_TO_BGMID(int _idx)		{ return (0 <= _idx && _idx < IDX_TO_BGMID_TBL.Length) ? IDX_TO_BGMID_TBL[_idx] : null; }
	public static string		ID_TO_BGMID(ID _id)			{ return IDX_TO_BGMID(ID_TO_IDX(_id)); }
	public static string		NAME_TO_BGMID(string _name)	{ return IDX_TO_BGMID(NAME_TO_IDX(_name)); }
	/// <summary>
	/// Reverse lookup returns the first match only. "BGM_TITLE_01" gives position 2 (TITLE) even
	/// when HOME or SHOP use it, string.Empty gives 0 (NULL), and an unknown id gives -1.
	/// </summary>
	public static int			BGMID_TO_IDX(string _bgmid)	{ return System.Array.IndexOf(IDX_TO_BGMID_TBL, _bgmid); }
	public static ID			BGMID_TO_ID(string _bgmid)	{ return IDX_TO_ID(BGMID_TO_IDX(_bgmid)); }
	/// <summary>
	/// An unknown BGM id gives -1, so the name is null.
	/// </summary>
	public static string		BGMID_TO_NAME(string _bgmid){ return IDX_TO_NAME(BGMID_TO_IDX(_bgmid)); }
}
}
