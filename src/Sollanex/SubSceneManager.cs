/*
 * Generic form of the sub-scene machine. SubSceneBase adds a cache flag to SceneBase, and
 * SubSceneManager runs integer-ID sub-scenes through the same init, update and swap steps as the
 * card-edit manager, but as an instance rather than a singleton. Subclasses supply CreateSubScene_
 * for each ID and may override the log-name properties. ID 0 is both the start sub-scene built by
 * CreateSubScene and the value that stops the loop when reserved.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// サブシーンの基底クラス
	/// </summary>
	public class SubSceneBase : SceneBase
	{
		public SubSceneBase()
		{
			// Caching is off by default; the manager reads the flag right after creation, so a
			// subclass must set it in its constructor to be cached.
			isUseCache_			= false;
		}
		
		/// <summary>
		/// サブシーンをキャッシュして再利用するかどうか
		/// </summary>
		protected bool isUseCache_;
		public bool isUseCache { get { return( isUseCache_ ); } set { isUseCache_ = value; } }
	}

	/// <summary>
	/// サブシーンの遷移を管理するクラス
	/// </summary>
	public class SubSceneManager
	{
		public SubSceneManager()
		{
			step_			= new Step( 0 );				// ステップ

			subScene_		= null;
			nextSubScene_	= null;

			nowID_			= 0;
			nextID_			= 0;
			prevID_			= 0;
			
			dicSubCache_	= new System.Collections.Generic.Dictionary<int, SubSceneBase>();
		}
		
		/// <summary>
		/// 破棄
		/// </summary>
		public virtual void Destroy()
		{
			// キャッシュされたサブシーンを破棄する（現在のサブシーンは後で破棄）
			foreach( System.Collections.Generic.KeyValuePair<int, SubSceneBase> obj in dicSubCache_ )
			{
				if( obj.Value == this.subScene_ ) { continue; }

				obj.Value.Destroy();
			}
			
			dicSubCache_.Clear();

			if( subScene_ != null )
			{
				subScene_.Destroy();
				subScene_ = null;
			}
		}

		/// <summary>
		/// 開始サブシーンの作成
		/// </summary>
		public virtual void CreateSubScene()
		{
		
			if( subScene_ != null )
			{
				//サブシーン削除
				subScene_.Destroy();
				subScene_ = null;
			}
			
			// The start sub-scene is created under ID 0, and nowID_ stays 0.
			subScene_ = this.CreateSubScene( 0 );				// 開始サブシーンの作成
			step_.step = 1;										// 次サブシーンの初期化へ
		}
		
        public int prevSub { get { return( prevID_ ); } }
        public int nowSub  { get { return( nowID_ ); } }
        public int nextSub { get { return( nextID_ ); } }
        public bool IsPrevSub( int _id ) { return( prevSub == _id ); }
		public bool IsNowSub ( int _id ) { return( nowSub  == _id ); }
		public bool IsNextSub( int _id ) { return( nextSub == _id ); }
		
		/// <summary>
		/// These return empty strings by default; subclasses override them to name sub-scenes in
		/// the transition log.
		/// </summary>
		public virtual string strPrevSub { get { return( string.Empty ); } }
        public virtual string strNowSub  { get { return( string.Empty ); } }
        public virtual string strNextSub { get { return( string.Empty ); } }

        public SubSceneBase nowSubScene  { get { return( subScene_ );    } }
        public SubSceneBase nextSubScene { get { return( nextSubScene_ );} }

		/// <summary>
		/// 次のサブシーンの予約
		/// </summary>
		public void ReqNextSubScene( int _id )
		{
			// A request is ignored when no sub-scene is running, and a later request overwrites
			// nextID_.
			if( subScene_ == null ) { return; }
			
			subScene_.reqEnd = true;
			nextID_ = _id;
		}

		/// <summary>
		/// 毎フレームの更新
		/// </summary>
		public void Update()
		{
			if( subScene_ == null ) { return; }

			if( step_.IsStep( 1 ) == true )
			{
				subScene_.Init();
				step_.step = 2;
			}

			if( step_.IsStep( 2 ) == true )
			{
				if( subScene_.Update() == true )
				{
					if( subScene_.isUseCache == false ) { subScene_.Destroy(); }
					
					subScene_ = null;

					prevID_	= nowID_;							// 現在のサブシーンを過去に
					nowID_	= nextID_;							// 予約したサブシーンを現在に
					nextID_	= 0;								// 予約をクリア
					
					GameNet.Log_SceneTransition( strPrevSub, strNowSub );
					
					// 管理者の生成
					if( nowID_ != 0 )
					{
						subScene_ = CreateSubScene( nowID_ );
						step_.step = 1;								//次サブシーンの初期化へ
					}
					else
					{
						// With subScene_ null, Update returns at its first check; CreateSubScene
						// has to run again to restart the loop.
						step_.step = 0;								// サブシーンのループを停止
					}
					
					return;
				}
			}
		}
		
		/// <summary>
		/// キャッシュがあればそれを返し、無ければサブシーンを生成する
		/// </summary>
		private SubSceneBase CreateSubScene( int _id )
		{
			// Cached instances are returned as they are and go through Init again at step 1.
			if( dicSubCache_.ContainsKey( _id ) == true ) { return( dicSubCache_[_id] ); }

			SubSceneBase retObj = CreateSubScene_( _id );
			
			if( retObj.isUseCache == true )
			{
				dicSubCache_[_id] = retObj;
			}
			
			return( retObj );
		}
		
		/// <summary>
		/// 生成用の処理
		/// </summary>
		protected virtual SubSceneBase CreateSubScene_( int _id )
		{
			// The base returns null; subclasses map each ID to a new instance.
			return null;
		}

		protected Step		step_;				// ステップ
		
		/// <summary>
		/// サブシーン
		/// </summary>
		protected SubSceneBase		subScene_;			// 現在のサブシーン用管理マネージャー
		protected SubSceneBase		nextSubScene_;		// 次のサブシーン用管理マネージャー
		
		protected int		nowID_;				// サブシーンの種類ＩＤ
		protected int		nextID_;			// 次サブシーンID
		protected int		prevID_;			// 前回ID

		protected System.Collections.Generic.Dictionary<int, SubSceneBase> dicSubCache_;
	}
}
