using UnityEngine;
using SolviVik;

namespace Sollanex{
//======================================================================
/// DebugTestFenroniaScene
//======================================================================
public class DebugTestFenroniaScene : SceneBase
{
	//-------------------------------------------------------
	//! @brief コンストラクタ
	//-------------------------------------------------------
	public DebugTestFenroniaScene()
	{
	}
}
}
