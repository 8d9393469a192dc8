/*
 * Drives a battle background. Update walks a step sequence that briefly plays and then freezes the
 * child scroll animations, looks up the quest's background parameters, and waits for both textures
 * before putting them on three named child meshes. ScrollStart and ScrollStop share animTime_, so
 * a stopped scroll resumes where it left off. The Animation on this object plays shake clips, and
 * the scroll methods skip it.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    #region CLASS UIBgBattle
    public class UIBgBattle : MonoBehaviour
    {
		// 振動タイプ
		public enum SHAKE_TYPE{
			WEEK,
			NORMAL,
			POWERFUL,	
			
			DMG_POW_0,	
			DMG_POW_1,	
			DMG_POW_2,	
			DMG_POW_3,	
			DMG_POW_4,	
			DMG_POW_5,	
		}
		

		#region VAR
		float animTime_ = 0;
		
		Step step_ = new Step();
		
		#endregion
		
		#region cache
		BgParamData bgp_;
		
		Animation animShake_;
		
		float shakePow_ = 1f;
		#endregion

 ////////////////////////////////////////////////////////////////////////
 		#region MEHTOD

		
 		//========================================================
		// unity event
		//========================================================
		void Awake()
		{
			animShake_ = GetComponent<Animation>();
			// Stopped at once so that no shake clip plays until Shake asks for one.
			animShake_.Stop();
		}
 		
 		void Start()
 		{
 			 
 		}
 		
 		void Update()
 		{
			
			// 通常停止中
			if( step_.IsStep( 0 ) ){
				ScrollStart();
				step_.step ++;
				
			// 停止時初回
			}else if( step_.IsStep( 1 ) ){
				// Steps 0 and 1 take two frames: the scroll starts on one frame and stops on the
				// next. The step-10 check then runs in that same frame.
				ScrollStop();
				step_.step = 10;
			}
			
			// area初期化
			if( step_.IsStep( 10 ) ){
				if( null != Work.quest && null != Work.quest.execData ){
					QuestParamData qpd = QuestDataManager.GetQuestData( Work.quest.execData.selectQuestID );
					bgp_ = BgDataManager.GetBgParam( qpd.bgID );
					step_.step = 11;
				
				}else{
					// 該当するクエストorBGが無い
					step_.step = 99;
				}
			}
			
			// 通常	
			if( step_.IsStep( 11 )
				&& ResourceManager.IsExist( bgp_.param[0] )
				&& ResourceManager.IsExist( bgp_.param[1] )
			){
				// Until both resources exist, the step stays at 11 and is retried each frame. The
				// blur mesh gets param[0], and both area meshes get param[1].
				ChangeBgTexture( "blur_0001_01", bgp_.param[0] );
				ChangeBgTexture( "area_0001_01", bgp_.param[1] );
				ChangeBgTexture( "area_0001_02", bgp_.param[1] );
				
				step_.step = 99;
			}
 		}
 		
 		void LateUpdate()
 		{
			transform.localPosition *= shakePow_;
 		}
		
		
		void ChangeBgTexture( string _goName, string _texUrl )
		{
			Transform area0 = transform.SafeFindChildren( _goName );
			MeshRenderer ren0 =	area0.GetComponent<MeshRenderer>();
			// Assigns a copy of the loaded texture through renderer.material, which gives this
			// renderer its own material instance.
			Texture tex = Instantiate( ResourceManager.GetResData( _texUrl ).res ) as Texture;
			ren0.material.mainTexture = tex;
		}
		
		//========================================================
		// public event
		//========================================================
		public void ScrollStart()
		{
			Animation[] anims = gameObject.GetComponentsInChildren<Animation>();
			
			foreach( Animation anim in anims ){
				if( anim == animShake_ ) continue;
				
 				foreach(AnimationState blendAnim in anim){
					blendAnim.time = animTime_;
					break;
				}
				
				anim.Play();
			}
		}

		
		public void ScrollStop()
		{
			Animation[] anims = gameObject.GetComponentsInChildren<Animation>();
			
			foreach( Animation anim in anims ){
				if( anim == animShake_ ) continue;
				
 				foreach(AnimationState blendAnim in anim){
					// animTime_ is overwritten for each Animation, so the saved time belongs to
					// the last one found. ScrollStart later applies it to the first state of every
					// Animation.
					animTime_ = blendAnim.time ;
					break;
				}
				
				anim.Stop();
			}
		}
		
		public void Shake( SHAKE_TYPE _pow )
		{
			animShake_.Stop();
			switch( _pow ){
			  case SHAKE_TYPE.WEEK:
				animShake_.Play("trans_shake_03");
				break;
			  case SHAKE_TYPE.NORMAL:
				animShake_.Play("trans_shake_04");
				break;
			  case SHAKE_TYPE.POWERFUL:
				// POWERFUL and DMG_POW_0 play no clip, so they only stop a running shake.
				break;
			  case SHAKE_TYPE.DMG_POW_0:
				break;
			  case SHAKE_TYPE.DMG_POW_1:
				animShake_.Play("trans_shake_11");
				break;
			  case SHAKE_TYPE.DMG_POW_2:
				animShake_.Play("trans_shake_12");
				break;
			  case SHAKE_TYPE.DMG_POW_3:
				animShake_.Play("trans_shake_13");
				break;
			  case SHAKE_TYPE.DMG_POW_4:
				animShake_.Play("trans_shake_14");
				break;
			  case SHAKE_TYPE.DMG_POW_5:
				animShake_.Play("trans_shake_15");
				break;
			  default: break;
			}
		}

		#endregion
    }
    #endregion
 }
