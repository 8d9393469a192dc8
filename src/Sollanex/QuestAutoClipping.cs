/*
 * Each frame, activates registered objects whose position is inside a box fixed at Start from the
 * camera's transform, and deactivates the rest. While isForceActive is set, all of them stay
 * active. AddList registers the first child of the given object, not the object itself.
 */
using System;
using System.Collections.Generic;
using SolviVik;
using UnityEngine;


namespace Sollanex {

//****************************************************************

	[Serializable]
	public class QuestAutoClipping : MonoBehaviourPjBase {
//============================================================

		private	List<GameObject>	goList_			= new List<GameObject>();
		private	Bounds				validBounds_	= new Bounds();

		[SerializeField]
		private	Transform		camera_ = null;

		[SerializeField]
		private	Vector3			validArea_ = Vector3.zero;

		[SerializeField]
		private	Vector3			validAreaPos_ = Vector3.zero;

		public	bool			isForceActive { get; set; }
		
//============================================================
		
		private void Start() {
			isForceActive = false;
			
			// The size is the validArea_ offset moved into world space relative to the camera, so
			// the camera's rotation and scale affect it. The box is built once, so later camera
			// motion does not move it.
			Vector3  point = camera_.TransformPoint(validArea_) - camera_.position;
			Vector3 center = camera_.TransformPoint(validAreaPos_);
			
			validBounds_ = new Bounds(center , point);
		}


		private void CheckInTheValidArea() {
			foreach( GameObject go in goList_ ) {
				// SetActive is called only when the state actually changes.
				if( validBounds_.Contains( go.transform.position ) || isForceActive )
				{
					if( ! go.activeInHierarchy )
					{
						go.SetActive( true );
					}
				}
				else
				{
					if( go.activeInHierarchy )
					{
						go.SetActive( false );
					}
				}
			}
		}


		protected override void Update() {
			CheckInTheValidArea();
		}


		public void AddList( GameObject _go ) {
			// Requires the object to have at least one child; child 0 is what gets toggled.
			goList_.Add( _go.transform.GetChild(0).gameObject );
		}


		/// <summary>
		/// This is one-shot: the next Update deactivates objects outside the box again unless
		/// isForceActive is set.
		/// </summary>
		public void ForceActive() {
			foreach( GameObject go in goList_ ) {
				go.SetActive( true );
			}
		}
	}
}
