/// <summary>
/// Equal within a tolerance: the absolute difference must be at most the epsilon, 0.001 by default;
/// any NaN operand gives false.
/// </summary>
static public class PjDoubleExtension {
	static private readonly double EPSILON= 0.001f;

	static public bool IsSameEpsilon( this double _this, double _comp ) {
		return _this.IsSameEpsilon( _comp, EPSILON );
	}

	static public bool IsSameEpsilon( this double _this, double _comp, double _epsilon ) {
		double result= ( _this < _comp ) ? ( _comp - _this ) : ( _this - _comp );
		return ( _epsilon >= result );
	}
}
