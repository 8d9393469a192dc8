using UnityEngine;

/// <summary>
/// デバッグ出力. Compiled in only with DEBUG_ROM, like the other debug paths.
/// </summary>
static public class PjDebug {
	[System.Diagnostics.Conditional("DEBUG_ROM")]
	static public void Log( string _msg ) {
		Debug.Log( _msg );
	}

	[System.Diagnostics.Conditional("DEBUG_ROM")]
	static public void LogWarning( string _msg ) {
		Debug.LogWarning( _msg );
	}
}
