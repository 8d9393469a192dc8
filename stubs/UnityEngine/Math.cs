// Stand-in for the engine's maths types: vectors, quaternions, colours, rects, bounds, Mathf and Random.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float _x, float _y ) { x = _x; y = _y; }

		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public static Vector2 one { get { return new Vector2( 1, 1 ); } }
		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2( x / m, y / m ) : zero; } }

		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator -( Vector2 a ) { return new Vector2( -a.x, -a.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator *( float d, Vector2 a ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator /( Vector2 a, float d ) { return new Vector2( a.x / d, a.y / d ); }
		public static bool operator ==( Vector2 a, Vector2 b ) { return ( a - b ).sqrMagnitude < 1e-9f; }
		public static bool operator !=( Vector2 a, Vector2 b ) { return !( a == b ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
		public override bool Equals( object o ) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1})", x, y ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float _x, float _y, float _z ) { x = _x; y = _y; z = _z; }
		public Vector3( float _x, float _y ) { x = _x; y = _y; z = 0; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 down { get { return new Vector3( 0, -1, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
		public static Vector3 left { get { return new Vector3( -1, 0, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }
		public static float Angle( Vector3 from, Vector3 to )
		{
			float d = (float)Math.Sqrt( from.sqrMagnitude * to.sqrMagnitude );
			if( d < 1e-15f ) return 0f;
			return (float)Math.Acos( Mathf.Clamp( Dot( from, to ) / d, -1f, 1f ) ) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 1e-9f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4( float _x, float _y, float _z, float _w ) { x = _x; y = _y; z = _z; w = _w; }
		public static Vector4 zero { get { return new Vector4( 0, 0, 0, 0 ); } }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w ); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float _x, float _y, float _z, float _w ) { x = _x; y = _y; z = _z; w = _w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		// ZXY order, as the engine applies Euler angles.
		public static Quaternion Euler( float _x, float _y, float _z )
		{
			return AngleAxis( _y, Vector3.up ) * AngleAxis( _x, Vector3.right ) * AngleAxis( _z, Vector3.forward );
		}
		public static Quaternion Euler( Vector3 _e ) { return Euler( _e.x, _e.y, _e.z ); }

		public static Quaternion AngleAxis( float _angle, Vector3 _axis )
		{
			Vector3 n = _axis.normalized;
			double h = _angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin( h );
			return new Quaternion( n.x * s, n.y * s, n.z * s, (float)Math.Cos( h ) );
		}

		public static Quaternion FromToRotation( Vector3 _from, Vector3 _to )
		{
			Vector3 a = _from.normalized;
			Vector3 b = _to.normalized;
			float d = Vector3.Dot( a, b );
			if( d < -0.999999f )
			{
				Vector3 axis = Vector3.Cross( Vector3.right, a );
				if( axis.sqrMagnitude < 1e-6f ) axis = Vector3.Cross( Vector3.up, a );
				return AngleAxis( 180f, axis );
			}
			Vector3 c = Vector3.Cross( a, b );
			Quaternion q = new Quaternion( c.x, c.y, c.z, 1f + d );
			float m = (float)Math.Sqrt( q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w );
			return new Quaternion( q.x / m, q.y / m, q.z / m, q.w / m );
		}

		public static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x, -q.y, -q.z, q.w ); }

		public Vector3 eulerAngles
		{
			get
			{
				// Inverse of Euler() for the ZXY order.
				float sinX = 2f * ( w * x - y * z );
				float ex = Math.Abs( sinX ) >= 1f ? Math.Sign( sinX ) * 90f : (float)Math.Asin( sinX ) * Mathf.Rad2Deg;
				float ey = (float)Math.Atan2( 2f * ( w * y + x * z ), 1f - 2f * ( x * x + y * y ) ) * Mathf.Rad2Deg;
				float ez = (float)Math.Atan2( 2f * ( w * z + x * y ), 1f - 2f * ( x * x + z * z ) ) * Mathf.Rad2Deg;
				return new Vector3( Wrap( ex ), Wrap( ey ), Wrap( ez ) );
			}
			set { this = Euler( value ); }
		}

		static float Wrap( float _a ) { _a %= 360f; return _a < 0f ? _a + 360f : _a; }

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = 2f * Vector3.Cross( u, v );
			return v + q.w * t + Vector3.Cross( u, t );
		}

		/// <summary>
		/// Here the absolute value of the dot product is compared, so a quaternion and its negation
		/// count as equal: (0,0,0,1) against (0,0,0,-1) gives a dot of -1, whose absolute value 1
		/// exceeds 0.999999. Unity compares the signed dot product, so it reports those two as
		/// unequal.
		/// </summary>
		public static bool operator ==( Quaternion a, Quaternion b ) { return Math.Abs( a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w ) > 0.999999f; }
		public static bool operator !=( Quaternion a, Quaternion b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float _r, float _g, float _b, float _a ) { r = _r; g = _g; b = _b; a = _a; }
		public Color( float _r, float _g, float _b ) : this( _r, _g, _b, 1f ) { }

		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
		public static Color black { get { return new Color( 0, 0, 0, 1 ); } }
		public static Color gray { get { return new Color( 0.5f, 0.5f, 0.5f, 1 ); } }
		public static Color grey { get { return gray; } }
		public static Color red { get { return new Color( 1, 0, 0, 1 ); } }
		public static Color green { get { return new Color( 0, 1, 0, 1 ); } }
		public static Color yellow { get { return new Color( 1, 0.92156863f, 0.015686275f, 1 ); } }
		public static Color clear { get { return new Color( 0, 0, 0, 0 ); } }

		public static Color Lerp( Color a, Color b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
		}

		public static Color operator *( Color c, float d ) { return new Color( c.r * d, c.g * d, c.b * d, c.a * d ); }
		/// <summary>
		/// This stub compares the four channels with exact float equality. Unity converts both
		/// colours to Vector4 and uses that type's approximate test, so colours that differ by tiny
		/// rounding amounts are equal there but not here.
		/// </summary>
		public static bool operator ==( Color x, Color y ) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=( Color x, Color y ) { return !( x == y ); }
		public static implicit operator Color( Color32 c ) { return new Color( c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f ); }
		public override bool Equals( object o ) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a ); }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32( byte _r, byte _g, byte _b, byte _a ) { r = _r; g = _g; b = _b; a = _a; }

		static byte ToByte( float _f ) { return (byte)Mathf.RoundToInt( Mathf.Clamp01( _f ) * 255f ); }
		public static implicit operator Color32( Color c ) { return new Color32( ToByte( c.r ), ToByte( c.g ), ToByte( c.b ), ToByte( c.a ) ); }
		public override string ToString() { return string.Format( "RGBA({0}, {1}, {2}, {3})", r, g, b, a ); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float _x, float _y, float _width, float _height ) { x = _x; y = _y; width = _width; height = _height; }


		public static bool operator ==( Rect a, Rect b ) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=( Rect a, Rect b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
	}

	public struct Bounds
	{
		Vector3 center_;
		Vector3 extents_;

		public Bounds( Vector3 _center, Vector3 _size ) { center_ = _center; extents_ = _size * 0.5f; }

		public Vector3 center { get { return center_; } set { center_ = value; } }
		public Vector3 size { get { return extents_ * 2f; } set { extents_ = value * 0.5f; } }
		public Vector3 min { get { return center_ - extents_; } }
		public Vector3 max { get { return center_ + extents_; } }

		public bool Contains( Vector3 _p )
		{
			Vector3 mn = min, mx = max;
			return _p.x >= mn.x && _p.x <= mx.x && _p.y >= mn.y && _p.y <= mx.y && _p.z >= mn.z && _p.z <= mx.z;
		}

		public void Encapsulate( Vector3 _p )
		{
			Vector3 mn = new Vector3( Math.Min( min.x, _p.x ), Math.Min( min.y, _p.y ), Math.Min( min.z, _p.z ) );
			Vector3 mx = new Vector3( Math.Max( max.x, _p.x ), Math.Max( max.y, _p.y ), Math.Max( max.z, _p.z ) );
			center_ = ( mn + mx ) * 0.5f;
			extents_ = ( mx - mn ) * 0.5f;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int i ) { return Math.Abs( i ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Floor( float f ) { return (float)Math.Floor( f ); }
		public static float Round( float f ) { return (float)Math.Round( f ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
		public static int RoundToInt( float f ) { return (int)Math.Round( f ); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static float Clamp( float v, float min, float max ) { return v < min ? min : ( v > max ? max : v ); }
		public static int Clamp( int v, int min, int max ) { return v < min ? min : ( v > max ? max : v ); }
		public static float Clamp01( float v ) { return Clamp( v, 0f, 1f ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
	}

	public static class Random
	{
		static System.Random random_ = new System.Random();
		static int seed_;

		public static int seed
		{
			get { return seed_; }
			set { seed_ = value; random_ = new System.Random( value ); }
		}

		public static float value { get { return (float)random_.NextDouble(); } }

		// Maximum exclusive for integers, inclusive for floats, as in the engine.
		public static int Range( int _min, int _max ) { return _max <= _min ? _min : random_.Next( _min, _max ); }
		public static float Range( float _min, float _max ) { return _min + (float)random_.NextDouble() * ( _max - _min ); }
	}
}
