/*
 * Helpers that start and stop legacy Animation and Animator components on a GameObject and its
 * descendants, including inactive ones, since GetComponentsInChildren is called with true. Each
 * method returns without effect when the object is null. For legacy Animation, a non-empty clip
 * name is acted on only by components whose own state list holds that name, and a null or empty
 * name falls back to the component's default clip. Animator playback enables the component before
 * calling Play, and stopping an Animator only disables it.
 */
namespace SolviVik
{
	public static class AnimUtil
	{
		public static void PlayAnimChildren(UnityEngine.GameObject _go)
		{
			PlayAnimChildren( _go, null );
		}
		public static void PlayAnimChildren(UnityEngine.GameObject _go, string _clipName)
		{
			if( null == _go ) return ;

			// コンポーネント
			UnityEngine.Animation[] qAnimations = _go.GetComponentsInChildren<UnityEngine.Animation>( true );
			foreach( UnityEngine.Animation anim in qAnimations )
			{
				if( !string.IsNullOrEmpty( _clipName ) )
				{
					// 有効なアニメーションのみ再生
					foreach( UnityEngine.AnimationState a in anim )
					{
						// The inner scan confirms this component owns the clip before Play is
						// called with that name, and break stops after the first match.
						if( a.name == _clipName )
						{
							anim.Play( _clipName );
							break;
						}
					}
				}
				else
				{
					// 先頭のアニメーション
					anim.Play();
				}
			}
		}

		/// <summary>
		/// Returns the first component, in GetComponentsInChildren order, whose states include the
		/// clip; returns null when none has it or the object is null.
		/// </summary>
		public static UnityEngine.Animation FindAnimationInChildren(UnityEngine.GameObject _go, string _clipName)
		{
			if( null == _go ) return null;

			// コンポーネント
			UnityEngine.Animation[] qAnimations = _go.GetComponentsInChildren<UnityEngine.Animation>( true );
			foreach( UnityEngine.Animation anim in qAnimations )
			{
				foreach( UnityEngine.AnimationState a in anim )
				{
					if( a.name == _clipName )
					{
						return anim;
					}
				}
			}
			return null;
		}

		public static void StopAnimChildren(UnityEngine.GameObject _go)
		{
			StopAnimChildren( _go, null );
		}
		public static void StopAnimChildren(UnityEngine.GameObject _go, string _clipName)
		{
			if( null == _go ) return ;

			// コンポーネント
			UnityEngine.Animation[] qAnimations = _go.GetComponentsInChildren<UnityEngine.Animation>( true );
			foreach( UnityEngine.Animation anim in qAnimations )
			{
				if( !string.IsNullOrEmpty( _clipName ) )
				{
					// 有効なアニメーションのみ停止
					foreach( UnityEngine.AnimationState a in anim )
					{
						if( a.name == _clipName )
						{
							anim.Stop( _clipName );
							break;
						}
					}
				}
				else
				{
					// 先頭のアニメーション
					anim.Stop();
				}
			}
		}

		public static void PlayAnimator(UnityEngine.GameObject _go, string _clipName)
		{
			if( null == _go ) return ;

			// コンポーネント
			UnityEngine.Animator anim = _go.GetComponent<UnityEngine.Animator>();
			if( anim == null ) return ;

			// Enabling first matters because StopAnimatorChildren stops by disabling, and a
			// disabled Animator does not update.
			anim.enabled = true;
			anim.Play( _clipName );
		}

		public static void PlayAnimatorChild(UnityEngine.GameObject _parent, string _childName, string _clipName)
		{
			if( null == _parent ) return ;

			// 子供
			UnityEngine.GameObject go = _parent.transform.SafeFindChildren( _childName ).gameObject;
			PlayAnimator( go, _clipName );
		}

		public static void PlayAnimatorChildren(UnityEngine.GameObject _go, string _clipName)
		{
			if( null == _go ) return ;

			// Unlike PlayAnimChildren, an empty clip name does nothing here rather than falling
			// back to a default.
			if( string.IsNullOrEmpty( _clipName ) ) return ;

			// コンポーネント
			UnityEngine.Animator[] anims = _go.GetComponentsInChildren<UnityEngine.Animator>( true );
			foreach( UnityEngine.Animator anim in anims )
			{
				anim.enabled = true;
				anim.Play( _clipName );
			}
		}

		public static void StopAnimatorChildren(UnityEngine.GameObject _go)
		{
			if( null == _go ) return ;

			// コンポーネント
			UnityEngine.Animator[] anims = _go.GetComponentsInChildren<UnityEngine.Animator>( true );
			foreach( UnityEngine.Animator anim in anims )
			{
				// Nothing is reset here; PlayAnimator and PlayAnimatorChildren enable the
				// component again before playing.
				anim.enabled = false;
			}
		}
	}
}
