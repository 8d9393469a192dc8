// Stand-in for the engine's Resources and assets: text assets from the copied Resources folder; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] bytes_ = new byte[0];
		public string text { get { return new UTF8Encoding( false ).GetString( bytes_ ).TrimStart( '\uFEFF' ); } }
		public byte[] bytes { get { return bytes_; } }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object asset_;
		public Object asset { get { return asset_; } }
	}

	public static class Resources
	{
		static readonly string[] TEXT_EXTENSIONS = { ".json", ".txt", ".bytes" };
		static readonly Dictionary<string, Object> cache_ = new Dictionary<string, Object>();

		/// <summary>The folder the game's Resources are read from (copied next to the program).</summary>
		public static string root = Path.Combine( AppContext.BaseDirectory, "Resources" );

		public static Object Load( string _path ) { return Load( _path, typeof( Object ) ); }
		public static T Load<T>( string _path ) where T : Object { return Load( _path, typeof( T ) ) as T; }

		public static Object Load( string _path, Type _type )
		{
			string _key = _type.FullName + ":" + _path;
			Object _obj;
			if( cache_.TryGetValue( _key, out _obj ) && _obj ) return _obj;
			_obj = LoadNew( _path, _type );
			cache_[_key] = _obj;
			return _obj;
		}

		static Object LoadNew( string _path, Type _type )
		{
			string _name = Path.GetFileName( _path );
			if( _type == typeof( Object ) || _type == typeof( TextAsset ) )
			{
				foreach( string _ext in TEXT_EXTENSIONS )
				{
					string _file = Path.Combine( root, _path + _ext );
					if( File.Exists( _file ) ) return new TextAsset { name = _name, bytes_ = File.ReadAllBytes( _file ) };
				}
				// A sound file (blank) loads as a blank clip, as the engine answers with the asset's type.
				if( _type == typeof( Object ) && File.Exists( Path.Combine( root, _path + ".ogg" ) ) ) return new AudioClip { name = _name };
				// A missing text asset is null, as in the engine.
				if( _type == typeof( TextAsset ) ) return null;
				return GameObject.CreateAsset( _name );
			}
			return Placeholder( _type, _name );
		}

		// Art that is not there: a blank object of the asked type.
		static Object Placeholder( Type _type, string _name )
		{
			if( _type == typeof( GameObject ) ) return GameObject.CreateAsset( _name );
			if( typeof( Component ).IsAssignableFrom( _type ) ) return GameObject.CreateAsset( _name ).AddComponent( _type );
			if( _type == typeof( Sprite ) ) return Sprite.Create( new Texture2D( 1, 1 ), new Rect( 0, 0, 1, 1 ), Vector2.zero );
			Object _obj = (Object)Activator.CreateInstance( _type, true );
			_obj.name = _name;
			return _obj;
		}

		/// <summary>
		/// This stub always returns an empty array, whereas Unity returns every asset found under
		/// the given Resources folder.
		/// </summary>
		public static Object[] LoadAll( string _path ) { return new Object[0]; }

		public static ResourceRequest LoadAsync( string _path ) { return LoadAsync( _path, typeof( Object ) ); }
		/// <summary>
		/// The load happens synchronously here, so the request's asset is already set when the
		/// request is returned. Unity loads in the background.
		/// </summary>
		public static ResourceRequest LoadAsync( string _path, Type _type ) { return new ResourceRequest { asset_ = Load( _path, _type ) }; }

		/// <summary>
		/// The body is empty in this stub. Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset( Object _asset ) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color32[] pixels_;

		public Texture2D( int _width, int _height ) : this( _width, _height, TextureFormat.ARGB32, true ) { }
		public Texture2D( int _width, int _height, TextureFormat _format, bool _mipmap )
		{
			width = _width;
			height = _height;
			pixels_ = new Color32[Math.Max( 0, _width * _height )];
		}

		public void SetPixel( int _x, int _y, Color _color )
		{
			if( _x >= 0 && _y >= 0 && _x < width && _y < height ) pixels_[_y * width + _x] = _color;
		}
		public void SetPixels32( Color32[] _colors ) { Array.Copy( _colors, pixels_, Math.Min( _colors.Length, pixels_.Length ) ); }
		/// <summary>
		/// The body is empty in this stub, whereas Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		public static Sprite Create( Texture2D _texture, Rect _rect, Vector2 _pivot )
		{
			return new Sprite { texture = _texture, rect = _rect };
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// This stub returns a new shader for any name. Unity returns null when no shader with that
		/// name exists.
		/// </summary>
		public static Shader Find( string _name ) { return new Shader { name = _name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors_ = new Dictionary<string, Color>();

		public Material() { }
		public Material( Shader _shader ) { shader = _shader; }
		/// <summary>
		/// The colours set with SetColor are not copied here, so the copy reads white for them.
		/// Unity's copy constructor carries over all of the source's properties.
		/// </summary>
		public Material( Material _source ) { shader = _source.shader; mainTexture = _source.mainTexture; renderQueue = _source.renderQueue; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
		public Color color { get { return GetColor( "_Color" ); } set { SetColor( "_Color", value ); } }
		public void SetColor( string _name, Color _color ) { colors_[_name] = _color; }
		public Color GetColor( string _name ) { Color _c; return colors_.TryGetValue( _name, out _c ) ? _c : Color.white; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// The length is always 0 in this stub. Unity returns the clip's duration in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	//--------------------------------------------
	// Attributes
	//--------------------------------------------
	[AttributeUsage( AttributeTargets.All )]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true )]
	public class HeaderAttribute : Attribute { public HeaderAttribute( string _header ) { } }

	[AttributeUsage( AttributeTargets.Field )]
	public class RangeAttribute : Attribute { public RangeAttribute( float _min, float _max ) { } }

	[AttributeUsage( AttributeTargets.Field )]
	public class TooltipAttribute : Attribute { public TooltipAttribute( string _tooltip ) { } }

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu( string _menuName ) { } }

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;
		public RequireComponent( Type _type ) { m_Type0 = _type; }
		public RequireComponent( Type _type, Type _type2 ) { m_Type0 = _type; m_Type1 = _type2; }
		public RequireComponent( Type _type, Type _type2, Type _type3 ) { m_Type0 = _type; m_Type1 = _type2; m_Type2 = _type3; }
	}
}
