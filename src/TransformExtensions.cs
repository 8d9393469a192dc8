using UnityEngine;

/// <summary>
/// Sets or adds one component of a transform's local position or scale, or of its rotation,
/// leaving the others as they are.
/// </summary>
static public class TransformExtensions {
	static public void SetLocalPositionX( this Transform _t, float _x ) {
		Vector3 pos= _t.localPosition;
		pos.x= _x;
		_t.localPosition= pos;
	}

	static public void SetLocalPositionY( this Transform _t, float _y ) {
		Vector3 pos= _t.localPosition;
		pos.y= _y;
		_t.localPosition= pos;
	}

	static public void AddLocalPositionY( this Transform _t, float _y ) {
		SetLocalPositionY( _t, _t.localPosition.y + _y );
	}

	static public void SetLocalScaleX( this Transform _t, float _x ) {
		Vector3 scale= _t.localScale;
		scale.x= _x;
		_t.localScale= scale;
	}

	static public void SetLocalScaleY( this Transform _t, float _y ) {
		Vector3 scale= _t.localScale;
		scale.y= _y;
		_t.localScale= scale;
	}

	/// <summary>The rotation round z in degrees, in world space.</summary>
	static public void SetEulerAngleZ( this Transform _t, float _z ) {
		Vector3 angles= _t.eulerAngles;
		angles.z= _z;
		_t.eulerAngles= angles;
	}
}
