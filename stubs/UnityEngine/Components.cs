// Stand-in for the engine's built-in components (camera, renderers, colliders, audio, animation) and IMGUI: they hold their values; nothing is drawn, simulated or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect( 0, 0, 1, 1 );
		public float orthographicSize = 1f;

		public static Camera main
		{
			get
			{
				foreach( GameObject _root in Engine.Roots() )
				{
					foreach( Camera _c in _root.GetComponentsInChildren<Camera>() )
					{
						if( _c.enabled && _c.tag == "MainCamera" ) return _c;
					}
				}
				return null;
			}
		}

		// An orthographic camera looking down +z with the screen centre on its position.
		public Vector3 ScreenToWorldPoint( Vector3 _p )
		{
			// This ignores the camera's rect and the transform's rotation and scale, all of which
			// Unity's conversion takes into account.
			float _unit = orthographicSize * 2f / Screen.height;
			Vector3 _c = transform.position;
			return new Vector3( _c.x + ( _p.x - Screen.width / 2f ) * _unit, _c.y + ( _p.y - Screen.height / 2f ) * _unit, _c.z + _p.z );
		}

		public Vector3 WorldToScreenPoint( Vector3 _p )
		{
			float _unit = orthographicSize * 2f / Screen.height;
			Vector3 _c = transform.position;
			return new Vector3( ( _p.x - _c.x ) / _unit + Screen.width / 2f, ( _p.y - _c.y ) / _unit + Screen.height / 2f, _p.z - _c.z );
		}
	}

	public class Renderer : Component
	{
		Material material_;
		Material[] materials_;

		public bool enabled = true;
		public Material material
		{
			get { if( material_ == null ) material_ = new Material(); return material_; }
			set { material_ = value; }
		}
		public Material[] materials
		{
			get { if( materials_ == null ) materials_ = new Material[] { material }; return materials_; }
			set { materials_ = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh mesh_;
		public Mesh mesh { get { if( mesh_ == null ) mesh_ = new Mesh(); return mesh_; } set { mesh_ = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds( transform.position, Vector3.zero ); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Rotation is ignored: Unity's bounds enclose the rotated box, while this gives the
		/// unrotated box sized by size times lossyScale.
		/// </summary>
		public override Bounds bounds { get { return new Bounds( transform.TransformPoint( center ), Vector3.Scale( size, transform.lossyScale ) ); } }
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public float drag;
		public Vector2 velocity;
	}

	public class AudioListener : Behaviour { }

	// Silent: a clip "plays" for its length, which is 0 for the blank placeholders.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float pan;
		bool playing_;

		/// <summary>
		/// A clip of positive length stays playing until Stop is called, while in Unity isPlaying
		/// turns false once a clip that does not loop ends.
		/// </summary>
		public bool isPlaying { get { return playing_ && clip != null && ( loop || clip.length > 0f ); } }
		public void Play() { playing_ = true; }
		public void Stop() { playing_ = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1f;
		public float length;
		public AnimationClip clip;
	}

	// No animation data is played: a clip ends as soon as it starts.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states_ = new List<AnimationState>();

		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string _name]
		{
			get
			{
				// An unknown name adds and returns a blank state here, where Unity returns null.
				AnimationState _s = states_.Find( s => s.name == _name );
				if( _s == null )
				{
					_s = new AnimationState { name = _name };
					states_.Add( _s );
				}
				return _s;
			}
		}

		public bool isPlaying { get { return false; } }
		public bool Play() { return clip != null; }
		/// <summary>
		/// This gives true for any name, while Unity returns false when there is no clip of that
		/// name to play.
		/// </summary>
		public bool Play( string _name ) { return true; }
		public void Stop() { }
		public void Stop( string _name ) { }

		public IEnumerator GetEnumerator() { return states_.GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		public string playing { get; private set; }
		public void Play( string _stateName ) { playing = _stateName; }
	}

	//--------------------------------------------
	// IMGUI (the check scenes' OnGUI; never called without a screen)
	//--------------------------------------------
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public string name = "";

		// A style is also named by a string of the skin's styles.
		public static implicit operator GUIStyle( string _name ) { return new GUIStyle { name = _name }; }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static void Box( Rect _position, string _text ) { }
		public static bool Button( Rect _position, string _text ) { return false; }
		public static string TextArea( Rect _position, string _text ) { return _text; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width( float _width ) { return new GUILayoutOption(); }
		public static GUILayoutOption Height( float _height ) { return new GUILayoutOption(); }
		public static void BeginArea( Rect _screenRect ) { }
		public static void EndArea() { }
		public static void BeginHorizontal( params GUILayoutOption[] _options ) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView( Vector2 _scrollPosition, params GUILayoutOption[] _options ) { return _scrollPosition; }
		public static void EndScrollView() { }
		public static void Box( string _text, params GUILayoutOption[] _options ) { }
		public static bool Button( string _text, params GUILayoutOption[] _options ) { return false; }
		public static string TextArea( string _text, params GUILayoutOption[] _options ) { return _text; }
		public static int SelectionGrid( int _selected, string[] _texts, int _xCount, params GUILayoutOption[] _options ) { return _selected; }
		public static int SelectionGrid( int _selected, string[] _texts, int _xCount, GUIStyle _style, params GUILayoutOption[] _options ) { return _selected; }
	}
}
