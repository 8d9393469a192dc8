/*
 * Draws an attack trail from one card to another. Each frame, Run moves this object along a bowed
 * path between the cards' current positions over MOVE_FRAME seconds and records a pair of edge
 * points around its previous position; from the second frame on it also spawns one mesh segment.
 * It reuses the fields, sub steps and callback of BatEffParts_TargetLocusSkill, but it waits for
 * high-priority effects, ends the flight when either card is shown dead, and stops short of the
 * target.
 */
using UnityEngine;

namespace Sollanex {
	/// <summary>
	/// パーツ：攻撃ターゲットまでの軌跡
	/// </summary>
	public class BatEffParts_TargetLocusAtk : BatEffParts_TargetLocusSkill {
		/// <summary>
		/// 待ち時間(?秒)
		/// </summary>
		private const	float MOVE_FRAME = 0.25f;
		
		///<summary>
		//攻撃演出
		///</summary>
		public override void Run() {
			// 使用者演出が終わるまで待機
			if ( BattleEffectManager.IsAllEndEffect( BattleEffectManager.PRIORITY.HIGHT ) == false ){
				// Nothing advances, nowFrame_ included, while IsAllEndEffect reports unfinished
				// HIGHT priority effects.
				return;
			}
			
			//どっちかが消えてたら終了
			if( startCard_.bwCard.isShowDead || endCard_.bwCard.isShowDead ){
				// A card shown dead skips the rest of the flight, and HIT then waits for the
				// spawned segments to go.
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
					if( nowNorRate >= 1.0f ){
						nowNorRate=1.0f;
						step_.subStep = (int)STEP.HIT;
					}
					// Card positions are read on every frame, so the trail follows cards that
					// move. The rate is then scaled by 0.9, so the head stops at 90% of the
					// distance; for example, rate 0.5 places it at 0.45.
					Vector3 startPos	= startCard_.uiCard.transform.position;
					Vector3 endPos		= endCard_.uiCard.transform.position;
					//全体表示なので修正
					nowNorRate*=0.9f;
					
					// 新しい座標を求める(y)
					float y	= (1.0f - nowNorRate) * startPos.y + nowNorRate * endPos.y;

					// 新しい座標を求める(x)
					float vTemp	= Mathf.Sin( 180.0f * nowNorRate * Mathf.PI / 180.0f );
					float x		= (1.0f - nowNorRate) * startPos.x + nowNorRate * endPos.x + moveX_ * vTemp;
					
					transform.position = new Vector3( x, y, transform.position.z );
					
					Vector3 newPos = transform.position - oldPos;
					finalMoveVec_ = newPos;
					
					//移動方向から法線ベクトルを求める
					float angle = Mathf.PI / 2.0f;
					// Rotating the frame's displacement by 90° gives roughly (−dy, dx). Once
					// normalized and scaled to 30, it is added to and subtracted from the old
					// local position to form the trail's two edges.
					x = newPos.x * Mathf.Cos(angle) - newPos.y * Mathf.Sin(angle);
					y = newPos.x * Mathf.Sin(angle) - newPos.y * Mathf.Cos(angle);
					
					Vector3[] pos	= new Vector3[2];
					newPos	= new Vector3( x, y, 0.0f );
					newPos	= newPos.normalized;
					newPos	*= 30;
					pos[0]	= oldLPos + newPos;
					pos[1]	= oldLPos - newPos;
					listPos_.Add( pos );

					if( listPos_.Count >= 2 ){
						// A segment is spawned on every MOVE frame once two pairs exist, and it is
						// parented beside this object with an identity local transform.
						GameObject go = CardBattle.uiBtl.CreateAtkLocusGo_1();
						transform.parent.SafeAddChild( go );
						go.transform.localPosition	= Vector3.zero;
						go.transform.localScale		= new Vector3( 1.0f, 1.0f, 1.0f);
						go.transform.localRotation	= Quaternion.identity;
						MeshFilter mf	= go.GetComponent< MeshFilter >();
						listSmokeGo_.Add( mf );
						
						BatEffParts_TargetLocusAtkChild	child = go.SafeAddComponent< BatEffParts_TargetLocusAtkChild >();
						child.Init( listSmokeGo_, attr_, damage_ );
					}
					
					break;
				}
				case (int)STEP.HIT:					
					if( listSmokeGo_.Count <= 0 ){//全部なくなっていれば終了
						// コールバックを実行
						if ( onFinished_ != null ) {
							onFinished_(targetIdx_);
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
	}
}
