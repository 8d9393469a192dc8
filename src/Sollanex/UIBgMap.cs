/*
 * Scrolls a vertical background map built from one texture per quest area, where each area spans
 * MAP_HEIGHT (3584) scroll units. Init creates two 1024x1280 UITextures and a physics-driven
 * "Flicker" object. Each frame, Update turns mouse drags into the flicker's velocity, reads its y
 * position back as scroll_, and Scroll splits that into an area index and an offset inside the
 * area. The offset picks one of four bands, which either slide a texture's UV window or move the
 * main widget, while FollowMain keeps the sub widget stacked on the main one. While locked,
 * scrolling is held to one area; AutoScroll eases to a neighbouring area and then relocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Sollanex
{

	//=========================================================================
	// UIBgMap
	//=========================================================================
	[System.Serializable]
	public class UIBgMap : MonoBehaviour 
	{
		#region Enum

		/// <summary>
		/// Each non-standby value equals the upper offset bound of the band it marks in Scroll
		/// (768, 2048, 2304, MAP_HEIGHT). The Scroll* methods compare against the current state, so
		/// textures and UVs are reassigned only when the band changes.
		/// </summary>
		public enum SCROLL_STATE
		{
			SCROLL_STANDBY 						   = 0,

			LEFT_TEXTURE_UV_SCROLL				   = 768,
			POSITION_SCROLL  					   = 2048,
			RIGHT_TEXTURE_UV_SCROLL				   = 2304,
			DIFFER_TEXTURE_POSITION_SCROLL    	   = MAP_HEIGHT,
		}

		public enum STOP_TYPE
		{
			NO_STOP,
			TOP,
			BOTTOM,
		}
		#endregion
		
		#region Const
		
		private const int TEXTURE_MAIN = 0;
		private const int TEXTURE_SUB   = 1;
		private const int TEXTURE_MAX   = 2;
		private const int SPRITE_WIDTH = 1024;
		private const int SPRITE_HEIGHT = 1280;

		/// <summary>
		/// Scroll units per area: scroll / MAP_HEIGHT is the area index and scroll % MAP_HEIGHT is
		/// the offset within it.
		/// </summary>
		public const int MAP_HEIGHT  = 3584;
		#endregion
		
		#region Private Member Variable

		private SCROLL_STATE state				= SCROLL_STATE.SCROLL_STANDBY;
		private STOP_TYPE stopType_				= STOP_TYPE.NO_STOP;
		/// <summary>
		/// Starts locked with fixTextureIdx 0, so until something unlocks it the view is held to
		/// offsets 0..2304 of the first area.
		/// </summary>
		private bool isScrollLock_				= true;
		/// <summary>
		/// The negated flicker y, rounded to an int; 0 is the top of the first area and larger
		/// values scroll further down the map.
		/// </summary>
		private int scroll_						= 0;
		/// <summary>
		/// Area index the view is held to while locked.
		/// </summary>
		private int fixTextureIdx				= 0;
		private bool flickActive_				= true;									// フリックが操作可能かどうか
		private GameObject bgLocator			= null;//Texture群の親
		private GameObject flicker				= null;
		private List<UITexture> textureList 	= new List<UITexture>();				//TEXTRUE_MAX数
		/// <summary>
		/// Resource names, one per non-null area of the current quest, in the order GetAllAreaID
		/// yields them; an empty list makes Update do nothing.
		/// </summary>
		private List<string> mapTextureList_    = new List<string>();							// マップ構築に使用するテクスチャのリスト.
		private Vector3 prevMousePos			= Vector3.zero;
		#endregion
		
		#region Public Member Variable
		// マップデバッグ用テクスチャ.
		[SerializeField]
		private Texture debugTexture				= null;

		#endregion

		#region Property
		public int scroll
		{
			get{ return this.scroll_;}
		}

		public float syncScroll
		{
			// Raw flicker y, which is the negative of scroll while the flicker is within range.
			get { return flicker.transform.localPosition.y;}
		}

		public bool isScrollLock
		{
			get { return isScrollLock_;}
			// Stores the area being viewed at the moment of the change, so both locking and
			// unlocking record the current area in fixTextureIdx.
			set{ fixTextureIdx = scroll / MAP_HEIGHT; isScrollLock_ = value;}
		}


		public bool isAutoScroll
		{
			get;
			private set;
		}

		public STOP_TYPE stopType
		{
			get { return this.stopType_;}
		}

		public bool flickActive
		{
			get { return this.flickActive_;}
		}

		public void SetFixTextureIdx(int _idx)
		{
			fixTextureIdx = _idx;
		}
		#endregion
		
		#region Accessor
		private UITexture textureMain
		{
			get { return this.textureList[TEXTURE_MAIN]; }
		}
		
		private UITexture textureSub
		{
			get { return this.textureList[TEXTURE_SUB]; }
		}

		// マップ構築用テクスチャのリストを取得.
		public List<string> mapTextureList
		{
			get { return mapTextureList_; }
		}
		#endregion
		
		#region Private Methodcontroller

		//マップ構築用テクスチャの取得.
		private Texture mapTexture( int _idx )
		{
			// When a debug texture is assigned, it replaces every area's texture.
			if( null != debugTexture ){
				return debugTexture;
			}

			return SolviVik.ResourceManager.GetRes<Texture>( mapTextureList_[_idx] );
		}
		
		#endregion
		
		#region Public override: 各オーバーライド
		#endregion
		
		#region Public Methodcontroller

		public void Init()
		{
			this.bgLocator = NGUITools.AddChild(gameObject);
			this.bgLocator.name = "bgLocator";

			state = SCROLL_STATE.SCROLL_STANDBY;
			
			//>>
			for (int i = 0;i < TEXTURE_MAX;i++)
			{
				UITexture ui = NGUITools.AddChild<UITexture>(this.bgLocator);
				ui.width = SPRITE_WIDTH;
				ui.height = SPRITE_HEIGHT;
				ui.name = (i == TEXTURE_MAIN)?("textureMain"):("textureSub");
				this.textureList.Add(ui);
			}
			//<<

			//>>フリック
			flicker = NGUITools.AddChild(gameObject);
			flicker.name = "Flicker";
			flicker.transform.localPosition = Vector3.zero;
			
			NGUITools.AddMissingComponent<Rigidbody2D>(flicker);
			
			// With no gravity, the flicker only moves by the velocity set from drags; a drag of 3
			// makes that velocity decay after release, which gives the fling its inertia.
			flicker.rigidbody2D.gravityScale = 0;
			flicker.rigidbody2D.drag = 3;

			//WorkのAreaIDから必要なTextureリストを算出し格納する.
			mapTextureList_.Clear();
			IEnumerable<AreaID.ID> areaList = Work.quest.GetAllAreaID();
			foreach( AreaID.ID areaID in areaList ){
				if( AreaID.ID.AREA_ID_NULL == areaID ){ continue; }
				AreaWork area = Work.quest.GetAreaWork( areaID );
				mapTextureList_.Add( area.bgID );
			}

			//最初に一回Updateしてあげる
			Update();
		}
		#endregion
		
		#region UnityEngine
		// Update
		void Update()
		{
			// Without any area textures none of the scroll steps run, so mapTexture is never
			// indexed into an empty list.
			if( 0 < mapTextureList_.Count ){
				// Order matters: UpdateFlicker refreshes scroll_ from the flicker, Scroll places
				// the main texture from it, and FollowMain then aligns the sub texture to that new
				// position.
				this.UpdateFlicker();
				this.Scroll();
				this.FollowMain();
			}
		}



		private void SetUV(int _idx, float _x, float _y)
		{
			// The UV window is half the texture wide and about 0.625 of it tall; an x of 0 or 0.5
			// picks the left or right half, and y moves the window along that half.
			textureList[_idx].uvRect = new Rect(_x,_y,(0.5f),(0.6249f));
		}
		
		/// <summary>
		/// Example: scroll 4000 gives area 1, offset 416, which falls in the first band and calls
		/// ScrollLeftTexture(1, 416).
		/// </summary>
		private void Scroll()
		{
			int areaIdx = this.scroll / MAP_HEIGHT;
			int areaOfs = this.scroll % MAP_HEIGHT;

			if(isScrollLock_)
			{
				// While locked, a scroll past either end of the fixed area is pulled back to
				// offset 0 or offset 2304. Offsets 2305..3584 also clamp to 2304, so the last band
				// is never reached while locked, and the flicker and scroll_ are rewritten to
				// match.
				if(areaIdx < fixTextureIdx)
				{
					areaIdx = fixTextureIdx;
					areaOfs = 0;
				}
				if(areaIdx > fixTextureIdx)
				{
					areaIdx = fixTextureIdx;
					areaOfs = 2304;
				}


				if(2304 < areaOfs &&  areaOfs <= MAP_HEIGHT)
				{
					areaOfs = 2304;
				}
				// Example: fixTextureIdx 1 with offset 3000 clamps to 2304, giving pos 5888 and a
				// flicker y of -5888.
				float pos = Mathf.Floor(fixTextureIdx * MAP_HEIGHT + areaOfs);


				flicker.transform.SetLocalPositionY(-pos);

				scroll_ = Mathf.RoundToInt(pos);
			}






			if(scroll_ < 0)
			{
				scroll_ = 0;
				flicker.transform.SetLocalPositionY(scroll);
			}
			else if(areaIdx >= mapTextureList_.Count) 
			{ 
				// Past the last area, including exactly count*MAP_HEIGHT (the flicker's clamp
				// limit), only scroll_ and the flicker are clamped; the textures keep their last
				// state.
				scroll_ = mapTextureList_.Count * MAP_HEIGHT; 
				flicker.transform.SetLocalPositionY(-scroll);
			}
			else if(areaOfs <= 768)
			{
				ScrollLeftTexture(areaIdx, areaOfs);
			}
			else if(areaOfs <= 2048)
			{
				ScrollLocalPosition(areaIdx, areaOfs);
			}
			else if(areaOfs <= 2304)
			{
				ScrollRightTexture(areaIdx, areaOfs);
			}
			else if(areaOfs <= MAP_HEIGHT)
			{
				ScrollDifferTexture(areaIdx, areaOfs);
			}
		}


		/// <summary>
		/// Loads both textures and both UV rects for a band and records the band in state. It runs
		/// only on band entry, so per-frame work is just a UV or position update.
		/// </summary>
		private void InitState(float _mx, float _my, float _sx, float _sy, int _mCnt, int _sCnt, SCROLL_STATE _state)
		{
			SetUV(TEXTURE_MAIN, _mx, _my);
			SetUV(TEXTURE_SUB, _sx, _sy);
			textureMain.mainTexture = mapTexture(_mCnt);
			textureSub.mainTexture = mapTexture(_sCnt);
			
			state = _state;
		}


		/// <summary>
		/// スクロールが0~768の時
		/// </summary>
		/// <param name="_sCount">Count.</param>
		/// <param name="_uvScroll">Col.</param>
		private void ScrollLeftTexture(int _sCount, int _uvScroll)
		{
			if(state != SCROLL_STATE.LEFT_TEXTURE_UV_SCROLL)
			{
				// On entry, both widgets show the area's texture: main shows the left half, sub
				// shows the right half, and main is reset to y 0.
				InitState(0.0f, 0.0f, 0.5f, 0.0f, _sCount, _sCount, SCROLL_STATE.LEFT_TEXTURE_UV_SCROLL);
				
				textureMain.transform.SetLocalPositionY(0f);
			}
			
			// Slides the left-half window from UV y 0 to 0.375 over offsets 0..768; for example,
			// offset 384 gives 0.1875. Adding the window height of 0.6249 to 0.375 brings the
			// window to about the top of the texture.
			float tmpY = Mathf.Lerp(0,0.375f,_uvScroll/768.0f);
			SetUV(TEXTURE_MAIN, 0.0f, tmpY);	
		}
		
		/// <summary>
		/// スクロールが768~2048の時
		/// </summary>
		/// <param name="_sCount">Count.</param>
		/// <param name="_uvScroll">Col.</param>
		private void ScrollLocalPosition(int _sCount, int _uvScroll)
		{
			if(state != SCROLL_STATE.POSITION_SCROLL)
			{
				InitState(0.0f, 0.3751f, 0.5f, 0.001f, _sCount, _sCount, SCROLL_STATE.POSITION_SCROLL);
			}
			
			
			// Moves the main widget from y 0 at offset 768 to y -1280 (one texture height) at
			// offset 2048, with its UV held where the first band ended.
			textureMain.transform.SetLocalPositionY(768 - _uvScroll);
		}
		
		/// <summary>
		/// スクロールが2048~2304の時
		/// </summary>
		/// <param name="_sCount">Count.</param>
		/// <param name="_uvScroll">Col.</param>
		private void ScrollRightTexture(int _sCount, int _uvScroll)
		{
			if(state != SCROLL_STATE.RIGHT_TEXTURE_UV_SCROLL)
			{
				InitState(0.0f, 0.375f, 0.0f, 0.0f, _sCount, _sCount, SCROLL_STATE.RIGHT_TEXTURE_UV_SCROLL);
				
				// Starts where the previous band ended, with main at -1280, so the hand-off shows
				// no jump.
				textureMain.transform.SetLocalPositionY(-1280);
			}

			float uvStartY = 0.0f;
			float uvEndY = 0.125f; 
						
			// Maps offsets 2048..2304 to 0..256, sliding the sub texture's right-half window from
			// UV y 0 to 0.125; for example, offset 2176 gives 0.0625.
			float uvScroll = _uvScroll - 2048;
			float tmpY = Mathf.Lerp(uvStartY,uvEndY,uvScroll/256.0f);
			SetUV(TEXTURE_SUB, 0.5f, tmpY);
		}
		
		
		/// <summary>
		/// スクロール幅2304-3584の時
		/// </summary>
		/// <param name="_sCount">Count.</param>
		/// <param name="_uvScroll">Col.</param>
		private void ScrollDifferTexture(int _sCount, int _uvScroll)
		{
			if(state != SCROLL_STATE.DIFFER_TEXTURE_POSITION_SCROLL)
			{
				int nextAreaOfs = 1;
				// The sub texture shows the next area's texture, except in the last area, where it
				// reuses the same texture because no later index exists.
				if(_sCount == mapTextureList_.Count - 1) { nextAreaOfs=0; }
				
				InitState(0.5f, 0.125f, 0.0f, 0.0f, _sCount, _sCount + nextAreaOfs, SCROLL_STATE.DIFFER_TEXTURE_POSITION_SCROLL);
			}
			
			// Moves main from y 0 at offset 2304 to y -1280 at 3584. Meanwhile the sub shows the
			// next texture's left half at UV y 0, the same window the next area's first band
			// starts from.
			textureMain.transform.SetLocalPositionY((MAP_HEIGHT - 1280) - _uvScroll);
		}
		
		/// <summary>
		/// フリック処理を更新する
		/// </summary>
		private void UpdateFlicker()
		{
			if(!flickActive)
			{
				return;
			}
			if(flicker != null)
			{
				// The scroll amount before this frame's clamp.
				float prime = -flicker.transform.localPosition.y;

				//>>慣性の問題の対応　この調整をするだけで盤面が下に向かうことがなくなる
				Vector3 globalMousePos = this.transform.TransformPoint(Input.mousePosition);

				// On button down, prevMousePos is reset so the first held frame gives zero
				// velocity. While the button is held, the per-frame pointer delta divided by
				// deltaTime becomes the flicker's velocity; after release, drag slows it down.
				if(Input.GetMouseButtonDown(0))
				{
					prevMousePos = globalMousePos; 
				}
				
				if(Input.GetMouseButton(0))
				{
					flicker.rigidbody2D.velocity = (globalMousePos - prevMousePos)/Time.deltaTime;
				}

				// Updated every frame, held or not, so each delta always measures exactly one
				// frame.
				prevMousePos = globalMousePos;

				//<<

				//フリック時の最大座標位置をチェックする
				if(prime < 0)
				{
					// Keeps the flicker between y 0 and -count*MAP_HEIGHT by clamping only its
					// position; scroll_ is then re-read from the clamped position.
					flicker.transform.SetLocalPositionY(0f);
				}
				
				if(prime > this.mapTextureList_.Count * MAP_HEIGHT)
				{
					flicker.transform.SetLocalPositionY(mapTextureList_.Count * -MAP_HEIGHT);
				}
				prime = -flicker.transform.localPosition.y;
				scroll_ = Mathf.RoundToInt(prime); 
			}
		}
		
		/// <summary>
		/// メインテクスチャの座標を追尾
		/// </summary>
		private void FollowMain()
		{
			//下部分を補正
			float localY = textureMain.transform.localPosition.y + 768 + 512;
			// Keeps the sub widget 1279 units above the main one, so the two 1280-tall widgets
			// stack with a one-unit overlap.
			textureSub.transform.SetLocalPositionY(localY - 1);
		}
		
		
		
		
		/// <summary>
		/// テクスチャ進行位置を取得する
		/// </summary>
		/// <returns>The texture index.</returns>
		public int GetTextureIndex()
		{
			// Clamps the area index to the list's range; with an empty list the result is -1.
			int index = scroll/MAP_HEIGHT;
			if(index < 0)
			{
				return 0;
			}
			else if(index >= mapTextureList_.Count)
			{
				return mapTextureList_.Count - 1;
			}
			return index;
		}


		/// <summary>
		/// スクロール値を強制設定する
		/// </summary>
		/// <param name="_val">_val.</param>
		public void ForceSetScroll(float _val, bool _invalidLock = false)
		{
			// With _invalidLock, the lock is released so the forced value is not clamped to the
			// old area. Setting it again afterwards records the new area in fixTextureIdx.
			if(_invalidLock)
			{
				this.isScrollLock = false;
			}

			if(this.flicker != null)
			{
				this.flicker.transform.SetLocalPositionY(-_val);
				// Resetting state forces the next band method to reload textures and UVs, even if
				// the band is unchanged.
				this.state = SCROLL_STATE.SCROLL_STANDBY;
				this.Update();	//強制スクロール値を反映させるために更新
			}

			if(_invalidLock)
			{
				this.isScrollLock = true;
			}

		}
	
		
		public void AutoScroll(bool _isNext, float _speed, EventDelegate.Callback _callback)
		{

			// Disabling flicking stops UpdateFlicker from writing scroll_, leaving the coroutine
			// in control. Unlocking first stores the current area in fixTextureIdx, which the
			// targets below are based on.
			isAutoScroll = true;
			this.flickActive_ = false;
			this.isScrollLock = false;

			float targetPos = 0;
			
			if(_isNext)
			{
				// Next: offset 2 of the following area; for example, fixTextureIdx 1 gives 7170.
				targetPos = ((this.fixTextureIdx+1) * MAP_HEIGHT ) + 2;
			}
			else
			{
				// Previous: offset 2302 (MAP_HEIGHT - 1282) of the preceding area; for example,
				// fixTextureIdx 1 gives 2302.
				targetPos = this.fixTextureIdx * MAP_HEIGHT - 1282;
			}
			
			StartCoroutine(this.AutoScroll_(_speed, targetPos, _callback));
			
		}
		
		private IEnumerator AutoScroll_(float _speed, float _targetPos, EventDelegate.Callback _callback)
		{
			float cnt  =0;
			// A speed of 1 or more starts at rate 1 and jumps straight to the target.
			if(_speed >= 1)
			{
				cnt = 1;
			}
			
			float basePos = scroll_;
			while(true)
			{
				// Sine ease-out: with speed 0.5 the rates are 0, about 0.707, then 1.
				float rate =Mathf.Sin(cnt * 90 * Mathf.Deg2Rad);

				scroll_ = Mathf.RoundToInt(Mathf.Lerp(basePos, _targetPos, rate));
				
				cnt += _speed;
				
				// The frame that reaches rate 1 skips the position write; the exact target is
				// applied after the loop instead.
				if(rate >= 1)
				{break;}
				
				flicker.transform.SetLocalPositionY(-scroll);
				yield return 0;
			} 

			flicker.transform.SetLocalPositionY(-_targetPos);
			flickActive_ = true;
			// Relocking records the target's area as fixTextureIdx before the callback runs.
			this.isScrollLock = true;
			isAutoScroll = false;
			_callback();
		}


		public void SetActive(bool _isActive)
		{
			this.flickActive_ = _isActive;
		}
		#endregion
	}

}
