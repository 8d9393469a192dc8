/*
 * Builds and animates a vertically scrolled quest map in which each area fills one page of height
 * UIBgMap.MAP_HEIGHT, and each stage inside it is decorated with an icon, element badge, number
 * window, friend marker and state tweens. Create leads to OnFriendGet, which calls SetupAnim, Init
 * and UICreate. On first entry it also calls FocusPlayingStage and requests helpers, and the Open
 * tween follows. Update then advances a small step machine (0, 10, 11) that spawns and moves the
 * player's marker, keeps the stage layer in step with the map scroll, and slides the next and
 * previous buttons in and out. Those buttons call ScrollToNext or ScrollToPrev, which build the
 * neighbouring area and auto-scroll to it. ScrollEndNext and ScrollEndPrev then sleep the old area
 * and keep Work.quest.selectedAreaID in line with the page shown. saveNowAreaID marks the case
 * where the saved area is one ahead of the page on screen.
 */
#region

using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

#endregion

// 機能    :クエストエリアを選択するUI
// 責務    :エリアを表示する
// 上位層  :受け取った引数、状態をもとに関数を実行する(UI->UISelectMap)
// 下位層  :表示UIへの処理を行う(UISelectMap->UI)
// その他  :シーケンスへの指定は無し

#region UISelectMap

namespace Sollanex
{
    /// <summary>
    /// A quest screen driven through the UIQuest_Base overrides Create, Close, Destroy and Update;
    /// all per-area scene lookups live in uiRoot and all instantiated prefabs come from prefabBox.
    /// </summary>
    public class UISelectMap : UIQuest_Base
	{
		#region FIELD

		// GameObjectName
        private const string LOCATOR_CIRCLE     = "L_PH_quest_stage_circle";
        /// <summary>
        /// Child names searched for under each stage's locator by SetupPHDictionary; LOCATOR_PLAYER
        /// is instead searched for under the instantiated icon in CreateIcon.
        /// </summary>
        private const string LOCATOR_NUM        = "L_PH_quest_stage_num";
        /// <summary>
        /// Holds the stage icon prefab that CreateIcon instantiates.
        /// </summary>
        private const string LOCATOR_ICON       = "L_PH_quest_stage_icon";
        /// <summary>
        /// Found inside the icon prefab, not the stage locator; the transform found here becomes
        /// stagePlayerLocator for friend markers and the player marker path.
        /// </summary>
        private const string LOCATOR_PLAYER     = "L_PH_quest_stage_player";
        /// <summary>
        /// Parent for the reward and element badges added by CreateElementIcon.
        /// </summary>
        private const string LOCATOR_ELEMENT    = "L_PH_quest_stage_element";
        /// <summary>
        /// Child of the number window prefab; the coin prefab chosen by clear bonus count is added
        /// under it.
        /// </summary>
        private const string LOCATOR_COIN       = "L_PH_icon_coin_0";
        /// <summary>
        /// Joined with "/collider" to reach the tappable collider inside each stage icon prefab.
        /// </summary>
        private const string STAGE_ICON_ROOT    = "img";

        // PrefabName
        private const string OBJECT_LINE        = "PH_quest_line";
        /// <summary>
        /// Despite the name, the label found by this name receives the stage number text in
        /// CreateStageNum.
        /// </summary>
        private const string OBJECT_COIN_LABEL  = "label_stage_num";

        // 画面フォーカスフラグ
		private bool isFocused;

        // スクロールボタンアニメフレーム
        private float nextT = 1.0f;
        /// <summary>
        /// Slide progress of the two scroll buttons, kept between 0 and 1 by MoveScrollBtn; each
        /// frame adds or removes 0.05, so going fully in or out takes 20 frames, and 1 means the
        /// button rests at local y 0.
        /// </summary>
        private float prevT = 1.0f;

        // 進む戻るアニメフラグ
        private bool isNext;
        /// <summary>
        /// Stays false until the Open tween finishes; LerpIcon pins the player marker at its start
        /// point and does not count its wait time until this is true.
        /// </summary>
        private bool movePlayerIcon;

		// セーブIDの格納
		private AreaID.ID saveNowAreaID;

		/// <summary>
		/// Step machine for the player marker: SetupAnim resets it to 0, SetupUserDataInStage moves
		/// 0 to 10, AnimUpdate runs step 10 once and parks at 11.
		/// </summary>
		private SolviVik.Step step = new SolviVik.Step( 0 );

		// コールバック格納
		private static EventDelegate.Callback playTweenScrollNextEndCallback;
		private static EventDelegate.Callback playTweenScrollPrevEndCallback;

        // 描画済みのユーザー情報
        private class UserDataInStage
        {
            /// <summary>
            /// Number of markers to show on the stage: the friend count, plus one when it is the
            /// player's stage in the selected area; 1 picks the single prefab, anything else the
            /// sum prefab.
            /// </summary>
            public int count;
            /// <summary>
            /// Leader card of the first friend's deck on the stage; null means no friend marker is
            /// drawn.
            /// </summary>
            public CardWork icon;
            public bool isMain;

            /// <summary>
            /// Empty entry used by Init to pre-fill every stage so later indexing by stage ID finds
            /// a key.
            /// </summary>
            public UserDataInStage()
            {
                count = 0;
                icon  = null;
                isMain = false;
            }

            /// <summary>
            /// Entry for a stage with friends; isMain starts false here too.
            /// </summary>
            public UserDataInStage( int _count, CardWork _icon )
            {
                count = _count;
                icon  = _icon;
                isMain = false;
            }

            /// <summary>
            /// CreatePlayerIcon skips entries where this is true, so a stage with no friend card
            /// gets no marker even if count was raised for the player.
            /// </summary>
            public bool IsNull()
            {
                return icon == null ? true : false;
            }
        };

        private List<GameObject> cloudList       = new List<GameObject>();
        private List<EventDelegate> onScrollStart = new List<EventDelegate>();
        private List<EventDelegate> onScrollEnd   = new List<EventDelegate>();

		// ヘルパー
        private Dictionary<UIBtn, StageID.ID> btnToStageID                      = new Dictionary<UIBtn, StageID.ID>();
        private Dictionary<String, Int32> prefabNameToIdx                  = new Dictionary<String, Int32>();
        /// <summary>
        /// Rebuilt by Init for every stage ID before UICreate, so the count increment in
        /// SetupUserDataInStage and the reads in CreatePlayerIcon do not hit a missing key.
        /// </summary>
        private Dictionary<StageID.ID, UserDataInStage> userDataDic             = new Dictionary<StageID.ID, UserDataInStage>();

        #endregion FIELD

        #region PARAM

        /// <summary>
        /// Scene references set in the inspector; see the UiRoot class.
        /// </summary>
        [SerializeField]
        UiRoot uiRoot_ = new UiRoot();

        /// <summary>
        /// Prefabs set in the inspector that the Create methods instantiate.
        /// </summary>
        [SerializeField]
        PrefabBox prefabBox_ = new PrefabBox();

        #endregion PARAM

        #region PROPERTY

        public UiRoot uiRoot
        {
            get { return uiRoot_; }
        }

        public PrefabBox prefabBox
        {
            get { return prefabBox_; }
        }

        #endregion PROPERTY

		#region PUBLIC_METHOD

		/// <summary>
		/// アニメ系のセットアップ
		/// </summary>
		void SetupAnim()
		{
			// A fresh step 0 lets SetupUserDataInStage start the marker animation again for this
			// opening.
			step = new SolviVik.Step( 0 );
			// Cleared here and set again only when the player's area has just opened, so
			// ScrollUpdate and ScrollEndNext can tell the two cases apart.
			saveNowAreaID = AreaID.ID.AREA_ID_NULL;

			AreaWork aw             = null;
			AreaID.ID areaID        = AreaID.ID.AREA_ID_NULL;

            //アニメフレームに背景がおいてあるので背景を全部(エリア非選択も)消しておく
            uiRoot.uIBgMap.Init();
            // The background map is re-enabled after Init; the just-opened-area path below turns
            // it off again until the unlock animation ends.
            uiRoot.uIBgMap.SetActive( true );

            // Only the first entry sets up the back button and picks the player's area; once
            // FocusPlayingStage has run, the area the user last scrolled to is reused.
            if ( isFocused == false )
			{
                // 戻るボタンのセットアップ
                UIBtn uiBtn = NGUITools.AddMissingComponent<UIBtn>( uiRoot.btnObject );
                // The button is enabled before its label and handler are set, so it is live as
                // soon as the screen is.
                uiBtn.isEnableBtn = true; 

                uiBtn.SetLabel( uiRoot.btnLabel );
                uiBtn.SetText( QuestSequence.MSG_BACK );

                // Tapping back returns to the previous quest sequence.
                EventDelegate.Remove( uiBtn.onClick, delegate(  ) 
		        { 
			        QuestSequence.PrevSequence( ); 
		        } );

                EventDelegate.Add( uiBtn.onClick, delegate(  ) 
		        { 
			        QuestSequence.PrevSequence( ); 
		        } );

                // The player's current area becomes the selected area before the OPEN_NOW check,
                // so selectedAreaID keeps the player's area even when the page shown is the one
                // before it.
                aw              = Work.quest.GetAreaWorkInPlayer( );
                areaID          = aw.areaID;
                Work.quest.selectedAreaID = areaID;

                // An area in OPEN_NOW has just been unlocked; the map is frozen and input is
                // blocked while the unlock animation runs, and the screen starts on the previous
                // area.
                if ( aw.areaState == AreaWork.STATE.OPEN_NOW )
                {
                    uiRoot.uIBgMap.SetActive( false );
                    
                    //入力を切る動画再生中とかに戻るボタンが反応しないように。
                    QuestSequence.eventInvalidPanel.EventBlock( UIDepth.PANEL.UI + 1, 0.0f, 0f, 0 );

                    // Enum arithmetic: if the player's area is the third, the page shown is the
                    // second; saveNowAreaID remembers that the shown page lags selectedAreaID by
                    // one.
                    areaID = areaID - 1;
                    saveNowAreaID = areaID;
                }
			}
			else
			{
                // Returning to a focused screen keeps whatever area the user had scrolled to.
                areaID  = Work.quest.selectedAreaID;
                aw = Work.quest.selectedArea;
            }

            // The page index used here is the displayed area, which can be one before
            // selectedAreaID.
            int idx = GetUiAreaIdx( areaID );
            // Both animation roots start at local x 1000 before the screen is opened.
            uiRoot.uiLocator.FindChild( "title/anim_root" ).SetLocalPositionX( 1000f );
            uiRoot.areaRoot[idx].areaObject.transform.FindChild( "anim_root" ).SetLocalPositionX( 1000f );
            // Only the chosen area's object is activated here; neighbours are activated on demand
            // by the scroll methods.
            uiRoot.areaRoot[idx].areaObject.SetActive( true );
        }

		/// <summary>
		/// 作成時
		/// </summary>
		public override void Create()
		{
            // After the first focus, friend data is already loaded, so the screen is built at
            // once; otherwise the friend list is refreshed first and OnFriendGet runs as its
            // callback.
            if (isFocused == true)
            {
                OnFriendGet();
            }
            else
            {
                Work.friendList.FriendUpdate(new EventDelegate.Callback(OnFriendGet));
            }
        }

		/// <summary>
		/// Builds the screen once friend data is available: SetupAnim picks the area, Init resets
		/// per-stage data and scroll handlers, and UICreate builds the selected area.
		/// </summary>
		public void OnFriendGet()
        {
            // Forced on so clipping stays active during the open; the Open tween's finish callback
            // turns it back off.
            uiRoot.autoClipping.isForceActive = true;

			SetupAnim( );

            uiRoot.Active();

            // Adds the tween component that Open and Destroy later fetch with GetComponent, so
            // this call must happen before either of them.
            UIPlayTweenPj uiPlayTween = NGUITools.AddMissingComponent<UIPlayTweenPj>(gameObject);

            // Init must come before UICreate because SetupUserDataInStage and CreatePlayerIcon
            // index userDataDic by stage ID.
            Init();
            // Builds selectedAreaID, which on the just-opened path is the player's new area;
            // FocusPlayingStage then builds the area before it as well.
            UICreate( Work.quest.selectedAreaID );

            

            // On first entry, the map is scrolled to the player's stage and the helper list is
            // requested; Open then waits for the helper response.
            if ( isFocused == false )
            {
                FocusPlayingStage();
                // OnGuestGet receives the result and schedules Open.
                SolviVik.NetworkManager.Request_HelperList(new SolviVik.NetworkManager.RequestCallback(OnGuestGet));
            }
            else
            {
                //一呼吸おいてから
                StartCoroutine( QuestSequence.WaitForFrame( 4, new EventDelegate.Callback( Open ) ) );
            }
        }

        /// <summary>
        /// Handles the helper list response; Open is scheduled even when the request failed, so the
        /// screen still appears.
        /// </summary>
        private void OnGuestGet(SolviVik.BaseReceiver _receiver)
        {
            //HelpeList取得
            SolviVik.ReceivedHelperListData receivedData = (SolviVik.ReceivedHelperListData)SolviVik.ReceivedDataManager.Convert(_receiver);
            // True when the request failed; in that case guestList and questHelperList are left as
            // they were.
            bool condition               = receivedData.IsReceiveFailed();

            if ( condition == false )
            {
                Work.quest.guestList = receivedData.guestList;

                MakeHelperList();
            }

            // Set whether or not the helper request succeeded.
            SceneManager.nowScene.isAutoLoadingDestoryUI = true;

            //一呼吸おいてから
            StartCoroutine( QuestSequence.WaitForFrame( 4, new EventDelegate.Callback( Open ) ) );
        }
  
        /// <summary>
        /// ログインが新しい順にソート
        /// </summary>
        /// <param name="_a">従者</param>
        /// <param name="_b">従者</param>
        /// <returns>ソート結果</returns>
        protected int SortByLoginTime( FriendWork _a, FriendWork _b )
        {
            // Descending by lastLoginTime, so the newest login comes first.
            return _b.lastLoginTime.CompareTo( _a.lastLoginTime ); 
        }

        /// <summary>
        /// ヘルパー用表を作成
        /// </summary>
        private void MakeHelperList()
        {
            // Rebuilt from scratch on each successful response, friends first and then guests.
            Work.quest.questHelperList = new List<FriendWork>();

            //友人を作る
            //友達リスト内登場ユーザIDを検索
            List<FriendWork> fw_list = Work.friendList.GetActiveFriends();
            // Friends are sorted newest login first before being copied.
            fw_list.Sort( new Comparison<FriendWork>( SortByLoginTime ) );

            foreach ( FriendWork fw in fw_list ) 
            {
                Work.quest.questHelperList.Add( fw );
            }
            // Guests are appended only until the list holds 12; the check follows the Add, so with
            // 10 friends two guests are added, and with 12 or more friends exactly one guest is
            // still added (12 friends end at 13).
            foreach ( FriendWork fw in Work.quest.guestList ) 
            {
                Work.quest.questHelperList.Add( fw );

                if ( Work.quest.questHelperList.Count >= 12 ) break;
            }
        }

		/// <summary>
		/// オープン時
		/// </summary>
		void Open()
		{
			//全てタップを通す
            UIPlayTweenPj uiPlayTween = gameObject.GetComponent<UIPlayTweenPj>( );
            
			// The one-shot finish handler releases the player marker in LerpIcon and ends forced
			// clipping once the opening tween completes.
			EventDelegate.Add(uiPlayTween.onFinished, new EventDelegate.Callback( ( ) => 
					{ 
                        movePlayerIcon = true;
                        uiRoot.autoClipping.isForceActive = false;
                    } 
				), true );

            // Plays the opening tween on the component added in OnFriendGet.
            uiPlayTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_B1, 0 );
		}


		/// <summary>
		/// 閉じる時
		/// </summary>
		/// <param name="_callback">完了時にコールされるコールバック</param>
		public override void Close( EventDelegate.Callback _callback )
		{
            // AddMissingComponent keeps Close working even if OnFriendGet never added the tween
            // component.
            UIPlayTweenPj uiPlayTween = NGUITools.AddMissingComponent<UIPlayTweenPj>( gameObject );

			//全てタップを通さない
			EventDelegate.Add(uiPlayTween.onFinished, _callback, true );

            // The caller's callback runs once, when the closing tween TWEEN_B2 finishes.
            uiPlayTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_B2, 0 );
		}
		#endregion PUBLIC_METHOD

		#region PRIVATE_METHOD
        private void Init()
        {
            // Clearing and refilling gives each stage an empty entry, dropping friend data from a
            // previous opening.
            userDataDic.Clear();
            foreach (StageID.ID stageID in Work.quest.GetAllStageID() )
            {
                userDataDic.Add( stageID, new UserDataInStage() );
            }

            // Removing before adding leaves one handler per button even though Init runs on every
            // Create.
            EventDelegate.Remove( uiRoot.scrollBtn.uiNextBtn.onClick, new EventDelegate.Callback( ScrollToNext ) );
            EventDelegate.Add( uiRoot.scrollBtn.uiNextBtn.onClick, new EventDelegate.Callback( ScrollToNext ) );

            EventDelegate.Remove( uiRoot.scrollBtn.uiPrevBtn.onClick, new EventDelegate.Callback( ScrollToPrev ) );
            EventDelegate.Add( uiRoot.scrollBtn.uiPrevBtn.onClick, new EventDelegate.Callback( ScrollToPrev ) );
        }

        /// <summary>
        /// Builds one area's stage decorations the first time it is seen, then updates the title
        /// and medal labels and places the area one page below the previous one.
        /// </summary>
        public void UICreate( AreaID.ID _id )
        {
            // Zero-based page index of the area, used both for the root lookup and the vertical
            // placement.
            int uiIdx = GetUiAreaIdx( _id );

            // SetupPHDictionary returns false once the area's stage table exists, so icons,
            // circles and markers are created only once per area and later calls only refresh the
            // labels.
            if ( SetupPHDictionary( _id ) == true ) 
            {
                // Junction state is checked before the stage icons and friend markers are built
                // for this area.
                QuestJunctionManager.CheckJunction();

                // CreateIcon must run before CreatePlayerIcon because it fills stagePlayerLocator,
                // which the friend markers attach to.
                CreateCircle( _id );
                CreateIcon( _id );
                CreateElementIcon( _id );
                CreateStageNum( _id );

                // SetupUserDataInStage must run before CreatePlayerIcon, which reads userDataDic.
                // While the step is still 0 it also sets step 10, which starts the marker animation on the next Update.
                SetupUserDataInStage( _id );
                CreatePlayerIcon( _id ); 
                // Plays the clear, open and lock tweens that match each stage's current state.
                StageUnlock( _id );

                // The title and medal labels are shared by every area, so the last area passed to
                // UICreate is the one they show.
                SetAreaData( _id );
            }
            else
            {
                SetAreaData( _id );
            }

            // Page placement: the area at index 2 sits at local y of twice MAP_HEIGHT.
            uiRoot.areaRoot[uiIdx].areaLocator.SetLocalPositionY( UIBgMap.MAP_HEIGHT * uiIdx );
        }

        /// <summary>
        /// Runs each frame; only step 10 does work, spawning the player marker once and starting
        /// the coroutine that moves it.
        /// </summary>
        private void AnimUpdate()
        {
            // Skips the frame when Work.instance is null.
            if ( Work.instance == null ) return;

            // Step 0 waits for SetupUserDataInStage to move the machine on.
            if ( step.IsStep(0) == true )
            {
            }

            // Reads the selected area, the player's stage and a clone of the selected deck to
            // build the player's marker.
            if ( step.IsStep(10) == true )
            {
                AreaWork          awInPlayer = Work.quest.selectedArea;
                StageWork          swInPlayer = Work.quest.GetStageWorkInPlayer();
                DeckWork              dInPlayer = Work.bag.GetCloneDeck( Work.bag.selectDeckSet );

                GameObject pIcon = null;
                // The player marker always uses the single-marker prefab and lives under
                // pIconLocator, which LerpIcon moves.
                pIcon = NGUITools.AddChild( uiRoot.pIconLocator.gameObject, prefabBox.playerIcon.one );

                // The deck leader's card goes into the marker's L_card child.
                var pIconCard = (NGUITools.AddChild<CardSprite>(pIcon.transform.SafeFindChildren("L_card").gameObject ));
                pIconCard.CreateBundle( dInPlayer.listCard[dInPlayer.idxLeader] );
                pIconCard.SetDepth( 5 ); // stage_preを出すやつと見た目が被らないように。

                Transform from   = null;
                Transform to    = null; 

                // Stage not newly opened: the marker just sits on the player's stage, with a
                // 3-second wait in LerpIcon before it settles.
                if ( swInPlayer.stageState != StageWork.STATE.OPEN_NOW )
                {
                    from            = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID )].stageRoot[ swInPlayer.stagePrefabName ].stagePlayerLocator;
                    StartCoroutine( LerpIcon( from, from, 3f ) );
                }
                else
                {
                    // Stage newly opened inside an area that was already open: the map is frozen
                    // and the marker slides from the stage whose ID is one lower to the new stage
                    // after a 1-second wait.
                    if ( awInPlayer.areaState != AreaWork.STATE.OPEN_NOW ) // アンロックアニメ
                    {
                        uiRoot.uIBgMap.SetActive( false );
                        to              = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID )].stageRoot[ swInPlayer.stagePrefabName ].stagePlayerLocator;
                        // Uses stageID - 1 as the previous stage, so stage IDs within an area must
                        // be consecutive along the route.
                        from            = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID )].stageRoot[ Work.quest.GetStageWork( ( StageID.ID )( swInPlayer.stageID - 1 ) ).stagePrefabName ].stagePlayerLocator;
                        StartCoroutine( LerpIcon( from, to, 1f ) );
                    }
                    else // アンロックアニメ(雲)
                    {
                        // Area newly opened: ClearAnim handles the cross-area move, and the area
                        // is marked OPEN so the unlock sequence is not replayed.
                        List<StageWork> swList  = Work.quest.GetAllMainStageWork( ( AreaID.ID )( awInPlayer.areaID - 1 ) );
                        from                    = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID ) - 1].stageRoot[ swList[swList.Count - 1].stagePrefabName ].stagePlayerLocator;
                        StartCoroutine( ClearAnim() );
                        awInPlayer.areaState = AreaWork.STATE.OPEN;
                    }
                    // Marking the stage OPEN after the animation starts means the next opening
                    // takes the plain branch above.
                    swInPlayer.stageState = StageWork.STATE.OPEN;
                }

                // Step 11 is terminal; nothing runs again until SetupAnim resets the step.
                step.step                    = 11;
            }

            if ( step.IsStep(11) == true )
            {
            }
        }

        /// <summary>
        /// Keeps the stage layer aligned with the background scroll and refreshes stage tweens on
        /// the area being scrolled into.
        /// </summary>
        private void ScrollUpdate()
        {
            if ( Work.instance != null )
            {
                // Negating the scroll moves the stage layer opposite to the scroll value, matching
                // the background.
                uiRoot.stageLocator.SetLocalPositionY(-uiRoot.uIBgMap.scroll );

                //セーブデータ的には進んじゃってるけど、見た目上はアニメフレームを見せているから
                //auto~は逆方向に呼んでる

                if ( uiRoot.uIBgMap.isAutoScroll == true )
                {
                    // Forward: if saveNowAreaID is set, selectedAreaID is already the area being
                    // entered, so no +1 is applied; backward always targets selectedAreaID - 1.
                    // This runs every frame while auto-scrolling.
                    if ( isNext == true )
                    {
                        if ( saveNowAreaID == AreaID.ID.AREA_ID_NULL )   StageUnlock( Work.quest.selectedAreaID + 1 );
                        else                        StageUnlock( Work.quest.selectedAreaID );
                    }
                    else
                    {
                        StageUnlock( Work.quest.selectedAreaID - 1 );
                    }
                }
            }
        }

        /// <summary>
        /// Area unlock sequence: pins the marker on the last main stage of the previous area for 3
        /// seconds, then auto-scrolls forward and slides the marker to the player's stage.
        /// </summary>
        private IEnumerator ClearAnim()
        {
            AreaWork          awInPlayer = Work.quest.selectedArea;
            StageWork          swInPlayer = Work.quest.GetStageWorkInPlayer();
            List<StageWork>    swList     = Work.quest.GetAllMainStageWork( ( AreaID.ID )( awInPlayer.areaID - 1 ) );

            Transform to         = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID )].stageRoot[ swInPlayer.stagePrefabName ].stagePlayerLocator;
            // The start point is the last entry of the previous area's main stage list, so that
            // list must not be empty.
            Transform from       = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID ) - 1].stageRoot[ swList[swList.Count - 1].stagePrefabName ].stagePlayerLocator;

            // Wait before scrolling; unlike LerpIcon, this timer runs whether or not the Open
            // tween has finished.
            float time          = 3f;
            float timeNow       = 0;

            while ( true )
            {
                timeNow += Time.deltaTime;

                //pIconを自身まで空気を読まずにいどう
                uiRoot.pIconLocator.position = from.position;

                if ( timeNow >= time ) break;

                // Yields one frame per loop.
                yield return 0;
            }

            // ScrollToNext is where the map reaches the new area; because saveNowAreaID is set,
            // ScrollEndNext will not increment selectedAreaID again.
            ScrollToNext();
            // LerpIcon waits a further second after movePlayerIcon is true, then slides the marker
            // over one second.
            StartCoroutine( LerpIcon( from, to, 1f ) );
        }

        /// <summary>
        /// Collects, for each main stage of the area, how many friends are on it and whose card to
        /// show, and starts the marker step machine.
        /// </summary>
        private void SetupUserDataInStage( AreaID.ID _id )
        {
            // Only main stages are scanned, so sub stages get no friend data here.
            List<StageWork> swList    = Work.quest.GetAllMainStageWork( _id );
            foreach ( StageWork sw in swList )
            {
                StageParamData spd              = StageDataManager.GetStageParam( sw.stageID );
                JunctionParamData jpd           = AreaDataManager.GetJunctionParam( spd.junctionID );
                // Friend data is keyed by the junction parent when one exists, so stages on a
                // junction share one entry; otherwise the junction child ID is used.
                StageID.ID workID;
                
                //分岐がない場合は自分を代入する
                if ( jpd.parentID == StageID.ID.STAGE_ID_NULL )  workID = jpd.childID;
                else workID = jpd.parentID;

                // Stages with no friends keep the empty entry from Init.
                List<FriendWork> fwList       = Work.friendList.GetFriends( workID );
                if ( fwList.Count == 0 ) continue;

                // Only the first friend's leader card is shown, even when several friends are on
                // the stage.
                DeckWork dInFriend          = fwList[0].deck;

                // Replaces the entry, so if two stages map to the same ID, the last one scanned
                // wins.
                userDataDic[workID] = new UserDataInStage( fwList.Count, dInFriend.listCard[dInFriend.idxLeader] );
            }

            AreaWork          awInPlayer = Work.quest.selectedArea;
            StageWork          swInPlayer = Work.quest.GetStageWorkInPlayer();
            // The player counts toward the marker only when the selected area is the player's own;
            // with one friend there the count becomes 2 and the sum prefab is used.
            if ( awInPlayer.areaID == Work.quest.selectedAreaID )
            {
                // This indexing needs the entry pre-filled by Init.
                userDataDic[swInPlayer.stageID].count += 1;
            }

            if ( step.IsStep(0) == true ) step.step = 10;
        }

        /// <summary>
        /// Moves pIconLocator from _from to _to: it holds at _from until _waitSecond has passed
        /// after the Open tween, then either lerps over one second or, when the two are the same,
        /// settles in place.
        /// </summary>
        private IEnumerator LerpIcon( Transform _from, Transform _to, float _waitSecond )
        {

            // Length of the slide in seconds; t below is nowTime divided by this.
            float time   = 1.0f;
            float nowTime = 0;

            Transform target                = uiRoot.pIconLocator;
            // Depth 50 keeps the player's card above friend cards, which use depth 5.
            target.SafeGetComponentInChildren<CardSprite>().SetDepth( 50 );

            nowTime = 0;
            while ( true )
            {
                target.position = _from.position;
                // Time counts only after movePlayerIcon is set, so with a 3-second wait the marker
                // holds for 3 seconds after the opening tween ends, however long that tween takes.
                if ( movePlayerIcon == true ) 
                {
                    nowTime += Time.deltaTime;
                    if (nowTime >= _waitSecond) break;
                }
                yield return 0;
            }

            // Different endpoints: linear slide, then the marker snaps to _to and is re-parented
            // under its parent so it follows that area from then on.
            if ( _from != _to )
            {
                nowTime = 0;
                while ( true )
                {
                    float t         = nowTime / time;

                    if ( t >= 1.0f )
                    {
                        // Map dragging is restored only if the quest select sequence is still
                        // current when the slide ends.
                        if ( QuestSequence.nowSub == QuestSequence.SEQUENCE.QUEST_SELECT )
                        {
                            uiRoot.uIBgMap.SetActive( true );
                        }

                        target.position = _to.position;
                        target.transform.parent = _to.parent;
                        break;
                    }
                    target.position = Vector3.Lerp( _from.position, _to.position, t ); 
                    yield return 0;
                    // Time is added after the yield, so the first frame draws t = 0 and the last
                    // frame snaps exactly to _to.
                    nowTime += Time.deltaTime;
                }
            }
            else
            {
                // Same endpoints: when the marker's parent is named L_PH_quest_stage it moves
                // under _from's parent; otherwise only the local position is copied from _to.
                if ( target.transform.parent.name == "L_PH_quest_stage" )
                {
                    target.position = _from.position;
                    target.transform.parent = _from.parent;
                }
                else
                {
                    target.localPosition = _to.localPosition;
                }

            }
        }

        /// <summary>
        /// Per-frame order: base update, marker step machine, stage layer scroll sync, then scroll
        /// button slide.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            AnimUpdate();

			ScrollUpdate();

            MoveScrollBtn();
        }

        /// <summary>
        /// Scrolls the map so the player's stage, or on a just-opened area the last main stage of
        /// the previous area, is on screen, and marks the screen as focused.
        /// </summary>
        private void FocusPlayingStage()
        {
            AreaWork          awInPlayer = Work.quest.selectedArea;
            StageWork          swInPlayer;

            // The drag state is saved and restored around the forced scroll.
            bool isFlick                    = uiRoot.uIBgMap.flickActive;
            uiRoot.uIBgMap.SetActive( true );
            float scrollNum = 0;

            // Just-opened area: the previous area is built and targeted, matching the page
            // SetupAnim chose.
            if ( awInPlayer.areaState == AreaWork.STATE.OPEN_NOW )
            {
                UICreate( awInPlayer.areaID - 1 );

                List<StageWork> swList    = Work.quest.GetAllMainStageWork( ( AreaID.ID )( awInPlayer.areaID - 1 ) );
                // The last main stage of the previous area is where ClearAnim later starts the
                // marker.
                swInPlayer                = swList[swList.Count - 1];

                // Page offset plus the stage's own height: for index 1 and a stage at local y 300,
                // the scroll is MAP_HEIGHT + 300; a negative stage y adds nothing.
                scrollNum = UIBgMap.MAP_HEIGHT * GetUiAreaIdx( awInPlayer.areaID - 1 );
                float tmpNum    = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID ) - 1].stageRoot[swInPlayer.stagePrefabName].stageLocator.localPosition.y;

                if ( tmpNum >= 0 ) scrollNum += tmpNum;

                uiRoot.uIBgMap.ForceSetScroll( scrollNum, true );
            }
            else
            {
                // Normal case: target the player's current stage in its own area.
                swInPlayer = Work.quest.GetStageWorkInPlayer();

                scrollNum = UIBgMap.MAP_HEIGHT * GetUiAreaIdx( awInPlayer.areaID );
                float tmpNum = uiRoot.areaRoot[GetUiAreaIdx( awInPlayer.areaID )].stageRoot[swInPlayer.stagePrefabName].stageLocator.localPosition.y;

                if ( tmpNum >= 0 ) scrollNum += tmpNum;

                uiRoot.uIBgMap.ForceSetScroll( scrollNum, true );
            }

            uiRoot.uIBgMap.SetActive( isFlick );
            // From now on, Create skips the friend refresh and SetupAnim skips the back button and
            // keeps the user's area.
            isFocused                       = true;
        }

        /// <summary>
        /// Adds one circle prefab under each stage's circle locator; every stage in the list must
        /// have an entry in the area's stage table, or the lookup throws.
        /// </summary>
        private void CreateCircle( AreaID.ID _id )
        {
            int uiIdx                       = GetUiAreaIdx( _id );

            AreaWork aw                     = Work.quest.GetAreaWork( _id );
            foreach ( StageID.ID swID in aw.stageIDList )
            {
                StageWork sw                = Work.quest.GetStageWork( swID );
                Transform locator           = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageCircleLocator;

                NGUITools.AddChild( locator.gameObject, prefabBox.stageData.stageCircle );
            }
        }

        /// <summary>
        /// Boss and mid-boss icons are shown even on stages that are still locked.
        /// </summary>
        private bool isForceDrawIcon( StageIconType.ID _iconID )
        {
            return _iconID == StageIconType.ID.TYPE_BOSS || _iconID == StageIconType.ID.TYPE_MID_BOSS;
        }

        /// <summary>
        /// Returns the stage's own IsUnlock result.
        /// </summary>
        private bool isStageUnlock( StageWork _sw )
        {
            return ( _sw.IsUnlock() );
        }

        /// <summary>
        /// Instantiates each stage's icon prefab, wires its collider to open the stage, forwards
        /// drags to the map, and records the collider and player locator for later use.
        /// </summary>
        private void CreateIcon( AreaID.ID _id )
        {
            int uiIdx                       = GetUiAreaIdx( _id );

            AreaWork aw                     = Work.quest.GetAreaWork( _id );
              
            foreach (StageID.ID swID in aw.stageIDList)
            {
                // Each stage is wrapped separately, so a missing key or out-of-range index skips
                // only that stage.
                try
                {
                    StageWork sw            = Work.quest.GetStageWork( swID );
                    GameObject icon         = null;
                    Transform locator       = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageIconLocator;
                    // Registers the stage's locator with auto clipping.
                    uiRoot.autoClipping.AddList (uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageLocator.gameObject);

                    // Once the stage is cleared and has an after-clear icon, that icon replaces
                    // the normal one.
                    StageIconType.ID stageIcon  = sw.stageIcon;

                    //"PH_quest_stage_023"が特殊対応になる
                    if ( ( sw.afterStageIcon != StageIconType.ID.TYPE_NULL ) && ( sw.IsClear() == true ) ) stageIcon = sw.afterStageIcon;
                    
                    //ボス系は強制的に表示する
                    //クリアしてないと表示に更新が入らないので、特殊対応行きです。
                    if ( ( isForceDrawIcon( stageIcon ) == false ) && ( isStageUnlock( sw ) == false ) ) stageIcon = StageIconType.ID.TYPE_NULL;

                    // Locked stages that are not bosses arrive here as TYPE_NULL and get the non
                    // prefab.
                    switch ( stageIcon )
                    {
                        case StageIconType.ID.TYPE_NULL   : // NON
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.non );

                            break;

                        case StageIconType.ID.TYPE_VILLAGE: // VILLAGE
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.village );
                            
                            break;

                        case StageIconType.ID.TYPE_TOWN   : // TOWN
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.town );

                            break;

                        case StageIconType.ID.TYPE_LABO   : // LABO
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.labo );

                            break;

                        case StageIconType.ID.TYPE_CAVE   : // CAVE
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.cave );

                            break;

                        case StageIconType.ID.TYPE_MID_BOSS: // MID_BOSS
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.midBoss );

                            break;

                        case StageIconType.ID.TYPE_BOSS   : // BOSS
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageIcon.boss );

                            break;

                        default:
                            // An icon type with no case skips the collider, button and locator
                            // setup, so that stage has no stagePlayerLocator.
                            continue;
                    }

                    // The icon prefab must contain img/collider, which also carries a UIBtn and a
                    // BoxCollider.
                    GameObject collider         = icon.transform.SafeFindChildren( STAGE_ICON_ROOT + "/collider" ).gameObject;
                    QuestBtn questBtn           = collider.SafeAddComponent<QuestBtn>();
                    questBtn.stageID            = sw.stageID;

                    UIBtn uiColBtn              = collider.GetComponent<UIBtn>();
                    // Tapping the collider calls the QuestBtn's Next for this stage ID.
                    EventDelegate.Add(uiColBtn.onClick, questBtn.Next );
                    // Drag, press and scroll are forwarded to the parent of uiLocator, so a drag
                    // that starts on an icon still scrolls the map.
                    UIForwardEvents forwardEvents = NGUITools.AddMissingComponent<UIForwardEvents>( collider );
                    forwardEvents.target      = uiRoot.uiLocator.parent.gameObject;
                    forwardEvents.onDrag      = true;
                    forwardEvents.onPress     = true;
                    forwardEvents.onScroll    = true;


                    // StageUnlock later enables or disables this collider on locked stages.
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageCollider = collider.GetComponent<BoxCollider>();
                    // CreatePlayerIcon and AnimUpdate place markers under this transform.
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stagePlayerLocator = icon.transform.SafeFindChildren( LOCATOR_PLAYER );
                }
                catch ( ArgumentOutOfRangeException _ex ) 
                {
                    PjValue.NullCheck( _ex );
                    continue;
                }
                catch ( KeyNotFoundException _ex ) 
                {
                    PjValue.NullCheck( _ex );
                    continue;
                }
            }
        }

        /// <summary>
        /// Adds a reward badge and an element badge under each stage's element locator; the two are
        /// chosen independently, so a stage can carry both.
        /// </summary>
        private void CreateElementIcon( AreaID.ID _id )
        {
            int uiIdx                       = GetUiAreaIdx( _id );

            AreaWork aw                     = Work.quest.GetAreaWork( _id );

            foreach ( StageID.ID swID in aw.stageIDList )
            {
                StageWork sw                = Work.quest.GetStageWork( swID );

                GameObject icon             = null;
                Transform locator           = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageElementLocator;

                // The E-crystal reward badge is the only reward icon handled; other reward types
                // add nothing.
                if ( sw.IsRewardPopup() == true )
                {
                    switch ( sw.rewardIcon )
                    {
                        case StageRewardIconType.ID.TYPE_E_CRYSTAL : // E_CRYSTAL
                            icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageElement.eCrystal );

                            break;
                    }
                }

                // The element comes from the stage's qualified quest work; an unknown element adds
                // no badge.
                switch ( Work.quest.GetQualifiedQuestWork( swID ).iconID )
                {
                    case QuestIconID.ID.TYPE_FIRE : // FIRE
                        icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageElement.fire );

                        break;

                    case QuestIconID.ID.TYPE_WATER: // WATER
                        icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageElement.water );

                        break;

                    case QuestIconID.ID.TYPE_WOOD : // WOOD
                        icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageElement.wood );

                        break;

                    case QuestIconID.ID.TYPE_LIGHT: // LIGHT
                        icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageElement.light );

                        break;

                    case QuestIconID.ID.TYPE_DARK : // DARK
                        icon = NGUITools.AddChild( locator.gameObject, prefabBox.stageElement.dark );

                        break;
                    default :
                        break;

                }
            }
        }

        /// <summary>
        /// Places a friend marker on each stage with a friend card, choosing the single or sum
        /// prefab by count, and makes the card open the friend views.
        /// </summary>
        private void CreatePlayerIcon( AreaID.ID _id )
        {
            int uiIdx                       = GetUiAreaIdx( _id );

            AreaWork aw                     = Work.quest.GetAreaWork( _id );
            foreach ( StageID.ID swID in aw.stageIDList )
            {
                StageWork sw                = Work.quest.GetStageWork( swID );
                // Stages whose entry has no card are skipped whatever their count.
                if ( userDataDic[swID].IsNull() == true ) continue;

                UserDataInStage data        = userDataDic[swID];

                Transform locator           = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stagePlayerLocator;

                // Count 1 picks the single prefab, and any other count, such as 3 friends, picks
                // the sum prefab.
                if ( data.count == 1 )
                {
                    NGUITools.AddChild( locator.gameObject, prefabBox.playerIcon.one );
                  
                }
                else
                {
                    NGUITools.AddChild( locator.gameObject, prefabBox.playerIcon.sum );
                                       
                }

                // Finds the L_card slot inside the prefab just added under the player locator.
                locator = locator.SafeFindChildren( "L_card" );
                    
                var icon                = NGUITools.AddChild<CardSprite>( locator.gameObject);
                icon.CreateBundle( data.icon );
                // Depth 5 sits below the player's own marker card at depth 50.
                icon.SetDepth( 5 ); // stage_preを出すやつと見た目が被らないように。
                    
                UIBtn uiBtn                       = NGUITools.AddMissingComponent<UIBtn>(icon.gameObject);

                // Records which stage each marker button belongs to, so GoFriendView can look it
                // up from UIBtn.current.
                if ( btnToStageID.ContainsKey(uiBtn) == true ) 
                {
                    btnToStageID[uiBtn]           = swID;
                } 
                else 
                {
                    btnToStageID.Add( uiBtn, swID);
                }
                uiBtn.isEnableBtn                 = true;

                EventDelegate.Remove( uiBtn.onClick, GoFriendView );
                // Set replaces the whole onClick list, so GoFriendView is its only handler.
                EventDelegate.Set( uiBtn.onClick, GoFriendView );

                BoxCollider bco                 = NGUITools.AddMissingComponent<BoxCollider>(icon.gameObject);

                Transform card  = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stagePlayerLocator.SafeFindChildren( "L_card" );
                UIWidget widget = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stagePlayerLocator.SafeGetComponentInChildren<UIWidget>();
                if ( ( widget != null ) && ( card != null ) )
                {
                    // The collider is sized to the widget divided by the card scale: a 100 by 120
                    // widget with a card scale of 0.5 gives a 200 by 240 collider.
                    bco.size                        = new Vector2(widget.localSize.x / card.localScale.x, widget.localSize.y / card.localScale.y);
                }
            }
        }


        /// <summary>
        /// Opens the friend view for the tapped marker's stage.
        /// </summary>
        private void GoFriendView()
        {
            // UIBtn.current is the button that raised the click; it must be one registered in
            // CreatePlayerIcon.
            StageID.ID stageID      = btnToStageID[UIBtn.current];
            QuestSequence.checkStageID  = stageID;

            // On the player's own stage, even a single friend opens the list view rather than the
            // detail view.
            bool isMyStageID        = ( stageID == Work.quest.GetStageWorkInPlayer().stageID );

            List<FriendWork> list   = Work.friendList.GetFriends( stageID );
            // Exactly one friend on someone else's stage goes straight to that friend's detail;
            // one or more otherwise opens the list; zero does nothing.
            if ( ( list.Count == 1 ) && ( isMyStageID == false ) )
            {
                Work.quest.execData.friend  = list[0]; 
                QuestSequence.SetSequence( QuestSequence.SEQUENCE.FRIEND_DETAIL );
            }
            else if ( list.Count >= 1 )
            {
                QuestSequence.SetSequence( QuestSequence.SEQUENCE.FRIEND_VIEW );
            }
            else
            {
                // 0名の場合は大丈夫なのでな
            }
        }

        /// <summary>
        /// Adds a number window showing the stage number to each unlocked stage, with a coin prefab
        /// when the stage has a clear bonus.
        /// </summary>
        private void CreateStageNum( AreaID.ID _id )
        {
            int uiIdx                       = GetUiAreaIdx( _id );
            AreaWork aw                     = Work.quest.GetAreaWork( _id );
            foreach ( StageID.ID swID in aw.stageIDList )
            {
                StageWork sw                = Work.quest.GetStageWork( swID );
                // Locked stages get no number window.
                if ( sw.IsUnlock() == false ) continue;

                Transform locator           = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageNumLocator;
                GameObject icon             = NGUITools.AddChild( locator.gameObject, prefabBox.stageData.numWindow );
                // The label is filled from StageID.ID_TO_NUMBER for this stage.
                icon.transform.SafeFindChildren( OBJECT_COIN_LABEL  ).GetComponent<UILabel>().text = StageID.ID_TO_NUMBER( swID );

                Transform coin              = icon.transform.SafeFindChildren( LOCATOR_COIN );
                if (( coin != null ) && ( sw.clearBonusCount > 0 ) )
                {
                    // The coin prefab is picked by clearBonusCount - 1: a count of 1 uses coin[0]
                    // and a count of 3 uses coin[2], so the count must not exceed the list length.
                    NGUITools.AddChild( coin.gameObject, prefabBox.stageData.coin[sw.clearBonusCount - 1] );
                }
            }
        }

		/// <summary>
		/// Plays tweens matching each stage's state: clear, unlocked, or locked; also hides sub
		/// stages and plays the area's outgoing line when the area is cleared.
		/// </summary>
		public void StageUnlock( AreaID.ID _id )
		{
            int uiIdx                       = GetUiAreaIdx( _id );
            List<StageWork> swList          = Work.quest.GetAllStageWork( _id );
            StageWork swInPlayer            = Work.quest.GetStageWorkInPlayer();
            AreaWork aw                     = Work.quest.GetAreaWork( _id );

            // A cleared area plays its outgoing route line, taken from SetupPHDictionary, if one
            // was found.
            bool isAreaClear                = Work.quest.GetAreaWork( _id ).IsClear();
            if ( isAreaClear == true ) 
            {
                if( ( uiRoot.areaRoot[uiIdx].lineTween ) != null )
                {
                    uiRoot.areaRoot[uiIdx].lineTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CLEAR, 0 );
                }
            }
            Transform lineLocator           = uiRoot.areaRoot[uiIdx].areaObject.transform.SafeFindChildren( "L_PH_quest_line_020" );
            // The loop body deactivates the L_PH_quest_line_020 object itself, so the object is
            // hidden when it has at least one child and left alone when it has none.
            foreach ( Transform t  in lineLocator )
            {
                lineLocator.gameObject.SetActive( false );
            }

            foreach ( StageWork sw in swList )
            {
                // Cleared stages play the clear tween on icon, circle, element badge and incoming
                // line.
                if (    sw.IsClear() == true )
                {
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].iconTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CLEAR, 0 );
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].circleTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CLEAR, 0 );
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].elementTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CLEAR, 0 );

                    UIPlayTweenPj tw    = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].lineTween;
                    if ( tw != null ) tw.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CLEAR, 0 );
                }
                else if ( sw.IsUnlock() == true ) 
                {
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].ActiveLine();
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].iconTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_OPEN, 0 );

                    UIPlayTweenPj tw    = uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].lineTween;
                    if ( tw != null ) tw.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CLEAR, 0 );

                    if ( sw == swInPlayer )
                    {
                        uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].circleTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_CHALLENGABLE, 0 );
                    }
                }
                else if ( sw.IsLock() == true )
                {
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].iconTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_LOCK, 0 );
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageCollider.enabled = isStageUnlock( sw );
                }

                // Sub stages and their incoming route line are hidden after their tweens are
                // chosen.
                if ( sw.stageType == StageType.ID.TYPE_SUB )
                {
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].stageLocator.gameObject.SetActive( false );
                    uiRoot.areaRoot[uiIdx].stageRoot[ sw.stagePrefabName ].parentLineObject.SetActive( false );
                }
            }
        }

        /// <summary>
        /// Same as StageUnlock for the currently selected area.
        /// </summary>
        public void StageUnlock_()
		{
            StageUnlock( Work.quest.selectedAreaID );
        }

		/// <summary>
		/// 破棄時
		/// </summary>
		public override void Destroy( EventDelegate.Callback _callback )
		{
            // Map dragging stops before the closing tween.
            uiRoot.uIBgMap.SetActive( false );

            // Fetches the tween component that OnFriendGet added.
            UIPlayTweenPj uiPlayTween = gameObject.GetComponent<UIPlayTweenPj>( );

			// One-shot handlers run in the order added: the caller's callback first, then the
			// whole UI framework object is deactivated.
			EventDelegate.Add(uiPlayTween.onFinished, _callback, true );
			EventDelegate.Add(uiPlayTween.onFinished, uiRoot.Sleep, true );

            uiPlayTween.Play( ( int )UIPlayTweenPj.TWEEN.TWEEN_B2, 0 );
		}

        /// <summary>
        /// Updates the shared header: medal count over stage count, and the area name.
        /// </summary>
        public void SetAreaData( AreaID.ID _id )
        {
            AreaWork aw                 = Work.quest.GetAreaWork( _id );

            // For example, 3 platinum medals in an area with 10 stages shows "3/10"; the total
            // counts every entry in stageIDList.
            string coinNum              = aw.GetPlatinumMedalCountInArea().ToString();
            string coinAllNum           = aw.stageIDList.Count.ToString();
            uiRoot.coinCntLabel.text    = coinNum + "/" + coinAllNum; 

            uiRoot.titleLabel.text      = aw.areaName; 
        }

        /// <summary>
        /// Builds the area's stage table once, keyed by stage prefab name, with every locator and
        /// tween component later steps use; returns false if the table already exists.
        /// </summary>
        private bool SetupPHDictionary( AreaID.ID _id )
        {
            int uiIdx                       = GetUiAreaIdx( _id );
            // Unity does not serialize a Dictionary, so the table starts empty each run and this
            // count check marks the first build.
            Dictionary<String, UiRoot.AreaRoot.StageRoot> srTable = uiRoot.areaRoot[uiIdx].stageRoot;

            //監視する必要がない、一度登録すると保存して破棄
            if ( srTable.Count != 0 ) return false;

            List<StageWork> swFromID        = Work.quest.GetAllStageWork( _id );
            // Uses every stage from GetAllStageWork; stages whose prefab is not found under the
            // area locator are left out of the table.
            foreach ( StageWork sw in swFromID )
            {
                Transform locator           = uiRoot.areaRoot[uiIdx].areaLocator.SafeFindChildren( sw.stagePrefabName );
                if (locator == null) continue;

                // The key is the found transform's name, which the other methods look up through
                // stagePrefabName.
                String key                = locator.name;

                // Add throws if two stages resolve to the same name.
                srTable.Add( key, new UiRoot.AreaRoot.StageRoot() );

                srTable[key].stageLocator   = locator;
                srTable[key].stageCircleLocator = locator.SafeFindChildren( LOCATOR_CIRCLE );
                srTable[key].stageNumLocator= locator.SafeFindChildren( LOCATOR_NUM );
                srTable[key].stageIconLocator   = locator.SafeFindChildren( LOCATOR_ICON );
                srTable[key].stageElementLocator= locator.SafeFindChildren( LOCATOR_ELEMENT );
                
                // The incoming route line is looked up by routePrefabName; when it is missing,
                // lineTween is null and parentLineObject stays unset, so ActiveLine and SleepLine
                // do nothing.
                srTable[key].parentLineLocator  = uiRoot.areaRoot[uiIdx].areaLocator.SafeFindChildren( sw.routePrefabName );
                if (srTable[key].parentLineLocator == null)
                {
                    srTable[key].parentLineLocator = null;
                    srTable[key].lineTween         = null;
                }
                else
                {
                    srTable[key].parentLineObject   = srTable[key].parentLineLocator.SafeFindChildren( OBJECT_LINE ).gameObject;
                    srTable[key].lineTween          = NGUITools.AddMissingComponent<UIPlayTweenPj>( srTable[key].parentLineLocator.gameObject );
                }

                // The icon, circle and element locators must exist, since tween components are
                // added to each of them.
                srTable[key].iconTween      = NGUITools.AddMissingComponent<UIPlayTweenPj>( srTable[key].stageIconLocator.gameObject );
                srTable[key].circleTween    = NGUITools.AddMissingComponent<UIPlayTweenPj>( srTable[key].stageCircleLocator.gameObject );
                srTable[key].elementTween   = NGUITools.AddMissingComponent<UIPlayTweenPj>( srTable[key].stageElementLocator.gameObject );

                // The area's outgoing line is overwritten on every stage, so the last stage in the
                // list decides it; a last stage without a next route name leaves the area with no
                // line tween.
                if ( sw.nextRoutePrefabName != String.Empty )
                {
                    uiRoot.areaRoot[uiIdx].lineLocator          = uiRoot.areaRoot[uiIdx].areaLocator.SafeFindChildren( sw.nextRoutePrefabName );
                    uiRoot.areaRoot[uiIdx].lineTween            = NGUITools.AddMissingComponent<UIPlayTweenPj>( uiRoot.areaRoot[uiIdx].lineLocator.gameObject );
                }
                else
                {
                    uiRoot.areaRoot[uiIdx].lineLocator          = null;
                    uiRoot.areaRoot[uiIdx].lineTween            = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts an animated scroll to the next page: freezes dragging, blocks input, disables
        /// both buttons, builds the next area and auto-scrolls to it.
        /// </summary>
        private void ScrollToNext()
        {
            uiRoot.uIBgMap.SetActive( false );

            QuestSequence.eventInvalidPanel.EventBlock( UIDepth.PANEL.UI + 1 );
            uiRoot.scrollBtn.uiNextBtn.isEnableBtn = false;
            uiRoot.scrollBtn.uiPrevBtn.isEnableBtn = false;

            isNext                      = true;

            // Whole pages scrolled: a scroll of 2 * MAP_HEIGHT + 50 gives page 2.
            int scroll                  = uiRoot.uIBgMap.scroll / UIBgMap.MAP_HEIGHT; 

            // Only acts when a root exists for the next page.
            if ( scroll + 1 < uiRoot.areaRoot.Count )
            {
                uiRoot.areaRoot[ scroll + 1 ].Active();

                // The area passed is one above the root index just activated, the same offset
                // ScrollToPrev and the end handlers use between page index and IDX_TO_ID.
                UICreate( AreaID.IDX_TO_ID( scroll + 2 ) );
                // Auto-scrolls forward at speed 0.02 and calls ScrollEndNext when done.
                uiRoot.uIBgMap.AutoScroll( true, 0.02f, new EventDelegate.Callback( ScrollEndNext ) );


            }
        }

        /// <summary>
        /// Finishes a forward scroll: sleeps the page left behind, resets input and clipping,
        /// refreshes both visible areas, and advances selectedAreaID when needed.
        /// </summary>
        private void ScrollEndNext()
        {
            int scroll                  = uiRoot.uIBgMap.scroll / UIBgMap.MAP_HEIGHT; 
            // The page before the new one is deactivated.
            uiRoot.areaRoot[ scroll - 1 ].Sleep();

            // The event blocker is moved down to depth BG - 1.
            QuestSequence.eventInvalidPanel.EventBlock( UIDepth.PANEL.BG - 1 );
            uiRoot.autoClipping.ForceActive();
            StageUnlock( AreaID.IDX_TO_ID( scroll ) );
            StageUnlock( AreaID.IDX_TO_ID( scroll + 1 ) );

            //IDに合わせる
            if ( saveNowAreaID == AreaID.ID.AREA_ID_NULL ) Work.quest.selectedAreaID += 1;
            saveNowAreaID = AreaID.ID.AREA_ID_NULL;
        }

        /// <summary>
        /// Mirror of ScrollToNext for the previous page; it needs page 1 or higher.
        /// </summary>
        private void ScrollToPrev()
        {
            QuestSequence.eventInvalidPanel.EventBlock( UIDepth.PANEL.UI + 1 );
            uiRoot.scrollBtn.uiNextBtn.isEnableBtn = false;
            uiRoot.scrollBtn.uiPrevBtn.isEnableBtn = false;

            isNext                      = false;

            int scroll                  = uiRoot.uIBgMap.scroll / UIBgMap.MAP_HEIGHT; 

            if ( scroll - 1 >= 0 )
            {
                // The previous page's root is activated and its area built before the scroll
                // starts.
                uiRoot.areaRoot[ scroll - 1 ].Active();

                UICreate( AreaID.IDX_TO_ID( scroll ) );
                // Auto-scrolls backward at the same speed and calls ScrollEndPrev when done.
                uiRoot.uIBgMap.AutoScroll( false, 0.02f, new EventDelegate.Callback( ScrollEndPrev ) );
            }
        }

        /// <summary>
        /// Finishes a backward scroll: sleeps the page left behind, resets input and clipping,
        /// refreshes the page now shown, and always moves selectedAreaID back by one.
        /// </summary>
        private void ScrollEndPrev()
        {
            int scroll                  = uiRoot.uIBgMap.scroll / UIBgMap.MAP_HEIGHT; 
            // The page after the new one is deactivated.
            uiRoot.areaRoot[ scroll + 1 ].Sleep();

            //半分を過ぎると動かないように念のため
            QuestSequence.eventInvalidPanel.EventBlock( UIDepth.PANEL.BG - 1 );
            uiRoot.autoClipping.ForceActive();

            // Refreshes the area for the page now shown, using the same offset as ScrollEndNext.
            StageUnlock( AreaID.IDX_TO_ID( scroll + 1 ) );
            Work.quest.selectedAreaID -= 1;
        }

        /// <summary>
        /// Slides the previous and next buttons in or out each frame, depending on where the scroll
        /// sits inside the current page, and enables them only while shown.
        /// </summary>
        private void MoveScrollBtn()
        {
            // Position inside the current page: mod is the distance past the page start, and
            // scrollID is the page index.
            int mod = uiRoot.uIBgMap.scroll % UIBgMap.MAP_HEIGHT;
            int scrollID = uiRoot.uIBgMap.scroll / UIBgMap.MAP_HEIGHT;
            // The previous button shows only within 100 units of a page start, never on page 0,
            // and not during an auto-scroll.
            bool isFitY = mod < 100;
            bool isFitMinID = (scrollID > 0);

            if (isFitY && isFitMinID && (uiRoot.uIBgMap.isAutoScroll == false))
            {
                prevT += 0.05f;
                prevT = Mathf.Min( prevT, 1.0f );
                // A lerp from -300 to 0: prevT 0.5 puts the button at -150.
                float posY = Mathf.Lerp(-300f, 0f, prevT);
                uiRoot.scrollBtn.prevBtnObject.transform.SetLocalPositionY( posY );

                uiRoot.scrollBtn.uiPrevBtn.isEnableBtn = true;
            }
            else
            {
                // Once hidden (prevT 0), nothing more is written each frame.
                if ( prevT > 0 )
                {
                    prevT -= 0.05f;
                    prevT = Mathf.Max( prevT, 0.0f );
                    float posY = Mathf.Lerp(-300f, 0f, prevT);
                    uiRoot.scrollBtn.prevBtnObject.transform.SetLocalPositionY( posY );

                    if ( uiRoot.scrollBtn.uiPrevBtn.isEnableBtn == true ) uiRoot.scrollBtn.uiPrevBtn.isEnableBtn = false;
                }
            }

            // The next button shows only when mod is past 2204, there is a later map texture, and
            // no auto-scroll is running.
            bool isMinID = (2204 < mod);
            bool isMaxID = (scrollID < uiRoot.uIBgMap.mapTextureList.Count - 1);

            if ( isMinID && isMaxID && (uiRoot.uIBgMap.isAutoScroll == false))
            {

                nextT += 0.05f;
                nextT = Mathf.Min( nextT, 1.0f );
                // The next button slides in from +300, the mirror of the previous button.
                float posY = Mathf.Lerp(300f, 0f, nextT);
                uiRoot.scrollBtn.nextBtnObject.transform.SetLocalPositionY( posY );

                uiRoot.scrollBtn.uiNextBtn.isEnableBtn = true;
            }
            else
            {
                if ( nextT > 0 )
                {
                    nextT -= 0.05f;
                    nextT = Mathf.Max( nextT, 0.0f );
                    float posY = Mathf.Lerp(300f, 0f, nextT);
                    uiRoot.scrollBtn.nextBtnObject.transform.SetLocalPositionY( posY );

                    if ( uiRoot.scrollBtn.uiNextBtn.isEnableBtn == true ) uiRoot.scrollBtn.uiNextBtn.isEnableBtn = false;
                }
            }
        }

        /// <summary>
        /// Turns an area into its zero-based page index by parsing its number and subtracting one:
        /// area number "1" is page 0; a non-numeric result makes int.Parse throw.
        /// </summary>
        private int GetUiAreaIdx( AreaID.ID _areaID )
        {
            return int.Parse( AreaID.ID_TO_NUMBER( _areaID ) ) - 1;
        }
        #endregion PRIVATE_METHOD

        #region CHILD_CLASS
        /// <summary>
        /// Inspector-set scene references shared by all areas, plus per-area roots whose stage
        /// tables are filled at run time.
        /// </summary>
        [Serializable]
        public class UiRoot
        {
            [SerializeField]
            GameObject UiFrameworkObject_;

            [SerializeField]
            Transform uiLocator_;

            [SerializeField] 
            Transform stageLocator_;

            [SerializeField]
            Transform pIconLocator_;

            //closeBtn
            [SerializeField]
            GameObject btnObject_;

            [SerializeField]
            UILabel btnLabel_;

            [SerializeField]
            UILabel coinCntLabel_;
            
            [SerializeField]
            UILabel titleLabel_;

            [SerializeField]
            UIPlayTweenPj titleTween_;

            //next,prev
            [SerializeField]
            ScrollBtn scrollBtn_ = new ScrollBtn();

            [SerializeField]
            UIBgMap uiBgMap_;

            [SerializeField]
            UIDragObject uiDragObject_;

            [SerializeField]
            List<AreaRoot> areaRoot_ = new List<AreaRoot>();

            [SerializeField]
            QuestAutoClipping autoClipping_; 


            /// <summary>
            /// Sleep and Active toggle the whole UI framework object; Destroy uses Sleep after its
            /// tween.
            /// </summary>
            public void Sleep()
            {
                UiFrameworkObject_.SetActive( false );
            }

            public void Active()
            {
                UiFrameworkObject_.SetActive( true );
            }

            public Transform uiLocator
            {
                get { return uiLocator_; }
            }

            public Transform stageLocator
            {
                get { return stageLocator_; }
            }

            public Transform pIconLocator
            {
                get { return pIconLocator_; }
            }

            public GameObject btnObject
            {
                get { return btnObject_; }
            }

            public UILabel btnLabel
            {
                get { return btnLabel_; }
            }

            public UILabel coinCntLabel
            {
                get { return coinCntLabel_; }
            }

            public UILabel titleLabel
            {
                get { return titleLabel_; }
            }

            public UIPlayTweenPj titleTween
            {
                get { return titleTween_; }
            }

            public ScrollBtn scrollBtn
            {
                get { return scrollBtn_; }
            }

            public UIBgMap uIBgMap
            {
                get { return uiBgMap_; }
            }

            public List<AreaRoot> areaRoot
            {
                get { return areaRoot_;}
            }

            public UIDragObject uiDragObject
            {
                get { return uiDragObject_; }
            }

            public QuestAutoClipping autoClipping
            {
                get { return autoClipping_; }
            }

            [Serializable]
            public class ScrollBtn
            {
                [SerializeField]
                GameObject nextBtnObject_;

                [SerializeField]
                GameObject prevBtnObject_;

                [SerializeField]
                UIBtn uiNextBtn_;

                [SerializeField]
                UIBtn uiPrevBtn_;

                public GameObject nextBtnObject
                {
                    get { return nextBtnObject_; }
                }

                public GameObject prevBtnObject
                {
                    get { return prevBtnObject_; }
                }

                public UIBtn uiNextBtn
                {
                    get { return uiNextBtn_; }
                }

                public UIBtn uiPrevBtn
                {
                    get { return uiPrevBtn_; }
                }

            }

            /// <summary>
            /// QuestStageMap直下の親Locator集。fromの自分より更に上のやつ。
            /// </summary>
            [Serializable]
            public class AreaRoot
            {
                /// <summary>
                /// Each area's page object and the locator under which its stage prefabs are found
                /// by name.
                /// </summary>
                [SerializeField]
                GameObject                  areaObject_;

                [SerializeField]
                Transform                   areaLocator_;

                public GameObject   areaObject
                {
                    get { return areaObject_; }
                }

                /// <summary>
                /// The scroll end handlers sleep the page just left and activate the page about to
                /// be shown.
                /// </summary>
                public void Sleep()
                {
                    areaObject_.SetActive( false );
                }

                public void Active()
                {
                    areaObject_.SetActive( true );
                }

                public Transform    areaLocator 
                {
                    get{ return areaLocator_; }
                }

                /// <summary>
                /// Set by SetupPHDictionary from the last stage's next route; null when that stage
                /// has none.
                /// </summary>
                public Transform    lineLocator  
                {
                    get;
                    set;
                }

                /// <summary>
                /// Keyed by stage prefab name; empty until SetupPHDictionary builds it for this
                /// area.
                /// </summary>
                private Dictionary<String, StageRoot> stageRoot_     = new Dictionary<String, StageRoot>();

                /// <summary>
                /// Played with TWEEN_CLEAR by StageUnlock when the area is cleared.
                /// </summary>
                public UIPlayTweenPj    lineTween   
                {
                    get;
                    set;
                }

                public Dictionary<String, StageRoot> stageRoot
                {
                    get{ return stageRoot_; }
                }

                /// <summary>
                /// Locatorのうち必要となるコンポーネントをまとめたやつ。
                /// </summary>
                [Serializable]
                public class StageRoot
                {
                    /// <summary>
                    /// Properties are filled at run time by SetupPHDictionary, except stageCollider
                    /// and stagePlayerLocator, which CreateIcon sets.
                    /// </summary>
                    public GameObject   parentLineObject 
                    {
                        get;
                        set;
                    }
                    public Transform    stageLocator 
                    {
                        get;
                        set;
                    }
                    public Transform    stageCircleLocator
                    {
                        get;
                        set;
                    }
                    public Transform    stageNumLocator
                    {
                        get;
                        set;
                    }

                    public Transform    stageIconLocator    
                    {
                        get;
                        set;
                    }
                    /// <summary>
                    /// Found inside the instantiated icon prefab; stays null for stages whose icon
                    /// type has no case in CreateIcon.
                    /// </summary>
                    public Transform    stagePlayerLocator  
                    {
                        get;
                        set;
                    }
                    public Transform    stageElementLocator 
                    {
                        get;
                        set;
                    }
                    public Transform    parentLineLocator   
                    {
                        get;
                        set;
                    }
                    public Transform    stageIconRoot   
                    {
                        get;
                        set;
                    }
                    /// <summary>
                    /// StageUnlock toggles this collider for locked stages.
                    /// </summary>
                    public BoxCollider  stageCollider
                    {
                        get; 
                        set;
                    }
                    public UIPlayTweenPj    lineTween
                    {
                        get;
                        set;
                    }
                    public UIPlayTweenPj    iconTween   
                    {
                        get;
                        set;
                    }
                    public UIPlayTweenPj    circleTween 
                    {
                        get;
                        set;
                    }

                    public UIPlayTweenPj    elementTween
                    {
                        get; 
                        set;
                    }

                    /// <summary>
                    /// Both helpers do nothing when the stage has no incoming route line.
                    /// </summary>
                    public void SleepLine()
                    {
                        if ( parentLineObject != null )parentLineObject.SetActive( false );
                    }

                    public void ActiveLine()
                    {
                        if ( parentLineObject != null )parentLineObject.SetActive( true );
                    }
                }
            }
        }

        /// <summary>
        /// Inspector-set prefabs grouped by use.
        /// </summary>
        [Serializable]
        public class PrefabBox
        {
            [SerializeField]
            StageIcon       stageIcon_          = new StageIcon();

            [SerializeField]
            StageElement    stageElement_       = new StageElement();  
                       
            [SerializeField]
            PlayerIcon      playerIcon_         = new PlayerIcon();

            [SerializeField]
            StageData       stageData_          = new StageData();

            [SerializeField]
            CloudAnimation  cloudAnimation_     = new CloudAnimation();

            public StageIcon    stageIcon  
            {
                get { return stageIcon_; }
            }  

            public StageElement stageElement  
            {
                get { return stageElement_; }
            }  

            public PlayerIcon   playerIcon   
            {
                get { return playerIcon_; }
            }  

            public StageData    stageData    
            {
                get { return stageData_; }
            }  

            public CloudAnimation   cloudAnimation 
            {
                get { return cloudAnimation_; }
            }  

            /// <summary>
            /// One prefab per icon type handled in CreateIcon; non is used for TYPE_NULL and for
            /// locked stages that are not bosses.
            /// </summary>
            [Serializable]
            public class StageIcon
            {
                [SerializeField]
                GameObject  non_;

                [SerializeField]
                GameObject  cave_;

                [SerializeField]
                GameObject  labo_;

                [SerializeField]
                GameObject  town_;

                [SerializeField]
                GameObject  village_;

                [SerializeField]
                GameObject  midBoss_;

                [SerializeField]
                GameObject  boss_;

                public GameObject   non
                {
                    get { return non_; }
                }

                public GameObject   cave
                {
                    get { return cave_; }
                }

                public GameObject   labo
                {
                    get { return labo_; }
                }

                public GameObject   town
                {
                    get { return town_; }
                }

                public GameObject   village
                {
                    get { return village_; }
                }

                public GameObject   midBoss
                {
                    get { return midBoss_; }
                }

                public GameObject   boss
                {
                    get { return boss_; }
                }
            }

            /// <summary>
            /// eCrystal is the reward badge and the five element prefabs are the element badges
            /// used by CreateElementIcon.
            /// </summary>
            [Serializable]
            public class StageElement
            {
                [SerializeField]
                GameObject  eCrystal_;

                [SerializeField]
                GameObject  tresure_;

                [SerializeField]
                GameObject  fire_;

                [SerializeField]
                GameObject  water_;

                [SerializeField]
                GameObject  wood_;

                [SerializeField]
                GameObject  light_;

                [SerializeField]
                GameObject  dark_;

                public GameObject   eCrystal
                {
                    get { return eCrystal_; }
                }

                public GameObject   tresure
                {
                    get { return tresure_; }
                }

                public GameObject   fire
                {
                    get { return fire_; }
                }

                public GameObject   water
                {
                    get { return water_; }
                }

                public GameObject   wood
                {
                    get { return wood_; }
                }

                public GameObject   light
                {
                    get { return light_; }
                }

                public GameObject   dark
                {
                    get { return dark_; }
                }
            }

            /// <summary>
            /// one is used for single friends and for the player's own marker; sum is used whenever
            /// a stage's count is not 1.
            /// </summary>
            [Serializable]
            public class PlayerIcon
            {
                [SerializeField]
                GameObject  one_;

                [SerializeField]
                GameObject  sum_;

                public GameObject   one
                {
                    get { return one_; }
                }

                public GameObject   sum
                {
                    get { return sum_; }
                }
            }

            /// <summary>
            /// coin is indexed by clearBonusCount - 1, so its length must cover the highest bonus
            /// count; numWindow must contain the label and coin locator children searched for in
            /// CreateStageNum.
            /// </summary>
            [Serializable]
            public class StageData
            {
                [SerializeField]
                List<GameObject>  coin_;

                [SerializeField]
                GameObject  numWindow_;

                [SerializeField]
                GameObject  stageCircle_;

                public List<GameObject>   coin
                {
                    get { return coin_; }
                }

                public GameObject   numWindow
                {
                    get { return numWindow_; }
                }
                
                public GameObject   stageCircle
                {
                    get { return stageCircle_; }
                }
            }

            [Serializable]
            public class CloudAnimation
            {
                [SerializeField]
                GameObject  cloudNormal_;

                [SerializeField]
                GameObject  cloudOpen_;

                [SerializeField]
                GameObject  light_;

                public GameObject   cloudNormal
                {
                    get { return cloudNormal_; }
                }

                public GameObject   cloudOpen
                {
                    get { return cloudOpen_; }
                }

                public GameObject   light
                {
                    get { return light_; }
                }
            }
        }
        #endregion CHILD_CLASS
    }
}
#endregion UISelectMap
