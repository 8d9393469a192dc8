/*
 * ImpOperator wraps any object as its ToString text (null becomes empty) and then converts
 * implicitly to a numeric type, bool or string at the point of assignment. Each integer or float
 * conversion first tries the target type's own TryParse with the current culture. If that fails,
 * it parses the text as a double and casts, and it yields zero when both attempts fail.
 * JsonData.GetData returns these wrappers, so a missing value reads as 0, false or an empty
 * string.
 */
namespace SolviVik
{
	public class ImpOperator
	{
		private string obj_;
		private ImpOperator( object _obj )
		{
			this.obj_ = ( null != _obj ? _obj.ToString() : string.Empty );
		}

		public static ImpOperator Cast( object _obj )
		{
			return new ImpOperator( _obj );
		}

		/// <summary>
		/// Example: "3.7" fails sbyte parsing, then double parsing gives 3.7, and the cast
		/// truncates it to 3.
		/// </summary>
		public static implicit operator sbyte( ImpOperator _io )
		{
			sbyte ret = default(sbyte);
			if( !sbyte.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (sbyte)res;
				}
			}
			return ret;
		}

		public static implicit operator byte( ImpOperator _io )
		{
			byte ret = default(byte);
			if( !byte.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (byte)res;
				}
			}
			return ret;
		}

		public static implicit operator short( ImpOperator _io )
		{
			short ret = default(short);
			if( !short.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (short)res;
				}
			}
			return ret;
		}

		public static implicit operator ushort( ImpOperator _io )
		{
			ushort ret = default(ushort);
			if( !ushort.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (ushort)res;
				}
			}
			return ret;
		}

		public static implicit operator int( ImpOperator _io )
		{
			int ret = default(int);
			if( !int.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (int)res;
				}
			}
			return ret;
		}

		public static implicit operator uint( ImpOperator _io )
		{
			uint ret = default(uint);
			if( !uint.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (uint)res;
				}
			}
			return ret;
		}

		public static implicit operator long( ImpOperator _io )
		{
			long ret = default(long);
			if( !long.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (long)res;
				}
			}
			return ret;
		}

		public static implicit operator ulong( ImpOperator _io )
		{
			ulong ret = default(ulong);
			if( !ulong.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (ulong)res;
				}
			}
			return ret;
		}

		public static implicit operator float( ImpOperator _io )
		{
			float ret = default(float);
			if( !float.TryParse( _io.obj_, out ret ) )
			{
				double res = 0;
				if( double.TryParse( _io.obj_, out res ) )
				{
					ret = (float)res;
				}
			}
			return ret;
		}

		public static implicit operator double( ImpOperator _io )
		{
			double res = 0;
			// When parsing fails, TryParse leaves res at 0, so unparsable text gives 0.
			double.TryParse( _io.obj_, out res );
			return res;
		}

		public static implicit operator bool( ImpOperator _io )
		{
			bool ret = false;
			// NULL CHECK
			if( string.IsNullOrEmpty(_io.obj_) )
			{
				return default(bool);	// false
			}
			// PARSE
			char firstCh = _io.obj_[0];
			// Only the first character is checked, so "true", "Tx" and "t" all give true, and "f…"
			// gives false. Any other text must parse as an int, where non-zero means true ("2" is
			// true, "0" is false). Anything else, such as "yes", gives false.
			if( 'T' == firstCh || 't' == firstCh )
			{
				return true;
			}
			else if( 'F' == firstCh || 'f' == firstCh )
			{
				return false;
			}
			int res = 0;
			if( int.TryParse( _io.obj_, out res ) )
			{
				return ( 0 != res );
			}
			return ret;
		}

		public static implicit operator string( ImpOperator _io )
		{
			return _io.obj_;
		}
	}
}
