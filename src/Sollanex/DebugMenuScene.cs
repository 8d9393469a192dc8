/*
 * Scene object that starts an asynchronous load of the debug menu level when constructed. Its
 * Update reports the scene as unfinished until an end is requested, then marks it ended.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex{
//======================================================================
/// DebugMenuScene
//======================================================================
public class DebugMenuScene : SceneBase
{
	private DebugMenu debugMenu_ = null;

	//-------------------------------------------------------
	//! @brief コンストラクタ
	//-------------------------------------------------------
	public DebugMenuScene()
	{
		ApplicationLoadLevelAsync( SceneName.DebugMenu, false );
	}

	//-------------------------------------------------------
	//! @brief デストラクタ
	//-------------------------------------------------------
	public override void Destroy()
	{
	}

	//-------------------------------------------------------
	//! @brief 初期化
	//-------------------------------------------------------
	public override void Init()
	{
	}

	//-------------------------------------------------------
	//! @brief 更新
	//-------------------------------------------------------
	public override bool Update()
	{
		// Before an end is requested, this returns the existing isEnd unchanged; after the
		// request, it sets isEnd_ so isEnd reports completion.
		if( !reqEnd ){ return isEnd; }
		
		isEnd_ = true;
		
		return isEnd;
	}
}
}
