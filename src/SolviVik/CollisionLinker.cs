/*
 * Forwards input messages received by this object (press, drag, scroll, click) to another
 * GameObject, but only while isEnable_ is set and this object's position lies inside a target
 * BoxCollider's world bounds. The bounds test is cached per frame: Update clears isChecked_, and
 * the next Send recomputes it through CheckValid. Messages go to target_ when set, and otherwise
 * to the collider's own GameObject, and a missing receiver is not an error.
 */
namespace SolviVik
{
	public class CollisionLinker : UnityEngine.MonoBehaviour
	{
		protected virtual void Start()
		{
			isInternal_ = false;
			CheckValid();
		}

		protected virtual void Update()
		{
			isChecked_ = false;
		}

		public virtual bool CheckValid()
		{
			isChecked_ = true;
			// With no collider, isInternal_ keeps its previous value; Start sets it false
			// beforehand, so that case blocks sending.
			if( targetCollider_ == null ) return false;

			// Bounds.Contains tests the axis-aligned world bounds, so a rotated box accepts points
			// that lie outside its actual shape.
			isInternal_ = targetCollider_.bounds.Contains( this.transform.position );
			return isInternal_;
		}

		protected void Send(string _message, object _argData)
		{
			if( !isEnable_ ) return ;

			if( !isChecked_ )
			{
				CheckValid();
			}
			if( !isInternal_ ) return ;

			if( target_ != null )
			{
				target_.SendMessage( _message , _argData, UnityEngine.SendMessageOptions.DontRequireReceiver );
			}
			else if( targetCollider_ != null )
			{
				targetCollider_.gameObject.SendMessage( _message, _argData, UnityEngine.SendMessageOptions.DontRequireReceiver );
			}
		}

		protected virtual void OnPress(bool _pressed)
		{
			Send( "OnPress", _pressed );
		}

		protected virtual void OnDrag(UnityEngine.Vector2 _delta)
		{
			Send( "OnDrag", _delta );
		}
		protected virtual void OnScroll(float _delta)
		{
			Send( "OnScroll", _delta );
		}

		protected virtual void OnClick()
		{
			Send( "OnClick", null );
		}

		public bool isInternal
		{
			get { return isInternal_;}
		}

		public bool isEnable
		{
			get { return isEnable_;}
			set { isEnable_ = value;}
		}

		public UnityEngine.BoxCollider targetCollider
		{
			get { return targetCollider_;}
			set { targetCollider_ = value;}
		}

		public UnityEngine.GameObject target
		{
			get { return target_;}
			set { target_ = value;}
		}

		protected bool isChecked_ = false;
		protected bool isInternal_ = false;

		/// <summary>
		/// isEnable_ defaults to false, so nothing is forwarded until it is set in the Inspector or
		/// through isEnable.
		/// </summary>
		[UnityEngine.SerializeField] protected bool isEnable_;
		[UnityEngine.SerializeField] protected UnityEngine.BoxCollider targetCollider_;
		[UnityEngine.SerializeField] protected UnityEngine.GameObject target_;
	}
}
