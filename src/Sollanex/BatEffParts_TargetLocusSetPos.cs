/*
 * Draws a trail between two fixed world positions rather than between cards. Init stores the ends
 * and a random sideways bow, Play starts the MOVE sub step, and each Run moves this object,
 * records edge points and spawns mesh segments. Once the head arrives, isEnd turns true. Run then
 * waits in HIT until listSmokeGo_ is empty, calls the finish callback and sets the main step to
 * END, which lets the base Update destroy the object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex {
	/// <summary>
	/// パーツ：攻撃ターゲットまでの軌跡
	/// </summary>
	public class BatEffParts_TargetLocusSetPos : BatEffParts_Base
	{
		//ステップ
		protected enum STEP {
			NOP=0,
			MOVE=1,
			HIT=2,
			END=3,
		}

		/// モーションフレーム(3倍スピードなので3で割った時間)
		protected const float MOVE_FRAME = 0.25f;
		//ダメージ
		protected int		damage_;
		
		// 開始
		protected Vector3				start_;
		// 終了
		protected Vector3				end_;

		// 現フレーム
		protected float				nowFrame_;
		
		// スモーク作成までの待ち時間
		protected float				createWaitTime_;
		
		//端から端までの移動に掛かるフレーム数
		protected float				moveX_;
		
		///属性
		protected AttrType.ID		attr_;
		
		/// コールバック保存用
		protected OnFinishedFunc	onFinished_			 = null;
		public delegate void OnFinishedFunc( int _targetIdx );
		
		protected List<Vector3[]>		listPos_			= new List<Vector3[]>();
		/// <summary>
		/// Holds the mesh of each spawned segment. This same list instance is handed to every child
		/// in Init, and nothing in this class removes entries from it.
		/// </summary>
		protected List<MeshFilter>		listSmokeGo_		= new List<MeshFilter>();
		
		/// 攻撃ターゲットインデックス
		protected int					targetIdx_			= -1;
		
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="_start">開始位置</param>
		/// <param name="_end">終了位置</param>
		/// <param name="_attr">属性</param>
		/// <param name="_dmg">ダメージ</param>
		public override void Init( Vector3 _start, Vector3 _end, AttrType.ID _attr, int _dmg ) {
			damage_		= _dmg;

			start_	= _start;
			end_	= _end;

			transform.position	= start_;
			attr_				= _attr;
			
			//行って帰って見たいな動きにするために両端から一定の幅を求める
			moveX_				= Random.Range( 0.10f, 0.15f );
			// moveX_ is a random bow width in [0.10, 0.15] that is given a random sign, so the
			// trail bows to either side with equal odds.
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
			switch(step_.subStep){
				case (int)STEP.MOVE:{//移動中
					Vector3 oldPos			= transform.position;
					Vector3 oldLPos			= transform.localPosition;
					
					nowFrame_ += Time.deltaTime;
					float maxFrame	= MOVE_FRAME;
					float nowNorRate	= nowFrame_ / maxFrame;		//現在フレーム(normal)
					float nRate=nowNorRate;
					//終了?
					//一定のスピードを保つように調整(台形に近い形)
					float addValue	= Mathf.Sin( ( 180.0f + 180.0f * nRate ) * Mathf.PI / 180.0f ) * 0.5f;	
					// mNow = r·(1 − 0.5·sin(πr)) stays below r inside (0, 1) (r = 0.5 gives 0.25)
					// and reaches 1 at r = 1, so MOVE ends on the first frame with nowFrame_ ≥
					// 0.25. mNow only decides that moment.
					float mNow		= nowNorRate * ( 1.0f + addValue );

					if( mNow >= 1.0f ){
						mNow=1.0f;
						step_.subStep = (int)STEP.HIT;
					}
				
					Vector3 startPos	= start_;
					Vector3 endPos		= end_;
					
					// 新しい座標を求める(y)
					float y	= ( 1.0f - nowNorRate ) * startPos.y + nowNorRate * endPos.y;
				
					// 新しい座標を求める(x)
					float vTemp	= Mathf.Sin( 180.0f * nowNorRate * Mathf.PI / 180.0f );
					// The position uses the unclamped nowNorRate, so on the last frame it can pass
					// the end point; for example, nowFrame_ 0.26 gives r = 1.04.
					float x		= (1.0f - nowNorRate) * startPos.x + nowNorRate * endPos.x + moveX_ * vTemp;
					
					transform.position = new Vector3( x, y, transform.position.z );
					
					Vector3 newPos = transform.position - oldPos;
					
					//移動方向から法線ベクトルを求める
					float angle = Mathf.PI / 2.0f;
					x = newPos.x * Mathf.Cos(angle) - newPos.y * Mathf.Sin(angle);
					y = newPos.x * Mathf.Sin(angle) - newPos.y * Mathf.Cos(angle);
					
					Vector3[] pos	= new Vector3[2];
					newPos	= new Vector3( x, y, 0.0f );
					newPos	= newPos.normalized;
					// The normal is scaled to 10 units, which makes this trail narrower than the
					// card-to-card ones (30).
					newPos	*= 10;
					pos[0]	= oldLPos + newPos;
					pos[1]	= oldLPos - newPos;
					listPos_.Add( pos );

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
						
						// Segments here get BatEffParts_TargetLocusSkillChild, along with the
						// shared list, the attribute and the damage.
						BatEffParts_TargetLocusSkillChild	child = go.SafeAddComponent< BatEffParts_TargetLocusSkillChild >();
						child.Init( listSmokeGo_, attr_, damage_ );
					}
					
					break;
				}
				case (int)STEP.HIT:
					// The callback receives targetIdx_, which stays −1 unless SetFinishedFunc was
					// called.
					if( listSmokeGo_.Count <= 0 ){//全部なくなっていれば終了
						// コールバックを実行
						if ( onFinished_ != null ) {
							onFinished_( targetIdx_ );
						}
						step_.step		= (int)MAIN_STEP.END;
						step_.subStep	= (int)STEP.END;
					}
					break;
				case (int)STEP.END:
					break;
				default:
					break;
			}
			// Every segment's quad is rebuilt on every frame, pairing segments and point pairs
			// backwards from their newest entries.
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
				uv[ 0 ] = new Vector2( 1.0f,  1.0f - (float)( i + 1 ) / (float)listSmokeGo_.Count );
				uv[ 1 ] = new Vector2( 0.0f,  1.0f - (float)( i     ) / (float)listSmokeGo_.Count );
				uv[ 2 ] = new Vector2( 0.0f,  1.0f - (float)( i + 1 ) / (float)listSmokeGo_.Count );
				uv[ 3 ] = new Vector2( 1.0f,  1.0f - (float)( i     ) / (float)listSmokeGo_.Count );
				listSmokeGo_[i].mesh.uv	= uv;
			}
		}
		
		/// <summary>
		/// 演出終了
		/// </summary>
		/// <value>
		/// true:終了/false:未終了
		/// </value>
		public override bool isEnd {
			// Turns true as soon as the head arrives, while segments may still exist and before
			// the callback runs.
			get {
				return( ( step_.subStep == (int)STEP.HIT ||
					step_.subStep == (int)STEP.END ) );
			}
		}
		/// <summary>
		/// 終了時に呼び出すコールバックを設定する
		/// </summary>
		/// <param name="_func">呼び出すコールバック</param>
		/// <param name="_targetIdx">攻撃ターゲットインデックス</param>
		public void SetFinishedFunc( OnFinishedFunc _func, int _targetIdx ) {
			// The callback is only read when HIT finds the list empty, so it must be set before
			// that.
			onFinished_		= _func;
			targetIdx_		= _targetIdx;
		}
	}
}
