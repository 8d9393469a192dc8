/*
 * Draws a card-to-card skill trail. Init places this object on the start card and picks a random
 * sideways bow, and Play starts MOVE. Each Run then moves the head along a bowed path between the
 * cards' current positions over MOVE_FRAME seconds and records one pair of edge points per frame.
 * From the second frame on, each frame spawns a mesh segment, and all segment quads are rebuilt
 * from the recorded pairs. After arrival, the effect waits for listSmokeGo_ to empty, calls the
 * finish callback and sets the main step to END.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex {
	/// <summary>
	/// パーツ：攻撃ターゲットまでの軌跡
	/// </summary>
	public class BatEffParts_TargetLocusSkill : BatEffParts_Base {
		/// <summary>
		/// ステップ
		/// </summary>
		protected enum STEP {
			/// <summary>
			/// 何もしていない
			/// </summary>
			NOP = 0,
			/// <summary>
			/// 移動中
			/// </summary>
			MOVE,
			/// <summary>
			/// ぶつかったとこ
			/// </summary>
			HIT,
			/// <summary>
			/// 終了
			/// </summary>
			END,
		}
		/// <summary>
		/// モーションフレーム(移動率変化演出用に3倍した値)
		/// </summary>
		private const float MOVE_FRAME = 0.5f;
		
		//ダメージ
		protected int		damage_;

		/// <summary>
		/// 開始
		/// </summary>
		protected BattleCardBase	startCard_;
		
		/// <summary>
		/// 終了
		/// </summary>
		protected BattleCardBase	endCard_;

		/// <summary>
		/// 現フレーム
		/// </summary>
		protected float				nowFrame_;
		
		/// <summary>
		/// スモーク作成までの待ち時間
		/// </summary>
		protected float				createWaitTime_;
		
		/// <summary>
		/// 端から端までの移動に掛かるフレーム数
		/// </summary>
		protected float				moveX_;
		
		/// <summary>
		/// 属性
		/// </summary>
		protected AttrType.ID		attr_;
		
		/// <summary>
		/// コールバック保存用
		/// </summary>
		protected OnFinishedFunc	onFinished_			 = null;
		public delegate void OnFinishedFunc( int _targetIdx );
		
		protected List<Vector3[]>		listPos_			= new List<Vector3[]>();
		protected List<MeshFilter>		listSmokeGo_		= new List<MeshFilter>();
		
		/// <summary>
		/// 攻撃ターゲットインデックス
		/// </summary>
		protected int					targetIdx_			= -1;

		/// 最終的な移動ベクトル
		protected Vector3				finalMoveVec_ = Vector3.zero;
		
		public override void Init( BattleCardBase _start, BattleCardBase _end, AttrType.ID _attr, int _dmg ) {
			damage_		= _dmg;

			startCard_	= _start;
			endCard_	= _end;

			transform.position	= startCard_.uiCard.transform.position;
			attr_				= _attr;
			
			//行って帰って見たいな動きにするために両端から一定の幅を求める
			moveX_				= Random.Range( 0.10f, 0.15f );
			if( Random.Range( 0.0f, 1.0f ) < 0.5f ){
				moveX_ = -moveX_;
			}
		}
		public override void Play()
		{
			base.Play();
			
			step_.subStep = (int)STEP.MOVE;
		}
		
		public override void Run() {
			// A null end card jumps to HIT before the switch, so MOVE never reads a null endCard_.
			// A dead start card, or a dead end card whose type is not TYPE_NULL, also stops the
			// flight.
			if( endCard_ == null ) {
				// 終了カードがないなら終了(おかしい気はするのだが…)
				step_.subStep = (int)STEP.HIT;
			}
			else if( startCard_.bwCard.isShowDead || 
				( endCard_.bwCard.type != BattleWorkCardBase.CARD_TYPE.TYPE_NULL && endCard_.bwCard.isShowDead ) ){
				step_.subStep = (int)STEP.HIT;
			}
			switch(step_.subStep){
				case (int)STEP.MOVE:{//移動中
					Vector3 oldPos			= transform.position;
					Vector3 oldLPos			= transform.localPosition;
					
					nowFrame_ += Time.deltaTime;
					float maxFrame	= MOVE_FRAME;
					float nowNorRate	= nowFrame_ / maxFrame;		//現在フレーム(normal)
					
					//終了?
					float nRate=nowNorRate;
					float addValue	= Mathf.Sin( ( 180.0f + 180.0f * nRate ) * Mathf.PI / 180.0f ) * 0.5f;	//どう動かしたいかによるけど
					// mNow = r·(1 − 0.5·sin(πr)) stays below r inside (0, 1) (r = 0.5 gives 0.25)
					// and equals 1 at r = 1, so MOVE ends on the first frame with nowFrame_ ≥ 0.5.
					// The position below still uses nowNorRate.
					float mNow		= nowNorRate * ( 1.0f + addValue );
					if( mNow >= 1.0f ){
						mNow=1.0f;
						step_.subStep = (int)STEP.HIT;
					}
				
					Vector3 startPos	= startCard_.uiCard.transform.position;
					Vector3 endPos		= endCard_.uiCard.transform.position;
					
					// 新しい座標を求める(y)
					float y	= ( 1.0f - nowNorRate ) * startPos.y + nowNorRate * endPos.y;
				
					// 新しい座標を求める(x)
					float vTemp	= Mathf.Sin( 180.0f * nowNorRate * Mathf.PI / 180.0f );
					// moveX_·sin(πr) bows the path sideways; the bow is zero at both ends and
					// largest mid-flight, so moveX_ 0.12 at r 0.5 adds 0.12.
					float x		= (1.0f - nowNorRate) * startPos.x + nowNorRate * endPos.x + moveX_ * vTemp;
					
					transform.position = new Vector3( x, y, transform.position.z );
					
					Vector3 newPos = transform.position - oldPos;
					// Holds the last frame's displacement. It is exposed through finalMoveVec and
					// stays after MOVE ends.
					finalMoveVec_ = newPos;
					 
					//移動方向から法線ベクトルを求める
					float angle = Mathf.PI / 2.0f;
					// Rotating by 90° gives about (−dy, dx), normalized and scaled to 30 to offset
					// both edges. A zero displacement normalizes to zero, so the two points then
					// coincide.
					x = newPos.x * Mathf.Cos(angle) - newPos.y * Mathf.Sin(angle);
					y = newPos.x * Mathf.Sin(angle) - newPos.y * Mathf.Cos(angle);
					
					Vector3[] pos	= new Vector3[2];
					newPos	= new Vector3( x, y, 0.0f );
					newPos	= newPos.normalized;
					newPos	*= 30;
					pos[0]	= oldLPos + newPos;
					pos[1]	= oldLPos - newPos;
					listPos_.Add( pos );

					// A quad needs two pairs, so no segment is made on the first MOVE frame.
					if( listPos_.Count >= 2 ){
						// 次作成まで待機(試験的に60fpsでコール、これも試験的に遅延処理のためにディレイタイム設定)
						createWaitTime_ += Time.deltaTime;
						createWaitTime_ -= 0.016f;
						GameObject go = CardBattle.uiBtl.CreateAtkLocusGo_1();
						transform.parent.SafeAddChild( go );
						go.transform.localPosition	= Vector3.zero;
						go.transform.localScale		= new Vector3( 1.0f, 1.0f, 1.0f);
						go.transform.localRotation	= Quaternion.identity;
						MeshFilter mf	= go.GetComponent< MeshFilter >();
						listSmokeGo_.Add( mf );
						
						BatEffParts_TargetLocusSkillChild	child = go.SafeAddComponent< BatEffParts_TargetLocusSkillChild >();
						child.Init( listSmokeGo_, attr_, damage_ );
					}
					
					break;
				}
				case (int)STEP.HIT:					
					// The list instance itself is given to each child in Init, and nothing in this
					// class removes its entries.
					if( listSmokeGo_.Count <= 0 ){//全部なくなっていれば終了
						// コールバックを実行
						if ( onFinished_ != null ) {
							onFinished_(targetIdx_);
						}
						// With the main step at END, the base Update destroys this object on its
						// next call and Run is not called again.
						step_.step		= (int)MAIN_STEP.END;
						step_.subStep	= (int)STEP.END;
					}
					break;
				case (int)STEP.END:
					break;
				default:
					break;
			}
			// Segment i spans pair j−1 to pair j. Pairs lead segments by one, so j = i + 1 while
			// every spawned segment is still listed.
			for( int i = listSmokeGo_.Count - 1, j = listPos_.Count - 1 ;
				i >= 0 &&
				j >= 0 ; i--, j-- ){
			
				Vector3[]	vertices = new Vector3[ 4 ];
				vertices[ 0 ] = new Vector3( listPos_[ j     ][ 0 ].x, listPos_[ j     ][ 0 ].y, 0.0f );
				vertices[ 1 ] = new Vector3( listPos_[ j - 1 ][ 1 ].x, listPos_[ j - 1 ][ 1 ].y, 0.0f );
				vertices[ 2 ] = new Vector3( listPos_[ j     ][ 1 ].x, listPos_[ j     ][ 1 ].y, 0.0f );
				vertices[ 3 ] = new Vector3( listPos_[ j - 1 ][ 0 ].x, listPos_[ j - 1 ][ 0 ].y, 0.0f );
				listSmokeGo_[i].mesh.vertices	= vertices;
				
				Vector2[]	uv = new Vector2[ 4 ];
				// Segment i takes the v band from 1 − (i+1)/n to 1 − i/n; with n = 4, i = 0 covers
				// 0.75–1 and i = 3 covers 0–0.25. Side [0] of each pair gets u = 1, and side [1]
				// gets u = 0.
				uv[ 0 ] = new Vector2( 1.0f,  1.0f - (float)( i + 1 ) / (float)listSmokeGo_.Count );
				uv[ 1 ] = new Vector2( 0.0f,  1.0f - (float)( i     ) / (float)listSmokeGo_.Count );
				uv[ 2 ] = new Vector2( 0.0f,  1.0f - (float)( i + 1 ) / (float)listSmokeGo_.Count );
				uv[ 3 ] = new Vector2( 1.0f,  1.0f - (float)( i     ) / (float)listSmokeGo_.Count );
				listSmokeGo_[i].mesh.uv	= uv;
			}
		}
		
		/// <summary>
		/// 終了時に呼び出すコールバックを設定する
		/// </summary>
		/// <param name="_func">呼び出すコールバック</param>
		/// <param name="_targetIdx">攻撃ターゲットインデックス</param>
		public void SetFinishedFunc( OnFinishedFunc _func, int _targetIdx ) {
			onFinished_		= _func;
			targetIdx_		= _targetIdx;
		}
		/// <summary>
		/// 演出終了
		/// </summary>
		/// <value>
		/// true:終了/false:未終了
		/// </value>
		public override bool isEnd {
			get {
				// Turns true from arrival, while segments may remain and before the callback runs.
				return( ( step_.subStep == (int)STEP.HIT ||
					step_.subStep == (int)STEP.END ) );
			}
		}
		/// <summary>
		/// 移動を示すベクトルを返す
		/// </summary>
		/// <value>
		/// 移動を示すベクトル
		/// </value>
		public Vector3 finalMoveVec {
			get {
				return finalMoveVec_;
			}
		}
	}
}
