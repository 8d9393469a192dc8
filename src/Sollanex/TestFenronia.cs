/*
 * A keyboard-driven test MonoBehaviour that does nothing until `GameRootManager.isRun` is true,
 * and from then on calls `UpdateNet` every frame. The other `Update*` routines follow the same
 * pattern: each checks key-up events and drives one game system, such as effects, sound, rank and
 * experience, UI windows, card sprites or stamina. Several of them share state. `listUIInnerID_`
 * holds the ids of windows opened here so later keys can destroy them, and `rank_` is shared by
 * the rank-up and experience routines.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	public class TestFenronia : MonoBehaviour
	{
		/// <summary>
		/// Two BGM entries indexed by `idxBgm_`, which `UpdateSound` flips between 0 and 1 after
		/// each play.
		/// </summary>
		private SoundID.ID[] aryBgmID_ = new SoundID.ID[]{
			SoundID.ID.BGM_TITLE_01,
			SoundID.ID.BGM_SUMMON_01,
		};
		private int idxBgm_ = 0;
		/// <summary>
		/// 0 means the environment SE has not been started; once started it alternates between 0.25
		/// and 1.0.
		/// </summary>
		private float volEnvSE_ = 0f;

		private EffectUA_CardLvup fx_;
		private EffectUA fxS_;

		/// <summary>
		/// Window ids returned by the UI `Open` calls, kept so a later key press can destroy those
		/// windows.
		/// </summary>
		private List<int> listUIInnerID_ = new List<int>();
		/// <summary>
		/// Cycles through 1..50: each step adds one, and at 50 it wraps back to 1.
		/// </summary>
		private int rank_ = 0;

		private GameObject goCardSp_;


		private void Awake()
		{
		}
		private void Start()
		{
		}
		private void Update()
		{
			// Input is ignored until the game root is running.
			if( false == GameRootManager.isRun ) return;

			if( Input.GetKeyUp(KeyCode.X) ) {
			}

			UpdateNet();
		}

		private void UpdateNet()
		{
			// Each key sends a name-update request, with `OnUpdateNameCB` as the result callback.
			if( Input.GetKeyUp(KeyCode.Z) ) {
				SolviVik.NetworkManager.Request_UpdateName("みどりん",OnUpdateNameCB);
			}
			if( Input.GetKeyUp(KeyCode.X) ) {
				SolviVik.NetworkManager.Request_UpdateName("うんこ",OnUpdateNameCB);
			}
			if( Input.GetKeyUp(KeyCode.C) ) {
				SolviVik.NetworkManager.Request_UpdateName("みどりん",OnUpdateNameCB);
			}
		}
		private void OnUpdateNameCB( SolviVik.BaseReceiver _result )
		{
		}
	
		private void UpdateAnime()
		{
			if( Input.GetKeyUp(KeyCode.Z) ) {
				// The null check means repeated Z presses create the level-up effect only once.
				if( null == fx_ ) {
					GameObject go = GameObject.Find("panel20_UI");
					string pathTop = "Prefab/ui/card_edit/PH_card_levelup_demo.prefab";
					string idName = "PH_card_levelup_demo_00";
					fx_ = EffectManager.CreateEffect<EffectUA_CardLvup>( go.transform, go.transform, null, null, false );
					// The effect is parented under the `panel20_UI` object and initialised with a
					// fixed card before X or C can play its clips.
					fx_.InitCardLvup( new CardWork("CARD_ID_10000002_1000",0,1,0), 1, 3 );
				}
			}
			if( Input.GetKeyUp(KeyCode.X) ) {
				string idName = "PH_card_levelup_demo_00";
				if( null != fx_ ) {
					// X and C only differ in the clip name passed to `Play`, and both do nothing
					// until Z has created the effect.
					fx_.Play(idName);
				}
			}
			if( Input.GetKeyUp(KeyCode.C) ) {
				string idName = "PH_card_levelup_demo_01";
				if( null != fx_ ) {
					fx_.Play(idName);
				}
			}

			if( Input.GetKeyUp(KeyCode.V) ) {
				if( null == fxS_ ) {
					GameObject go = GameObject.Find("panel20_UI");
					string pathTop = "Prefab/ui/card_edit/PH_card_levelup_demo_1.prefab";
					string idName = "PH_card_levelup_demo_1_00";
					fxS_ = EffectManager.CreateEffect<EffectUA>( go.transform, go.transform, pathTop, idName, true );
				}
			}
			if( Input.GetKeyUp(KeyCode.B) ) {
				if( null != fx_ ) {
					// Each effect is flagged for destruction and the reference cleared, so a later
					// Z or V creates a fresh one.
					fx_.isDestroy = true;
					fx_ = null;
				}
				if( null != fxS_ ) {
					fxS_.isDestroy = true;
					fxS_ = null;
				}
			}
		}

		private void UpdateSound()
		{
			if( Input.GetKeyUp(KeyCode.Z) ) {
				GameSound.StopBGM();
				GameSound.PlayBGM( aryBgmID_[idxBgm_] );
				// Toggles the index for the next press, e.g. play index 0 and the next becomes 1;
				// play index 1 and the next becomes 0.
				idxBgm_ = ( 0 < idxBgm_ ) ? 0 : 1;
			}
			if( Input.GetKeyUp(KeyCode.X) ) {
				if( 0.0f < volEnvSE_ ) {
					// Already playing: 0.25 is below 1.0, so it becomes 1.0; 1.0 is not below 1.0,
					// so it drops back to 0.25.
					volEnvSE_ = ( 1.0f > volEnvSE_ ) ? 1.0f : 0.25f;
					SolviVik.SoundManager.SetVol( SoundID.ID.SE_ENV_SUMMON_01, volEnvSE_, 1.0f );
				}else{
					// First press starts the SE and sets it to the quieter 0.25 level.
					GameSound.PlaySE( SoundID.ID.SE_ENV_SUMMON_01 );
					volEnvSE_ = 0.25f;
					SolviVik.SoundManager.SetVol( SoundID.ID.SE_ENV_SUMMON_01, volEnvSE_, 0.0f );
				}
			}
		}

		private void UpdateRankUp()
		{
			// A new window opens only when none exists, so each close advances the rank by one,
			// e.g. 50 wraps to 1.
			if( false == UIManager.IsExist( UIName.ID.RANK_UP_WINDOW ) ) {
				if( 50 > rank_ ) {
					rank_ ++;
				}else{
					rank_ = 1;
				}

				UIRankUpWindow.Open( rank_, 0.0f, 0.0f, null );
			}
		}
		private void UpdateExp()
		{
			if( Input.GetKeyUp(KeyCode.Z) ) {
				if( 50 > rank_ ) {
					rank_ ++;
				}else{
					rank_ = 1;
				}

				// Sets experience to exactly the amount the new rank requires.
				Work.exp.SetExp( GameDataManager.GetRankNeedExp(rank_) );
			}
		}
		private void UpdateCardStatusEX()
		{
			if( false == Input.GetKeyUp(KeyCode.Z) ) return;

			// Destroys every previously tracked window first, so afterwards the list holds only
			// the window opened below.
			foreach( int id in listUIInnerID_ ) {
				UIManager.DestroyUI(id);
			}
			listUIInnerID_.Clear();

			listUIInnerID_.Add( UICardStatusWindowEX.Open( new ItemWork( "ITEM_ID_020" ), 0.0f, 0.0f, UICardStatusWindowEX.MODE.BAG, null ) );
		}

		private void UpdateCardSpriteS()
		{
			if( Input.GetKeyUp(KeyCode.Z) ) {
				// Z toggles the card sprite: it is created under this object when absent and
				// destroyed otherwise.
				if( null == goCardSp_ ) {
					goCardSp_ = CardSprite.Create( this.gameObject, "CARD_ID_10000011_1000", ItemCategoryType.ID.CATE_CARD, 1 ).gameObject;
				}else{
					SolviVik.GameObjectUtil.SafeDestroy(goCardSp_);
				}
			}
			if( Input.GetKeyUp(KeyCode.X) ) {
				if( null != goCardSp_ ) {
					// X, C, V and B each look up the `CardSprite` inside the created object and
					// apply darken, grayscale, selected or reset.
					CardSprite cs = goCardSp_.transform.SafeGetComponentInChildren<CardSprite>();
					cs.EffectDarken(true);
				}
			}
			if( Input.GetKeyUp(KeyCode.C) ) {
				if( null != goCardSp_ ) {
					CardSprite cs = goCardSp_.transform.SafeGetComponentInChildren<CardSprite>();
					cs.EffectGrayscale(true);
				}
			}
			if( Input.GetKeyUp(KeyCode.V) ) {
				if( null != goCardSp_ ) {
					CardSprite cs = goCardSp_.transform.SafeGetComponentInChildren<CardSprite>();
					cs.EffectSelected(true);
				}
			}
			if( Input.GetKeyUp(KeyCode.B) ) {
				if( null != goCardSp_ ) {
					CardSprite cs = goCardSp_.transform.SafeGetComponentInChildren<CardSprite>();
					cs.EffectReset();
				}
			}
		}

		private void UpdateDispIdx()
		{
			if( false == Input.GetKeyUp(KeyCode.Z) ) return;

			List<ExchangeParamData> list = ExchangeDataManager.GetParamList( ExchangeType.ID.STAMINA, true );
			foreach( ExchangeParamData cell in list ) {
			}
		}

		private void UpdateUserFlag()
		{
			if( Input.GetKeyUp(KeyCode.Z) ) {
				List<byte> list = Work.flag.GetUserFlagList();
				if( null != list ) {
					for( int i = 0; i < list.Count; i ++ ) {
					}
				}
			}
		}

		private void UpdateStamina()
		{
			if( Input.GetKeyUp(KeyCode.Z) ) {
				// Z lowers stamina by one and X raises it by one.
				ItemManager.CalcStaminaEx( -1 );
			}
			if( Input.GetKeyUp(KeyCode.X) ) {
				ItemManager.CalcStaminaEx( 1 );
			}
		}

		private void UpdateFade()
		{
			if( Input.GetKeyUp(KeyCode.V) ) {
				UIFadeWindow.Open();
			}
			if( Input.GetKeyUp(KeyCode.C) ) {
				// The `as` cast yields null when the fade UI is absent or of another type, and the
				// null check covers both cases.
				UIFadeWindow fade = UIManager.GetUI(UIName.ID.FADE_WINDOW)as UIFadeWindow;
				if( null != fade ) {
					fade.Close();
				}
			}
		}

		private void UpdateMessageWindow()
		{
			if( Input.GetKeyUp(KeyCode.X) ) {
				int id = -1;
				// `Range(0,99)` on ints returns 0..98, so 50 of the 99 values open the small
				// window and 49 open the large one.
				if( 50 > UnityEngine.Random.Range(0,99) ) {
					id = UIMessageWindowS.Open( UIMessageWindow.BTN_MODE.TWO
												,"テストウィンドウS"
												,"テストテキスト"
												,"ボタン左"
												,"ボタン右"
												,new SolviVik.EventBase.EventCB(OnClick) );
				}else{
					id = UIMessageWindow.Open(  UIMessageWindow.BTN_MODE.TWO
												,"テストウィンドウL"
												,"テストテキスト"
												,"ボタン左"
												,"ボタン右"
												,new SolviVik.EventBase.EventCB(OnClick) );
				}
				// Ids are pushed in open order so that Z closes the most recent window first.
				listUIInnerID_.Add(id);
			}
			if( Input.GetKeyUp(KeyCode.Z) ) {
				if( 0 < listUIInnerID_.Count ) {
					int last = listUIInnerID_.Count-1;
					int destroyID = listUIInnerID_[last];
					// The window may already be gone, for example closed by a button, so the
					// existence check comes first; the id is removed either way.
					if( UIManager.IsExist(destroyID) ) {
						UIManager.DestroyUI(destroyID);
					}
					listUIInnerID_.RemoveAt(last);
				}
			}
		}

		private void UpdateInputName()
		{
			// The name-entry window opens only when no window is open, with its title and notes
			// taken from the system message table.
			if( true == UIWindowBase.IsClosed() ) {
				// 入力名の取得と更新.
				string title = SolviVik.MsgManager.GetText( "MSG_ID_SYS_NAME_ENTRY_TITLE", MsgType.ID.MSG_TYPE_SYSTEM );
				string notes1 = SolviVik.MsgManager.GetText( "MSG_ID_SYS_NAME_ENTRY_NOTES1", MsgType.ID.MSG_TYPE_SYSTEM );
				string notes2 = SolviVik.MsgManager.GetText( "MSG_ID_SYS_NAME_ENTRY_NOTES2", MsgType.ID.MSG_TYPE_SYSTEM );
				UIInputNameWindow.Open( title, notes1, notes2, OnClick );
			}
		}

		private void UpdateSearchFriend()
		{
			// Opens the friend-search window only when no window is open.
			if( true == UIWindowBase.IsClosed() ) {
				UISearchFriendWindow.Open( "友達を検索するでゲソ！", string.Empty, "検索", "中止", new SolviVik.EventBase.EventCB(OnClick) );
			}
		}

		private void UpdateCardStatus()
		{
			if( false == Input.GetKeyUp(KeyCode.Z) ) return;

			// Z destroys every tracked window and empties the list.
			foreach( int id in listUIInnerID_ ) {
				UIManager.DestroyUI(id);
			}
			listUIInnerID_.Clear();
		}

		private void OnClick( SolviVik.EventBase _e )
		{
		}

		private void OnClick2( SolviVik.EventBase _e )
		{
		}
	}
}
