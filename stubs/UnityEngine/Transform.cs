// Stand-in for the engine's Transform: the hierarchy and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal readonly List<Transform> children_ = new List<Transform>();
		Vector3 localPosition_ = Vector3.zero;
		Quaternion localRotation_ = Quaternion.identity;
		Vector3 localScale_ = Vector3.one;

		public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }
		public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = value; } }
		public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }

		public Vector3 position
		{
			get { return parent_ == null ? localPosition_ : parent_.TransformPoint( localPosition_ ); }
			set { localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint( value ); }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
			set { localRotation_ = parent_ == null ? value : Quaternion.Inverse( parent_.rotation ) * value; }
		}
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler( value ); }
		}
		public Vector3 lossyScale
		{
			// Multiplies the parent's scale by the local scale component by component and ignores
			// any rotation between them, whereas Unity's lossyScale is taken from the world
			// matrix, so with a rotated child the two can differ.
			get { return parent_ == null ? localScale_ : Vector3.Scale( parent_.lossyScale, localScale_ ); }
		}

		public Vector3 TransformPoint( Vector3 _p )
		{
			Vector3 _local = localPosition_ + localRotation_ * Vector3.Scale( localScale_, _p );
			return parent_ == null ? _local : parent_.TransformPoint( _local );
		}

		public Vector3 InverseTransformPoint( Vector3 _p )
		{
			Vector3 _q = parent_ == null ? _p : parent_.InverseTransformPoint( _p );
			Vector3 _r = Quaternion.Inverse( localRotation_ ) * ( _q - localPosition_ );
			return new Vector3( Div( _r.x, localScale_.x ), Div( _r.y, localScale_.y ), Div( _r.z, localScale_.z ) );
		}

		static float Div( float _a, float _b ) { return _b == 0f ? 0f : _a / _b; }

		//--------------------------------------------
		// Hierarchy
		//--------------------------------------------
		public Transform parent
		{
			get { return parent_; }
			set { SetParent( value, true ); }
		}

		public void SetParent( Transform _parent ) { SetParent( _parent, true ); }
		public void SetParent( Transform _parent, bool _worldPositionStays )
		{
			if( ReferenceEquals( _parent, parent_ ) ) return;
			for( Transform _t = _parent; _t != null; _t = _t.parent_ )
			{
				if( ReferenceEquals( _t, this ) ) throw new InvalidOperationException( "A transform cannot be its own ancestor." );
			}
			Vector3 _pos = position;
			Quaternion _rot = rotation;
			Vector3 _scale = lossyScale;
			Engine.ChangeHierarchy( gameObject, () =>
			{
				Detach();
				if( _parent != null ) AttachTo( _parent );
				else Engine.AddRoot( gameObject );
			} );
			if( _worldPositionStays )
			{
				position = _pos;
				rotation = _rot;
				Vector3 _ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3( Div( _scale.x, _ps.x ), Div( _scale.y, _ps.y ), Div( _scale.z, _ps.z ) );
			}
		}

		internal void AttachTo( Transform _parent )
		{
			parent_ = _parent;
			_parent.children_.Add( this );
		}

		internal void Detach()
		{
			if( parent_ != null ) parent_.children_.Remove( this );
			else Engine.RemoveRoot( gameObject );
			parent_ = null;
		}

		public Transform root
		{
			get
			{
				Transform _t = this;
				while( _t.parent_ != null ) _t = _t.parent_;
				return _t;
			}
		}

		public int childCount { get { return children_.Count; } }

		public Transform GetChild( int _index )
		{
			if( _index < 0 || _index >= children_.Count ) throw new UnityException( "Transform child out of bounds" );
			return children_[_index];
		}

		// Finds a child by name, or by a path of names separated by '/'; inactive children too.
		public Transform Find( string _name )
		{
			Transform _t = this;
			foreach( string _part in _name.Split( '/' ) )
			{
				if( _part.Length == 0 ) continue;
				_t = _t.children_.Find( c => c.gameObject.name == _part );
				if( _t == null ) return null;
			}
			return _t;
		}

		public Transform FindChild( string _name ) { return Find( _name ); }

		public IEnumerator GetEnumerator()
		{
			for( int i = 0; i < children_.Count; i++ ) yield return children_[i];
		}
	}

	public class UnityException : Exception
	{
		public UnityException( string _message ) : base( _message ) { }
	}
}
