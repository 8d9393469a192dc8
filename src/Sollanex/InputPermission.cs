/*
 * Sets a UIPanel's depth to control which UI receives input. Each PERMIT_LEVEL maps to a base
 * depth, and additionalDepth is added to it.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollanex;


namespace Sollanex
{
	public class InputPermission : MonoBehaviour
	{
		private int additionalDepth_ = 10; // UIの重なる順序が狂わないようにDepth調整用 10の倍数で設定

		private const int	COMMON_UI_DEPTH = 100;
		private const int	GAME_UI_DEPTH = 50;
		private Dictionary<PERMIT_LEVEL, int> depthSetting =
		new Dictionary<PERMIT_LEVEL, int>()
		{ { PERMIT_LEVEL.PERMIT_ALL, 0 },
			{ PERMIT_LEVEL.PERMIT_COMMON_UI, GAME_UI_DEPTH },
			{ PERMIT_LEVEL.BLOCK_ALL, COMMON_UI_DEPTH },
		};

		[SerializeField] private	UIPanel	permission;

		public enum PERMIT_LEVEL
		{
			PERMIT_ALL = 0,
			PERMIT_COMMON_UI,
			BLOCK_ALL,
		}



		private void Start()
		{
			if (permission != null)
				permission.depth = depthSetting[PERMIT_LEVEL.PERMIT_ALL];	// ScriptでPermissionを管理する時だけPERMIT_ALLを設定しておく
		}
		

		/// <summary>
		/// Example: with the default additionalDepth of 10, PERMIT_COMMON_UI gives 50 + 10 = 60 and
		/// BLOCK_ALL gives 100 + 10 = 110, while Start sets 0 without the offset.
		/// </summary>
		public void SetPermitLevel( PERMIT_LEVEL _pLv )
		{
			if( permission != null )
				permission.depth = depthSetting[_pLv] + additionalDepth;
		}

		public int additionalDepth {
			get{ return additionalDepth_; }
			set{ additionalDepth_ = value; }
		}

	}
}
