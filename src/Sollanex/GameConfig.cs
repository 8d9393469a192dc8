/*
 * Global build, language, network, screen and frame settings. NET_MODE combines the build mode
 * with NET_MODE_: final and release builds always use the server mode, and other builds use
 * NET_MODE_. The enable and payment properties derive from NET_MODE.
 */
using UnityEngine;

namespace Sollanex{
//======================================================================
/// GameConfig
//======================================================================
public static class GameConfig
{
    public static readonly int BUILD_MODE_DEBUG = 1;
    public static readonly int BUILD_MODE_RELEASE = 2;
    public static readonly int BUILD_MODE_FINAL = 0;
	/// <summary>
	/// The debug build is selected here, so NET_MODE is free to use NET_MODE_.
	/// </summary>
	public static readonly int BUILD_MODE = BUILD_MODE_DEBUG;
	public static bool IS_BUILD_MODE(int _mode){ return (BUILD_MODE == _mode); }

	public static readonly LangType.ID LANG_TYPE_DEFAULT = LangType.ID.MSG_LANG_TYPE_ENG;
	/// <summary>
	/// The language used when networking is disabled.
	/// </summary>
	public static readonly LangType.ID LANG_TYPE_NET_MODE_DISABLE = LangType.ID.MSG_LANG_TYPE_JPN;

	public static readonly string GAME_TITLE = "Phantom Chronicle Rush Fire";
	public static readonly string GAME_VERSION = "1.0.3";
	public static readonly int GAME_VERSION_NUM = 10;
	public static readonly string SAVE_VERSION = "0.00";
	
	//通信
    public static readonly int NET_MODE_DISABLE = 1;
	public static readonly int NET_MODE_ENABLE_LOCAL = 2;
    public static readonly int NET_MODE_ENABLE_TEST = 3;
	public static readonly int NET_MODE_ENABLE_STAGING = 4;
    public static readonly int NET_MODE_ENABLE_SERVER = 0;
	/// <summary>
	/// Applies only to builds that are neither final nor release.
	/// </summary>
	private static readonly int NET_MODE_ = NET_MODE_ENABLE_LOCAL;
	public static int NET_MODE{ get{
		// Traced with the current values: BUILD_MODE is 1 (debug), so this returns NET_MODE_,
		// which is 2 (local).
		return 
			(IS_BUILD_MODE(BUILD_MODE_FINAL) || IS_BUILD_MODE(BUILD_MODE_RELEASE))?
				NET_MODE_ENABLE_SERVER:
				NET_MODE_
			;
	} }
	public static bool IS_NET_MODE(int _mode){ return (NET_MODE == _mode); }
	/// <summary>
	/// True for every mode except NET_MODE_DISABLE, so with local mode it is true.
	/// </summary>
	public static bool IS_NET_MODE_ENABLE{ get{ return 
		(IS_NET_MODE(NET_MODE_ENABLE_LOCAL) || IS_NET_MODE(NET_MODE_ENABLE_SERVER) || IS_NET_MODE(NET_MODE_ENABLE_TEST) || IS_NET_MODE(NET_MODE_ENABLE_STAGING))
	; } }
	
	/// <summary>
	/// Only the server and test modes allow payment, so local mode gives false.
	/// </summary>
	public static bool IS_PAYMENT_ENABLE{ get{ return 
		(IS_NET_MODE(NET_MODE_ENABLE_SERVER) || IS_NET_MODE(NET_MODE_ENABLE_TEST))
	; } }
	
	//-------------------------------------------------------
	//! @name ゲーム基本
	//-------------------------------------------------------
	public static readonly int SCREEN_WIDTH = 720;
	public static readonly int SCREEN_WIDTH_MAX = 960;
	public static readonly int SCREEN_HEIGHT = 1280;
	
	//! FPS
	public static readonly float FRAME_RATE		= 30.0f;
	/// <summary>
	/// The duration of one frame in seconds: 1 / 30 ≈ 0.0333.
	/// </summary>
	public static readonly float FRAME_CLOCK	= 1.0f / FRAME_RATE;
	
	//! 時間
	public static readonly float INIT_TIME_SCALE = 1.0f;
	
	//-------------------------------------------------------
	//! @name フォント
	//-------------------------------------------------------
	public static readonly string DYNAMIC_FONT_FILE_NAME = "Fonts/FOT-RodinRosePro-B";
}
}
