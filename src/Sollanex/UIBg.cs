/*
 * Manages a vertically scrolling background built from a list of settings, each made of a prefab
 * and its height. Start creates a locator child, and every background hangs under it. Drags move
 * that locator through DragReflection, which clamps the position to the range GetState allows and
 * copies it into Work.quest.dragPosition. SetupAutoScroll places the neighbouring background
 * beside the current one and records a start and a target. Update then eases the locator toward
 * the target and, after 1.8 seconds, swaps in the neighbour with SetBG and snaps to its edge.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    #region CLASS UIBg
    public class UIBg : MonoBehaviour
    {
        private const int       SCREEN_TOP = 640;
		private const int       SCREEN_BOTTOM = -640;
		private const int		SWITCH_ZONE = 100;
		private const float     SPRING_VALUE = 9.0f;
		private const float     SCROLL_SPEED = 2.0f;
		
		private int 			nowSettingIdx = 0;
		
		#region STRUCT
		[System.Serializable]
		public class BgSetting
		{
			[SerializeField]
			private int 			bgHeight_; 		// ゲームエリア背景画像の高さ(ループ時用)
			
			[SerializeField]
			private GameObject 		bgPrefab_;		
			
			public int 				bgHeight	{ get{ return bgHeight_; } }
			public GameObject		bgPrefab	{ get{ return bgPrefab_; } }
		}
		#endregion
		
		#region enum
		public enum DIRECTION {
			PREV     = -1,
			NEXT     =  1
		}
		
		public enum STATE
		{
			INTERNAL		= 0x00,
			OVERRUN_TOP		= SWITCH_ZONE * -1000,
			OVERRUN_BOTTOM	= SWITCH_ZONE * 1000
		}
		#endregion
		
		
		#region UI
        public GameObject	bg 			{ get; private set; }
        public GameObject	bgSub		{ get; private set; }
        public GameObject	filter		{ get; private set; }
		
		public Transform	bgLocator	{ get; private set; }
        #endregion
		
		
		#region property
        public float	    bgPosition			{ get { return bgLocator.localPosition.y; } }
        public float	    draggedTop			{ get { return SCREEN_BOTTOM; } }
        /// <summary>
        /// This is the lowest allowed locator Y. With a 2000-unit background it is 640 - 2000 =
        /// -1360, while draggedTop is -640.
        /// </summary>
        public float	    draggedBottom		{ get { return SCREEN_TOP - bgSettingNow.bgHeight; } }
		
		public bool			isLoop				{ get { return isLoop_; } }
		public List<BgSetting>	bgSetting		{ get { return bgSetting_; } }
		public BgSetting		bgSettingNow	{ get { return bgSetting[nowSettingIdx]; } }
		
		public List<GameObject> 	filterPrefab	{ get { return filterPrefab_; } }
		#endregion
		
		#region Var
		private int 		direction = 1;
		private float 		startTime;
		private float 		leapStart;
		private float 		leapEnd;

        public bool isAutoScroll { get; private set; }		//オートスクロール中フラグ
        public bool isScroolEndNow {get; private set; }  // スクロール終了
		
        public bool isViewNextBtn { get; private set; }  //進むボタン表示フラグ
        public bool isViewPrevBtn { get; private set; }  //戻るボタン表示フラグ
        #endregion
		
		#region cache
		[SerializeField]
		private bool							isLoop_;
		[SerializeField]
		private List<BgSetting>					bgSetting_ = new List<BgSetting>();
		[SerializeField]
		private List<GameObject>				filterPrefab_;
		#endregion

 ////////////////////////////////////////////////////////////////////////
 		#region MEHTOD
 		
 		//========================================================
		// unity event
		//========================================================
		void Start()
        {
			// Every background and neighbour is a child of this locator, so moving the locator
			// scrolls them together. SetBG needs it, so Start must have run first.
			bgLocator = NGUITools.AddChild( gameObject ).transform;
			bgLocator.name = "L_BG";
			
			isAutoScroll = false;
			isViewNextBtn = false;
			isViewPrevBtn = false;
			
			nowSettingIdx = 0;
			bg = null;
			bgSub = null;
        }
		
		void Update()
        {
			AutoScroll();
        }


		//========================================================
		// public event
		//========================================================
		public void SetBG( int _idx )
		{
	        // The current background and any neighbour left from an auto-scroll are both removed
	        // before the new one is built.
	        if( null != bg ){ NGUITools.Destroy( bg ); }
	        if( null != bgSub ){ NGUITools.Destroy( bgSub ); }
			
			// An index outside the list removes the old background and leaves none.
			if( 0 <= _idx && _idx < bgSetting.Count ){
				nowSettingIdx = _idx;
				
		        bg = NGUITools.AddChild( bgLocator.gameObject, bgSetting[_idx].bgPrefab );
				SetFilter( _idx );
			}
		}
		
		public void SetActiveBG( bool _isActive )
		{
	        if( null != bg ){ 
		        bg.SetActive( _isActive );
			}
		}
		
		public void SetFilter( int _idx )
		{
			DeleteFilter();
			
			if( _idx < bgSetting.Count ){				
				filter = NGUITools.AddChild( gameObject, filterPrefab[_idx] );
				// The filter is a direct child of this object, not of the locator, so it stays at
				// the screen bottom while the background scrolls.
				filter.transform.SetLocalPositionY( SCREEN_BOTTOM );
			}
		}
		
		public void DeleteFilter( )
		{
	        if( null != filter ){ NGUITools.Destroy( filter ); }
		}
		
		public void SetActiveFilter( bool _isActive )
		{
	        if( null != filter ){ filter.SetActive( _isActive ); }
		}
		
		public bool DragReflection( int _dragPosY )
		{
			if( null == bgLocator ) return false;
			
			// Out-of-range positions are pulled to the nearest limit. With a 2000-unit background,
			// 0 becomes -640 and -3000 becomes -1360.
			STATE dir = GetState( _dragPosY );
			
			if( STATE.OVERRUN_TOP == dir ){
				_dragPosY = SCREEN_BOTTOM;
			} else if( STATE.OVERRUN_BOTTOM == dir ){
				_dragPosY = SCREEN_TOP - bgSettingNow.bgHeight;
			}
			

        	// Returns true and moves the locator when the position changed or a clamp happened. An
        	// unchanged in-range value returns false.
        	if( Work.quest.dragPosition != _dragPosY || STATE.INTERNAL != dir )
	        {
	            Work.quest.dragPosition = _dragPosY;
 				
	            bgLocator.SetLocalPositionY( _dragPosY );
	            
	            return true;
	        }
	        
	        return false;
		}
		
		public bool DragReflection_Debug( int _dragPosY )
		{
			// Works like DragReflection, but applies the position without clamping while still
			// using GetState for the return decision.
			if( null == bgLocator ) return false;
			
			STATE dir = GetState( _dragPosY );

        	if( Work.quest.dragPosition != _dragPosY || STATE.INTERNAL != dir )
	        {
	            Work.quest.dragPosition = _dragPosY;
 				
	            bgLocator.SetLocalPositionY( _dragPosY );
	            
	            return true;
	        }
	        
	        return false;
		}
		
		
		public STATE GetState( int _dragPosY )
		{
			int top = _dragPosY;
			int bottom = top + bgSettingNow.bgHeight;
			
			// Example with height 2000: -1000 gives a top of -1000 and a bottom of 1000, so the
			// result is INTERNAL. -500 is at or above -640, so the result is OVERRUN_TOP.
			if( top >= SCREEN_BOTTOM ){
				return STATE.OVERRUN_TOP;
			} else if( bottom <= SCREEN_TOP ){
				return STATE.OVERRUN_BOTTOM;
			} else {
				return STATE.INTERNAL;
			}
		}
		
		private void AddBG( int _idx )
		{
			if( null != bgSub ){ NGUITools.Destroy( bgSub ); }
			
			if( 0 <= _idx && _idx < bgSetting.Count ) {
		        bgSub = NGUITools.AddChild( bgLocator.gameObject, bgSetting[_idx].bgPrefab );
				// Requires bg to exist, because the neighbour copies its local position. Its Y is
				// then set one current-background height away, for example 2000 for forward and
				// -2000 for back.
				bgSub.transform.localPosition = bg.transform.localPosition;
				
				bgSub.transform.SetLocalPositionY( bgSettingNow.bgHeight * direction );
			}
		}
		
		
		

		#region オートスクロール処理  
        //オートスクロール開始処理
        //向き
        public void SetupAutoScroll( DIRECTION _direction )
        {
	        // A call made while a scroll is running is ignored, so direction and targets cannot
	        // change mid-scroll.
	        if( ! isAutoScroll ){

	            direction = (int)_direction;
	            isAutoScroll = true;
				
				// With looping, the index wraps: with three settings, current 0 and direction -1,
				// nextIdx is -1 and becomes index 2. Without looping, AddBG builds nothing for an
				// out-of-range index.
				int nextIdx = nowSettingIdx + direction;
				if( isLoop ){ 
					if( 0 > nextIdx ){
				        AddBG( bgSetting.Count - 1 );
						
					} else if( bgSetting.Count <= nextIdx ){
				        AddBG( 0 );
						
					} else {
				        AddBG( nextIdx );
					}
				} else {
				        AddBG( nextIdx );
				}
				

	            startTime = Time.time;

	            leapStart = Work.quest.dragPosition;

	            if( -1 == direction ) {
	            	leapEnd = SCREEN_TOP;
	            }
	            if( 1 == direction ) {
	            	// Forward target example: with a 2000-unit background, -2000 - 640 = -2640.
	            	// The backward target is 640.
	            	leapEnd = -bgSettingNow.bgHeight * direction - SCREEN_TOP;
	            }
            }
        }

        //オートスクロールイベント
        void AutoScroll()
        {
        	// Cleared every frame, so isScroolEndNow is true only during the single frame in which
        	// a scroll finishes.
        	isScroolEndNow = false;
        	
            if( isAutoScroll )
            {
                float lerp = NGUIMath.SpringLerp( leapStart, leapEnd, SPRING_VALUE, ( Time.time - startTime ) / SCROLL_SPEED );

                bgLocator.SetLocalPositionY( lerp );

                // The scroll ends once elapsed / 2 reaches 0.9, which is after 1.8 seconds,
                // without waiting for the locator to reach leapEnd exactly.
                if( ( Time.time - startTime ) / SCROLL_SPEED >= 0.9f )
                {
                	// Wraps the same way as SetupAutoScroll: with count 3, index 2 and direction
                	// 1, (2 + 1 + 3) % 3 = 0. Adding Count keeps -1 from going negative.
                	SetBG( isLoop ? ( nowSettingIdx + direction + bgSetting.Count ) % bgSetting.Count : nowSettingIdx + direction );
                	

                	// These values are always out of range, so DragReflection snaps to an edge:
                	// -100000 goes to 640 minus the height, and 100000 goes to -640.
                	if( -1 == direction ){DragReflection( -100000 );	}
                	if( 1 == direction ){DragReflection( 100000 );	}
                	
                	isAutoScroll = false;
                	isScroolEndNow = true;
                }
            }
        }
		#endregion

		#endregion
    }
    #endregion
    
}
