// Stand-in for the engine's Application, Time, Screen, Input, QualitySettings and Debug: no devices, a fixed frame clock.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Done at once in this stub, as nothing loads; in Unity an operation is done only when its
		/// load ends.
		/// </summary>
		internal bool isDone_ = true;
		public bool isDone { get { return isDone_; } }
		public float progress { get { return isDone_ ? 1f : 0f; } }
	}

	public static class Application
	{
		static string persistentDataPath_;
		static string loadedLevelName_ = "";

		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string dataPath { get { return Path.Combine( AppContext.BaseDirectory, "Data" ); } }
		public static string streamingAssetsPath { get { return Path.Combine( AppContext.BaseDirectory, "StreamingAssets" ); } }

		/// <summary>A folder of the user's; the host or a test may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if( persistentDataPath_ == null )
				{
					persistentDataPath_ = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create ), "CardBattleGame" );
				}
				return persistentDataPath_;
			}
			set { persistentDataPath_ = value; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string _lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				// Only Japanese or English here, where Unity maps the device's language to any
				// member.
				return _lang == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		public static string loadedLevelName { get { return loadedLevelName_; } }

		public static void OpenURL( string _url ) { Debug.Log( "OpenURL: " + _url ); }

		// Engine scenes are not written: no scene is in the build, so a load logs that and loads nothing.
		public static void LoadLevel( string _name ) { SceneNotInBuild( _name ); }
		public static void LoadLevel( int _index ) { SceneNotInBuild( _index.ToString() ); }
		public static AsyncOperation LoadLevelAsync( string _name ) { SceneNotInBuild( _name ); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync( int _index ) { SceneNotInBuild( _index.ToString() ); return new AsyncOperation(); }

		static void SceneNotInBuild( string _name )
		{
			Debug.LogError( "Level '" + _name + "' (-1) couldn't be loaded because it has not been added to the build settings." );
		}

		public static void Quit() { }
	}

	public static class Time
	{
		static float time_;
		static float unscaledTime_;
		static int frameCount_;

		public static float timeScale = 1f;

		/// <summary>
		/// Fixed at 1/targetFrameRate, or 1/30 (about 0.033 s) when no rate is set, in this stub,
		/// unlike Unity, which measures the real time of each frame.
		/// </summary>
		public static float unscaledDeltaTime { get { return 1f / ( Application.targetFrameRate > 0 ? Application.targetFrameRate : 30 ); } }
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		public static float time { get { return time_; } }
		public static float unscaledTime { get { return unscaledTime_; } }
		/// <summary>
		/// Moves by the fixed frame step here, not by the real clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime_; } }
		public static float timeSinceLevelLoad { get { return time_; } }
		public static int frameCount { get { return frameCount_; } }
		public static int renderedFrameCount { get { return frameCount_; } }

		internal static void BeginFrame()
		{
			if( frameCount_ > 0 )
			{
				time_ += deltaTime;
				unscaledTime_ += unscaledDeltaTime;
			}
			frameCount_++;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 in this stub; Unity reports the actual screen.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4,
		RightShift = 303, LeftShift = 304,
	}

	// No input device: nothing is ever pressed.
	public static class Input
	{
		public static bool GetKey( KeyCode _key ) { return false; }
		public static bool GetKeyDown( KeyCode _key ) { return false; }
		public static bool GetKeyUp( KeyCode _key ) { return false; }
		public static bool GetMouseButton( int _button ) { return false; }
		public static bool GetMouseButtonDown( int _button ) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}

	public static class Debug
	{
		public static void Log( object _message ) { Console.Out.WriteLine( _message ); }
		public static void Log( object _message, Object _context ) { Log( _message ); }
		public static void LogWarning( object _message ) { Console.Out.WriteLine( "Warning: " + _message ); }
		public static void LogWarning( object _message, Object _context ) { LogWarning( _message ); }
		public static void LogError( object _message ) { Console.Error.WriteLine( "Error: " + _message ); }
		public static void LogError( object _message, Object _context ) { LogError( _message ); }
		public static void LogException( Exception _exception ) { Console.Error.WriteLine( "Exception: " + _exception ); }
		public static void LogException( Exception _exception, Object _context ) { LogException( _exception ); }
	}
}
