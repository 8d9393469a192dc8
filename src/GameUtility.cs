using UnityEngine;

/// <summary>
/// ツール用の補助. Compiled in only with DEBUG_ROM.
/// </summary>
static public class GameUtility {
	[System.Diagnostics.Conditional("DEBUG_ROM")]
	static public void PrintDebugLog( string _msg ) {
		Debug.Log( _msg );
	}
}
