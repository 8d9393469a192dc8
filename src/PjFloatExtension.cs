/// <summary>
/// Float version of the same test; for example 1.0f and 1.0005f differ by about 0.0005, within the
/// default 0.001.
/// </summary>
static public class PjFloatExtension {
	static private readonly float EPSILON= 0.001f;

	static public bool IsSameEpsilon( this float _this, float _comp ) {
		return _this.IsSameEpsilon( _comp, EPSILON );
	}

	static public bool IsSameEpsilon( this float _this, float _comp, float _epsilon ) {
		float result= ( _this < _comp ) ? ( _comp - _this ) : ( _this - _comp );
		return ( _epsilon >= result );
	}
}
