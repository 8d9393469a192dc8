/*
 * Controls the summon screen as a singleton that shows one sub-UI at a time: the top page, mode
 * window, demo, single result, result list or rate detail. Start waits for the game root to run,
 * loads the finger prefab, opens a fade window during the summon tutorial, then activates the top
 * page. Each public Switch method prepares its target sub-UI first. SwitchSubUI then plays the
 * current object's close tweens before swapping objects, toggling the shared status and menu
 * parts, and updating the active state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sollanex{
	/// <summary> ガチャ画面 </summary>
	public class UISummon : SolviVik.SingletonMonoBehaviour<UISummon> {
		private const int CLOSE_ANIME_TWEEN_GROUP = 1;		// ウィンドウ閉じるアニメーションのみを再生するためのTweenGroup番号

		public const string CRYSTAL_SUMMON_ID = "SMN_ID_RARE_10201_001";
		public const string GUILD_POINT_SUMMON_ID = "SMN_ID_NORMAL_10101_001";

		public const string URL_PH_FINGER_CLICK	= "Prefab/ui/battle/PH_window_click";

		[SerializeField]private SummonBtn	button_;							// ボタン全体
		[SerializeField]private GameObject	uICommonPlayerStatus_;					// 共通オブジェクト、プレイヤーのステータス
		[SerializeField]private GameObject	uICommonInfoAndMenu_;					// 共通オブジェクト、お知らせ、menu文字、メニューボタン、チュートリアルボタン
		[SerializeField]private SubUISummonTop uISummonTop_;						// トップページ
		[SerializeField]private SubUISummonWindow uISummonWindow_;					// 召喚モード選択時に出てくるウィンドウインナー
		[SerializeField]private SubUISummonDemo uISummonDemo_;						// 召喚直後の演出
		[SerializeField]private SubUISummonResult uISummonResult_;					// 召喚結果本出力画面
		[SerializeField]private SubUISummonResultAll uISummonResultAll_;			// 召喚結果10連まとめ出力画面
		[SerializeField]private SubUISummonDetail uISummonDetail_;					// 召喚確率詳細画面

		/// <summary>
		/// The object currently shown; it is set only through activeSubUISummon.
		/// </summary>
		private GameObject _activeUIObject = null;
		public SubUISummon.SubUI activeSubUI{
			get{ return _activeSubUI; }
		}
		private SubUISummon.SubUI _activeSubUI;
		private GameObject activeUIObject{
			get{ return _activeUIObject; }
		}
		/// <summary>
		/// Records both the object and its SubUI value. A sub-UI not in the list still changes the
		/// object but leaves the previous value in place. Switching to the detail page also logs
		/// its summonId, so summonId must be set before the switch.
		/// </summary>
		private SubUISummon activeSubUISummon {
			set{
				_activeUIObject = value.gameObject;
				if(value == uISummonTop_){
					_activeSubUI = SubUISummon.SubUI.TOP;
				}else if(value == uISummonWindow_){
					_activeSubUI = SubUISummon.SubUI.WINDOW;
				}else if(value == uISummonDemo_){
					_activeSubUI = SubUISummon.SubUI.DEMO;
				}else if(value == uISummonResult_){
					_activeSubUI = SubUISummon.SubUI.RESULT;
				}else if(value == uISummonResultAll_){
					_activeSubUI = SubUISummon.SubUI.RESULT_ALL;
				}else if(value == uISummonDetail_){
					_activeSubUI = SubUISummon.SubUI.DETAIL;
					GameNet.Log_PressButton( uISummonDetail_.summonId );
				}
			}
		}
		/// <summary>
		/// Non-null only from the tutorial start until SwitchDemo closes it.
		/// </summary>
		private UIFadeWindow fadeWindow_;

		/// <summary> 初期化 </summary>
		public void Start() {
			fadeWindow_ = null;
			StartCoroutine(WaitLoadCoroutine());
		}

		private IEnumerator WaitLoadCoroutine(){
			while(!GameRootManager.isRun){
				yield return null;
			}
			// Loaded before any sub-UI is shown, because the tutorial coroutines in the sub-UIs
			// poll for this prefab.
			SolviVik.ResourceManager.Load(URL_PH_FINGER_CLICK);
			if(!Work.flag.GetFlag(UserFlagID.ID.USER_FLAG_TUTORIAL_SUMMON)){
				int fadeWindowId = UIFadeWindow.Open();
				while(!UIManager.IsLoaded(fadeWindowId)){
					yield return null;
				}
				fadeWindow_ = UIManager.GetUI(UIName.ID.FADE_WINDOW) as UIFadeWindow;
			}
			activeSubUISummon = uISummonTop_;
			activeUIObject.SetActive(true);
		}
		
		public void ActivateButtons(){
			button_.Activate();
		}
		
		/// <summary>
		/// サブUI切り替え
		/// </summary>
		/// <param name="_startUI">サブUI</param>
		/// <param name="_commonUIActive">共通部をアクティブにするかどうか</param>
		private void SwitchSubUI(SubUISummon _startUI, bool _commonUIActive){
			// All swapping runs in the close-animation callback, so activeUIObject still names the
			// old sub-UI until the animation ends. A second switch during that time acts on the
			// same old object.
			PlayCloseAnime(() => {
				activeUIObject.SetActive (false);
				_startUI.gameObject.SetActive(true);
				uICommonPlayerStatus_.SetActive(_commonUIActive);
				uICommonInfoAndMenu_.SetActive(_commonUIActive);
				activeSubUISummon = _startUI;
			});
		}

		/// <summary>
		/// トップページ切り替え
		/// </summary>
		public void SwitchTop(){
			SwitchSubUI(uISummonTop_, true);
		}

		/// <summary>
		/// ウィンドウ切り替え(TOP画面からだと一旦チュートリアルウィンドウを閉じるよ)
		/// </summary>
		public void SwitchTutorialWindow(){
			// Used from the top page: the tutorial window is closed first, then the crystal window
			// opens.
			StartCoroutine(uISummonTop_.OnSwitchTutorialWindowCoroutine(SwitchCrystalWindow));
		}
		/// <summary>
		/// ウィンドウ切り替え
		/// </summary>
		public void SwitchCrystalWindow(){
			// The mode is set on the window, demo and result list before the switch, so their
			// texts match when they show.
			uISummonWindow_.SwitchCrystalSummonMode();
			uISummonDemo_.SwitchCrystalSummonMode();
			uISummonResultAll_.SwitchCrystalSummonMode();
			SwitchSubUI(uISummonWindow_, true);
		}

		/// <summary>
		/// ウィンドウ切り替え
		/// </summary>
		public void SwitchGuildPointWindow(){
			uISummonWindow_.SwitchGuildPointSummonMode();
			uISummonDemo_.SwitchGuildPointSummonMode();
			uISummonResultAll_.SwitchGuildPointSummonMode();
			SwitchSubUI(uISummonWindow_, true);
		}

		/// <summary>
		/// 演出切り替え(召喚済み状態に)
		/// </summary>
		public void SwitchDemo(){
			// The fade window is closed once and the field is cleared, so later calls skip it.
			uISummonDemo_.isWaitingSummonRequestReturn = true;
			ContinueDemo();
			if(fadeWindow_ != null){
				fadeWindow_.Close();
				fadeWindow_ = null;
			}
		}

		/// <summary>
		/// 演出切り替え(演出は止まらずに動き続ける)
		/// </summary>
		public void ContinueDemo(){
			SwitchSubUI(uISummonDemo_, false);
		}

		/// <summary> "見ない"ボタン押下時に演出を飛ばして結果を表示する </summary>
		public void SkipDemo(){
			uISummonDemo_.OnSkipDemo();
			// A list of 0 or 1 items goes to the single result with item 0, so the list must hold
			// at least one entry. Longer lists go to the result list with its effect.
			if( Work.summon.summonData.summonedItemList.Count <= 1 ) {
				SwitchResult( Work.summon.summonData.summonedItemList[0].idName );
			}else{ 
				SwitchResultAll( true );
			}
		}

		/// <summary>
		/// 召喚結果出力(1枚の通常出力)
		/// </summary>
		/// <param name="_itemId">排出カードのアイテムID</param>
		public void SwitchResult(string _itemId){
			uISummonResult_.resultItemId = _itemId;
			SwitchSubUI(uISummonResult_, false);
		}

		/// <summary> 召喚結果出力(複数枚) </summary>
		/// <param name="_willPlayEffect">演出を再生するかどうか</param>
		public void SwitchResultAll( bool _willPlayEffect ){
			uISummonResultAll_.willPlayEffect = _willPlayEffect;
			SwitchSubUI(uISummonResultAll_, false);
		}

		/// <summary>
		/// 召喚確率詳細出力
		/// </summary>
		/// <param name="_summonId">召喚ID</param>
		public void SwitchDetail(string _summonId) {
			uISummonDetail_.summonId = _summonId;
			SwitchSubUI(uISummonDetail_, true);
		}

		/// <summary>
		/// Looks among active children for any tween in group 1. If one is found, a temporary
		/// UIPlayTween plays that group forward from reset, runs the callback on finish and then
		/// removes itself. Otherwise the callback runs at once.
		/// </summary>
		public void PlayCloseAnime(EventDelegate.Callback callback){
			UITweener[] tweens = activeUIObject.GetComponentsInChildren<UITweener>();
			bool hasTween = false;
			foreach(UITweener tween in tweens){
				if(tween.tweenGroup == CLOSE_ANIME_TWEEN_GROUP){
					hasTween = true;
					break;
				}
			}
			if(hasTween){
				UIPlayTween playTween = activeUIObject.AddComponent<UIPlayTween>();
				playTween.includeChildren = true;
				playTween.resetOnPlay = true;
				playTween.tweenGroup = CLOSE_ANIME_TWEEN_GROUP;
				EventDelegate.Add(playTween.onFinished, () => {
					callback();
					Destroy(playTween);
				});
				playTween.Play(true);
			}else{
				callback();
			}
		}
	}
}
