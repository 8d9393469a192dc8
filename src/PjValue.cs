/// <summary>
/// 値の確認.
/// </summary>
static public class PjValue {
	/// <summary>
	/// True when the value is null. Callers also use it to mark a caught exception as seen.
	/// </summary>
	static public bool NullCheck( object _value ) {
		return ( null == _value );
	}
}
