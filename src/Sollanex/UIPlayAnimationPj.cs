/*
 * Extends NGUI's UIPlayAnimation so a clip can be started after a delay, chosen by index, by name
 * or as the current clip. Init picks up this object's Animation and lists its states. Each Play
 * overload sets clipName where needed and schedules PlayAnimation with Invoke. PlayAnimation shows
 * an optional hidden object, runs onInitialize and plays forward.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	// ========================================================
	// ========================================================
	/// <summary>
	/// NGUIのアニメーションを任意のタイミングで再生
	/// </summary>
	public class UIPlayAnimationPj : UIPlayAnimation
	{
		#region VAR
		GameObject				object_ = null;

		public List<AnimationState>		animStates = new List<AnimationState>();			

		/// <summary>Play(ANIMATION_TYPE, float) plays the current clip forward.</summary>
		public enum ANIMATION_TYPE { PLAY_FORWARD }
		
        public List<EventDelegate> onInitialize { get; private set; }
		#endregion


 ////////////////////////////////////////////////////////////////////////
 		#region MEHTOD
 
    	//========================================================
		// unity event
		//========================================================
		void Start()
        {
			Init();
        }
		

		//========================================================
		// public event
		//========================================================
		public void Init()
		{
			target = null;
			trigger = AnimationOrTween.Trigger.OnActivate;
			resetOnPlay = true;
			
			Animation anim = gameObject.GetComponent<Animation>();
			if( null != anim ){
				SetAnimation( anim );
			}
					
			// Init replaces this list, so delegates added before Start or before a later Init call
			// are dropped.
			onInitialize = new List<EventDelegate>(); 
		}
		
		public void SetAnimation( Animation _anim )
		{
			target = _anim;
			
			animStates.Clear();			
			foreach( AnimationState state in _anim ){
				animStates.Add( state );
			}
		}
		
		public void InvisibleUntilPlay( GameObject _go )
		{
			object_ = _go;
			
			if( null != object_ ){
				object_.SetActive( false );
			}
		}
		
		public void Play( int _idx,  float _delay )
		{
			// The index follows the order in which SetAnimation gathered the states; an index
			// outside animStates throws.
			clipName = animStates[_idx].name;
			
			// Invoke finds the method by its string name, so renaming PlayAnimation stops every
			// delayed play.
			Invoke( "PlayAnimation", _delay );
		}
		
		public void Play( ANIMATION_TYPE _type,  float _delay )
		{
			Invoke( "PlayAnimation", _delay );
		}
		
		public void Play( string _clipName,  float _delay )
		{
			clipName = _clipName;
			
			Invoke( "PlayAnimation", _delay );
		}
		
         #region private
		private void PlayAnimation()
		{
			if( null != object_ ){
				object_.SetActive( true );
			}		
				
			EventDelegate.Execute( onInitialize );
			base.Play( true, false );
		}
		#endregion

		#endregion

	}

}
