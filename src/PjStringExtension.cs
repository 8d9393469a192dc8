using SolviVik;

static public class PjStringExtension {
	/// <summary>
	/// Reads the text as a number, bool or text through ImpOperator, e.g. (float)"1.5".Cast().
	/// </summary>
	static public ImpOperator Cast( this string _this ) {
		return ImpOperator.Cast( _this );
	}
}
