/*
 * Converts between enum values, their names and their positions in the array returned by
 * Enum.GetNames. Each method catches exceptions and returns a default instead. An index here is a
 * position in that names array, not the member's numeric value.
 */
namespace SolviVik
{
	public static class EnumUtil
	{
		public static string EnumToName<T>(T _enum)
		{
			return EnumToName<T>( _enum, null );
		}
		public static string EnumToName<T>(T _enum, string _default)
		{
			string ret = _default;
			try
			{
				// Enum.GetName returns null for a value with no named member, so _default survives
				// only when the call throws, for example when T is not an enum.
				ret = System.Enum.GetName( typeof( T ), _enum );
			}
			catch( System.Exception )
			{
			}
			return ret;
		}

		public static int EnumToIdx<T>(T _enum)
		{
			string name = EnumToName( _enum );
			return NameToIdx<T>( name );
		}

		public static int NameToIdx<T>(string _name)
		{
			int ret = -1;
			try
			{
				string[] names = System.Enum.GetNames( typeof( T ) );
				// A name that is not in the list gives -1 from IndexOf.
				ret = System.Array.IndexOf( names, _name );
			}
			catch( System.Exception )
			{
			}
			return ret;
		}

		public static T NameToEnum<T>(string _name)
		{
			return NameToEnum<T>( _name, default(T) );
		}

		public static T NameToEnum<T>(string _name, T _default)
		{
			T ret = _default;
			try
			{
				ret = (T)System.Enum.Parse( typeof( T ), _name );
			}
			catch( System.Exception )
			{
			}
			return ret;
		}

		public static string IdxToName<T>(int _idx)
		{
			string ret = null;
			try
			{
				string[] names = System.Enum.GetNames( typeof( T ) );
				// Example: for an enum with three names, an index of 3 or -1 gives null, and
				// IdxToEnum then passes null to Parse, which throws, so it returns default(T).
				ret = ( 0 <= _idx && _idx < names.Length ) ? names[ _idx ] : null;
			}
			catch( System.Exception )
			{
			}

			return ret;
		}

		public static T IdxToEnum<T>(int _idx)
		{
			string str = IdxToName<T>( _idx );
			return NameToEnum<T>( str );
		}
	}
}
