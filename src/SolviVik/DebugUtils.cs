using UnityEngine;

namespace SolviVik
{
	/// <summary>
	/// デバッグ補助. LogError reports a data fault in every build; Assert is compiled in only
	/// with DEBUG_ROM.
	/// </summary>
	public static class DebugUtils
	{
		public static void LogError( string _msg )
		{
			Debug.LogError( _msg );
		}

		[System.Diagnostics.Conditional("DEBUG_ROM")]
		public static void Assert( bool _condition, string _msg )
		{
			if( !_condition )
			{
				Debug.LogError( "Assert: " + _msg );
			}
		}
	}
}
