/*
 * Singleton that runs the card-edit screen's sub-scenes as a small state machine.
 * CreateStartSubScene builds TOP and sets step 1. Each Update then inits the current sub-scene
 * once (step 1) and updates it every tick (step 2). When it returns true, the ID reserved by
 * ReqNextSubScene is swapped in. Sub-scenes that set isUseCache are kept in a dictionary and
 * reused rather than rebuilt; reserving NULL ends the chain and parks the machine at step 0.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{   
	/// <summary>
	/// 育成console以下のサブＳＣＥＮマネージャークラス
	/// </summary>
	public class CardEditSubSceneManager
	{
		/// <summary>
		/// An existing instance is returned unchanged; the private constructor stores itself in
		/// instance_, so a second Create does not replace it.
		/// </summary>
		public static CardEditSubSceneManager Create() { CardEditSubSceneManager obj = instance; if( obj == null ) { obj = new CardEditSubSceneManager(); } return( obj ); }
		/// <summary>
		/// Sub-scenes are torn down before instance_ is cleared; after that, every static method is
		/// a no-op until Create runs again.
		/// </summary>
		public static void Destroy() { CardEditSubSceneManager obj = instance; if( obj == null ) { return; }  obj.Destroy_();  instance_ = null; }
		private static CardEditSubSceneManager instance { get { return( instance_ ); } }
		private static CardEditSubSceneManager instance_ = null;

		private CardEditSubSceneManager()
		{
			instance_		= this;
			step_			= new Step( 0 );
			subScene_		= null;
			nextSubScene_	= null;

			nowID_			= SUB_SCENE.NULL;
			nextID_			= SUB_SCENE.NULL;
			prevID_			= SUB_SCENE.NULL;
			
			dicSubCache_	= new Dictionary<SUB_SCENE, SubSceneBase>();
		}

		private Step								step_;
		private SubSceneBase						subScene_;
		private SubSceneBase						nextSubScene_;
		private SUB_SCENE							nowID_;
		private SUB_SCENE							nextID_;
		private SUB_SCENE							prevID_;
		private Dictionary<SUB_SCENE, SubSceneBase>	dicSubCache_;
		
		//-------------------------------------------------------------------------
		/*
		 * @brief   デリート
		 * @data    2012/03/08 18:02:48
		 */
		private void Destroy_()
		{
			// キャッシュされたサブシーンを破棄する（現在のサブシーンは後で破棄）
			foreach( KeyValuePair<SUB_SCENE, SubSceneBase> obj in dicSubCache_ )
			{
				// The current sub-scene may also sit in the cache, so it is skipped here and
				// destroyed once below.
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
		/// 開始サブシーンの作成／カードエディットサブシーン生成時
		/// </summary>
		//-------------------------------------------------------------------------
		/*
		 * @brief   開始サブシーンの作成
		 * @data    2012/03/08 18:03:32
		 */
		public static void CreateStartSubScene()
		{
			CardEditSubSceneManager obj = instance;
			if( obj == null ) { return; }

			obj.CreateSubScene_();
		}
		private void CreateSubScene_()
		{
		
			// Any running sub-scene is destroyed before the start sub-scene is rebuilt.
			if( subScene_ != null )
			{
				//サブシーン削除
				subScene_.Destroy();
				subScene_ = null;
			}

			nowID_ = SUB_SCENE.TOP;								// 開始シーンをセット
			// This goes through the cache lookup, so a cached TOP instance would be reused.
			subScene_ = this.CreateSubScene( nowID_ );
			step_.step = 1;										// 次サブシーンの初期化へ
		}

		/// <summary>
		/// NULL (0) means no sub-scene. Reserving it ends the chain, and the static getters return
		/// it when no instance exists. TOP is 1 and later values count up from there.
		/// </summary>
		public enum SUB_SCENE
		{
			NULL = 0,
			///////////////////////// トップメニュー
			TOP = 1,
			///////////////////////// デッキ進行
			DECK_SELECT_DECK,
			DECK_SELECT_CARD,
			///////////////////////// レベルアップ
			LEVELUP_SELECT_CARD,
			LEVELUP_CONFIRM_CARD,
			LEVELUP_RESULT,
			///////////////////////// 図鑑
			ALBUM_SELECT_CARD,
			///////////////////////// 売却
			SELL_SELECT_CARD,
			/////////////////////////
		}

		// 同じマネージャーシーンでも呼び出し方法が異なる。※カードエディット内のサブシーン遷移用
		public static SUB_SCENE prevSub { get { return( (instance != null) ? instance.prevID_ : SUB_SCENE.NULL ); } }
        public static SUB_SCENE nowSub  { get { return( (instance != null) ? instance.nowID_  : SUB_SCENE.NULL ); } }
        public static SUB_SCENE nextSub { get { return( (instance != null) ? instance.nextID_ : SUB_SCENE.NULL ); } }
        /// <summary>
        /// These give readable names for the transition log; for example, nowID_ TOP gives
        /// "CARD_EDIT.SUB_SCENE.TOP".
        /// </summary>
        private string strPrevSub { get { return( "CARD_EDIT.SUB_SCENE." + prevID_ ); } }
        private string strNowSub  { get { return( "CARD_EDIT.SUB_SCENE." + nowID_  ); } }
        private string strNextSub { get { return( "CARD_EDIT.SUB_SCENE." + nextID_ ); } }
        /// <summary>
        /// These compare through the static getters, so with no instance every ID is compared
        /// against NULL, and IsNowSub(NULL) is then true.
        /// </summary>
        public static bool IsPrevSub( SUB_SCENE _id ) { return( prevSub.Equals( _id ) ); }
		public static bool IsNowSub ( SUB_SCENE _id ) { return( nowSub.Equals ( _id ) ); }
		public static bool IsNextSub( SUB_SCENE _id ) { return( nextSub.Equals( _id ) ); }
		//		
        public static SubSceneBase    subScene { get { return( (instance != null) ? instance.subScene_     : null ); } }
        public static SubSceneBase nextSubScene  { get { return( (instance != null) ? instance.nextSubScene_ : null ); } }

		//-------------------------------------------------------------------------
		/*
		 * @brief   次のサブシーンの予約
		 * @data    2012/03/08 18:06:06
		 */
		public static void ReqNextSubScene( SUB_SCENE _id )
		{
			CardEditSubSceneManager obj = instance;
			if( obj == null ) { return; }

			obj.ReqNextSubScene_( _id );
		}
		private void ReqNextSubScene_( SUB_SCENE _id )
		{
			// A request with no running sub-scene is dropped. Otherwise the current sub-scene is
			// told to end and the ID is reserved; a second request before the switch overwrites
			// the first.
			if( subScene_ == null ) { return; }
			
			subScene_.reqEnd  = true;
			nextID_ = _id;
		}
		//-------------------------------------------------------------------------
		/*
		 * @brief   サブシーン毎の更新
		 * @data    2012/03/08 18:06:12
		 */
		public static void Update()
		{
			CardEditSubSceneManager obj = instance;
			if( obj == null ) { return; }

			obj.Update_();
		}
		private void Update_()
		{
			if( subScene_ == null ) { return; }

			// Both step checks run in the same call, so a new sub-scene gets Init and its first
			// Update on one tick.
			if( step_.IsStep( 1 ) == true )
			{
				subScene_.Init();
				step_.step = 2;
			}

			if( step_.IsStep( 2 ) == true )
			{
				if( subScene_.Update() == true )
				{
					// Non-cached sub-scenes are destroyed on exit, while cached ones stay alive in
					// dicSubCache_ for reuse.
					if( subScene_.isUseCache == false ) { subScene_.Destroy(); }
					
					subScene_ = null;

					// For example, if TOP ends after a request for DECK_SELECT_DECK, prev becomes
					// TOP, now becomes DECK_SELECT_DECK and next becomes NULL. The log gets
					// "CARD_EDIT.SUB_SCENE.TOP" and "CARD_EDIT.SUB_SCENE.DECK_SELECT_DECK".
					prevID_	= nowID_;							// 現在のサブシーンを過去に
					nowID_	= nextID_;							// 予約したサブシーンを現在に
					nextID_	= SUB_SCENE.NULL;							// 予約をクリア
					
					GameNet.Log_SceneTransition( strPrevSub, strNowSub );
					
					// 管理者の生成
					if( nowID_ != SUB_SCENE.NULL )
					{
						subScene_ = CreateSubScene( nowID_ );
						step_.step = 1;								//次サブシーンの初期化へ
					}
					else
					{
						// With subScene_ null, Update returns at its first check from now on;
						// CardEditScene detects this end through IsNowSub(NULL).
						step_.step = 0;
					}
					// Returning here leaves the new sub-scene's Init to the next tick.
					return;
				}
			}
		}

		//-------------------------------------------------------------------------
		/*
		 * @brief   サブシーン生成用処理
		 * @data    2012/03/08 18:06:21
		 */
		private SubSceneBase CreateSubScene( SUB_SCENE _id )
		{
			// A cache hit returns an instance that has already run, and it goes through Init again
			// at step 1.
			if( dicSubCache_.ContainsKey( _id ) == true ) { return( dicSubCache_[_id] ); }

			SubSceneBase retObj = CreateSubScene_( _id );
			
			// isUseCache is read right after construction, so only sub-scenes that set it in their
			// constructor are cached.
			if( retObj.isUseCache == true )
			{
				dicSubCache_[_id] = retObj;
			}
			
			return( retObj );
		}
		/// <summary>
		/// Each ID maps to a new instance; NULL and unlisted IDs give null.
		/// </summary>
		private SubSceneBase CreateSubScene_( SUB_SCENE _id )
        {
            // カードエディットのサブシーン
            switch( _id )
            {
				case SUB_SCENE.TOP:						  		return new CardEditSubScene_Top();						// トップ（カードエディット）

				// デッキの進行サブシーン
				case SUB_SCENE.DECK_SELECT_DECK:				return new CardEditSubScene_Deck_SelectDeck();				// デッキ選択
				case SUB_SCENE.DECK_SELECT_CARD:				return new CardEditSubScene_Deck_SelectCard();				// カード選択
				// レベルアップサブシーン
				case SUB_SCENE.LEVELUP_SELECT_CARD:				return new CardEditSubScene_LevelUp_SelectCard();			// カード選択
				case SUB_SCENE.LEVELUP_CONFIRM_CARD:			return new CardEditSubScene_LevelUp_ConfirmCard();			// 確認画面
				case SUB_SCENE.LEVELUP_RESULT:					return new CardEditSubScene_LevelUp_Result();				// リザルト
				// 図鑑サブシーン
				case SUB_SCENE.ALBUM_SELECT_CARD:				return new CardEditSubScene_Album_SelectCard();				
				// 売却サブシーン
				case SUB_SCENE.SELL_SELECT_CARD:				return new CardEditSubScene_Sell_SelectCard();				// カード選択
				
				case SUB_SCENE.NULL:
				default:										return null;
            }
        }
    }
}
