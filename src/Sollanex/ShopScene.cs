/*
 * Loads the shop level and runs its sub-scenes through ShopSubSceneManager. On an end request it
 * first asks the manager to move to the NULL sub-scene. It reports its own end only after the
 * manager says NULL is current.
 */
using UnityEngine;

namespace Sollanex
{
	//ショップシーンクラス
	public class ShopScene : SceneBase
	{
		/// <summary>
		/// Makes sure the request to move to the NULL sub-scene is sent only once while the scene
		/// is ending.
		/// </summary>
		private bool	isReqEndSub_ = false;

		//コンストラクタ
		public ShopScene()
		{
			//必要なシーン名を登録すると同時に読み込む
			ApplicationLoadLevelAsync( SceneName.Shop );
			//サブシーン管理クラスの作成
			subMng_ = ShopSubSceneManager.Create();
			// The manager is created in the constructor, so Init, Update and Destroy all rely on
			// subMng_ being set.
			isReqEndSub_ = false;
		}

		//delete前処理
		public override void Destroy()
		{
			subMng_.Destroy();
			subMng_ = null;
		}

		//！！初期化系処理（ここから）！！
		public override void Init()
		{
			//サブシーン管理クラスのサブシーンの作成（トップ画面用)
			subMng_.CreateSubScene();
		}
		//！！初期化系処理（ここまで）！！

		//更新
		public override bool Update()
		{
			//シーンが終了要求を受け取ったら
			if ( isReqEnd_ )
			{
				// Ending takes two phases: one frame asks for the NULL sub-scene, and later frames
				// wait until the manager reports NULL as current before setting isEnd_.
				if ( !isReqEndSub_ )
				{
					//サブシーンを終了させるよう命令
					subMng_.ReqNextSubScene( (int)ShopSubSceneManager.SUB_SCENE.NULL );

					isReqEndSub_ = true;
				}
				else if ( subMng_.IsNowSub( (int)ShopSubSceneManager.SUB_SCENE.NULL ) )
				{
					//現在のサブシーンが0であれば処理を受け付けない状態（終了状態）
					isEnd_ = true;
				}
			}

			//サブシーン管理クラスの更新
			subMng_.Update();

			// subMng_.Update still runs each frame during the end sequence, so the manager can
			// finish the move to NULL.
			return isEnd;
		}
	}
}
