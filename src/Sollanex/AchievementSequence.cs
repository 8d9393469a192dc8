/*
 * Runs the achievement screen as a single shared instance that callers drive through static
 * methods. Create builds the instance, and its constructor resets it to the INIT state. The first
 * Update call then finds the scene objects, registers the panels, switches to PLAY and opens the
 * normal panel. Close asks the active panel to close and hands it a callback that raises the
 * isSceneEnd flag, while Destroy clears the state and drops the instance so that the next Create
 * starts fresh. The touch helpers and accessors read the instance without a null check, so they
 * only work after that first Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sollanex;

namespace Sollanex {
public class AchievementSequence {

	// ステートの列挙
	private enum STATE {
		NULL,                                           // NULL

		INIT,	  										// 初期化
		PLAY,                                           // 実行中
		/// <summary>
		/// Update_ has no branch for END or NULL, so in those states Update does nothing.
		/// </summary>
		END,
	};



	/// <summary>
	/// These values key uiList_, and NULL is registered with a null panel.
	/// </summary>
	private enum SEQUENCE {
		NULL,

		ACHIEVEMENT_NORMAL,
		ACHIEVEMENT_TUTORIAL,
	}
	
	//==================================================================
	//		クラス変数
	//==================================================================
	//[C#] クラスの指定が必要な場合は以下の処理で作る。
	private static AchievementSequence instance_ = null;

	//==================================================================
	//		インスタンス変数
	//==================================================================
	private bool                                        isSceneEnd_;
	/// <summary>
	/// Init_ sets this to INIT, UpdateInit sets it to PLAY and Destroy_ sets it to NULL.
	/// </summary>
	private STATE                                       sequenceState_;
	private SEQUENCE                                    nowSequence_;
	private UIEventInvalidPanel                         eventInvalidPanel_;
	private Transform                                   uiAchievement_;
	/// <summary>
	/// Init_ leaves this empty and only UpdateInit fills it, so lookups before the first Update
	/// throw KeyNotFoundException.
	/// </summary>
	private Dictionary<SEQUENCE, UIAchievement_Base>    uiList_;




	/// <summary>
	///  メッセージ
	/// </summary>
	public static string MSG_BACK {
		//戻る
		get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_PREV"											 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_CLOSE	{
		//閉じる
		get{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_BUTTON_CLOSE"										 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}


	/// <summary>
	/// Nothing is stored in these properties; each read calls GetText with a system-type message
	/// ID.
	/// </summary>
	public static string MSG_REWARD	{
		//ごうかしょうひん
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_REWARDS"										 ,MsgType.ID.MSG_TYPE_SYSTEM);}
	}
	public static string MSG_SORT_ORDER	{
		//ならびかえ
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_ORDER"													 ,MsgType.ID.MSG_TYPE_SYSTEM);}
	}
	public static string MSG_SORT_DEFAULT	{
		//よみこみじゅんに ならびます。
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_SET_ORDER_DEFAULT"										 ,MsgType.ID.MSG_TYPE_SYSTEM);}
	}
	public static string MSG_SORT_ALL {
		//すべてのミッション
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_SORT_ALL"										 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_SORT_COMPLETE	{
		//クリアしたミッション
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_SORT_COMPLTED"									 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_SORT_NOT_GET_REWARD {
		//ていしゅつしていないミッション
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_SORT_NOT_GET_REWARD"							 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_SET_ORDER {
		//実績・ミッションの並び替え or ならびかえ
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_SET_ORDER"												 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_MISSION {
		//ミッション
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_TITLE"											 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_BEGINER_MISSION {
		//ビギナーミッション
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_HOMEBTN_MISSION_1"										 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_BEGINER_INFO {
		//ミッションクリア時
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_BEGINNER_INFO_1"								 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_BEGINER_TEXT {
		//めいれいかんよりゆうじょうのししょう（▲▲▲▲）を　プレゼントします！
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_BEGINNER_INFO_2"								 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_REWARD_GET {
		//ごうかしょうひんがつえられました。ー－－か－－にあります
		get	{ return SolviVik.MsgManager.GetText("MSG_ID_SYS_MISSION_REWARD_GET_TEXT"								 ,MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_ERROR_TITLE {
		//エラー
		get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_NAME_ENTRY_ERROR_TITLE"							, MsgType.ID.MSG_TYPE_SYSTEM); }
	}
	public static string MSG_ERROR_WINDOW {
		//エラー
		get { return SolviVik.MsgManager.GetText("MSG_ID_SYS_ERROR_WINDOW"										, MsgType.ID.MSG_TYPE_SYSTEM); }
	}





	//==================================================================
	//		継承メソット
	//==================================================================
	public static AchievementSequence Create() {
		// The constructor assigns instance_ itself, so the discarded new expression still leaves
		// instance set.
		if(instance==null)
			new AchievementSequence();
		
		return instance;
	}
	/// <summary>
	/// 実績画面を閉じる。
	/// </summary>
	public static void Close() {
		if(instance == null) return;
		instance.Close_();
	}//public static void Close()
	public void Close_() {
		// The panel receives SceneEndCallback, so isSceneEnd turns true only when the panel calls
		// back.
		uiList_[nowSequence_].Close(SceneEndCallback);
	}
	public static void Destroy() {
		if(instance == null) return;
		instance.Destroy_();
	}
	private void Destroy_() {
		sequenceState_ = STATE.NULL;
		nowSequence_ = SEQUENCE.NULL;
		eventInvalidPanel_ = null;
		uiAchievement_ = null;
		uiList_.Clear();
		
		// Once this is null, the null-checked static methods do nothing, and a later Create builds
		// a new instance that runs Init_ again.
		instance_ = null;
	}







	public static void Init() {
		if(instance == null) return;
		instance.Init_();
	}
	/// <summary>
	/// A fresh dictionary is needed because UpdateInit uses Add, which would throw
	/// ArgumentException on duplicate keys if the entries from an earlier run were kept.
	/// </summary>
	private void Init_() {
		
		// 画面リストの生成

		uiList_ = new Dictionary<SEQUENCE, UIAchievement_Base>();


		// ステートの初期化
		sequenceState_ = STATE.INIT;
	}//private void Init_()





	//==================================================================
	//		ステートマシン
	//==================================================================
	//-------------------------------------------------------
	// 実行
	//-------------------------------------------------------
	/// <summary>
	///  ステート実行中の処理 
	/// </summary>
	public static void Update() {
		if(instance == null) return;
		instance.Update_();
	}



	private void Update_() {
		switch( sequenceState_ ) {
		case STATE.INIT : UpdateInit();    break;
		case STATE.PLAY : UpdatePlay();    break;
		}
	}
	private void UpdateInit() {
		// GameObject.Find returns null when no active object has this name, and then .transform
		// throws.
		uiAchievement_ = GameObject.Find("UIAchievement").transform;
		// The NULL key maps to a null panel, so indexing with SEQUENCE.NULL yields null instead of
		// throwing.
		uiList_.Add(SEQUENCE.NULL,                     null);
		uiList_.Add(SEQUENCE.ACHIEVEMENT_NORMAL,       uiAchievement_.FindChild("UINormalAchievement")  .GetComponent<UINormalAchievement>());
		uiList_.Add(SEQUENCE.ACHIEVEMENT_TUTORIAL,     uiAchievement_.FindChild("UITutorialAchievement").GetComponent<UITutorialAchievement>());


		
		nowSequence_ = SEQUENCE.ACHIEVEMENT_NORMAL;
		

		eventInvalidPanel_ = GameObject.Find("panelXX_EventBlocker").GetComponent<UIEventInvalidPanel>();
		// The state moves to PLAY before the panel's Create runs, so these lookups happen once per
		// Init and not on every frame.
		sequenceState_     = STATE.PLAY;
		uiList_[nowSequence_].Create();
	}

	private void UpdatePlay() {
		switch (nowSequence_) {
		case SEQUENCE.ACHIEVEMENT_NORMAL :
			break;
		case SEQUENCE.ACHIEVEMENT_TUTORIAL :
			break;
		}
	}
	//==================================================================
	//		UI関連
	//==================================================================
	//-------------------------------------------------------
	// UIタッチ許可
	//-------------------------------------------------------
	/// <summary>
	///  UI 全タッチ許可( DEPTH : BG - 1 以下 )
	/// </summary>
	public static void PermitAll() {
		// PermitAll swaps the two float arguments used by PermitCommonUI and BlockAll, and it
		// needs eventInvalidPanel_ from UpdateInit.
		instance.eventInvalidPanel_.EventBlock( UIDepth.PANEL.BG -1, 0.8f, 0f, 15 );
	}//public static void PermitAll()

	


	/// <summary>
	///  共通 UI タッチ許可( DEPTH : BG - 1 以上 )
	/// </summary>
	public static void PermitCommonUI() {
		instance.eventInvalidPanel_.EventBlock( UIDepth.PANEL.UI - 1, 0f, 0.8f, 15 );
	}//public static void PermitCommonUI()



	/// <summary>
	///  UI 全タッチ禁止
	/// </summary>
	public static void BlockAll() {
		// BlockAll uses the depth one above UI, while PermitCommonUI uses the depth one below it.
		instance.eventInvalidPanel_.EventBlock( UIDepth.PANEL.UI + 1, 0f, 0.8f, 15 );
	}//public static void BlockAll()




	private static AchievementSequence instance {
		get { return instance_; }
	}



	#region	メソット
	//[C#] コンストラクタを手動で用意する場合は以下
	private AchievementSequence() {
		// instance_ is assigned before Init, so Init's null check passes and Init_ runs on this
		// object.
		instance_ = this;
		Init();
	}//private AchievementSequence()



	private void SceneEndCallback() {
		// This is the only place that sets isSceneEnd_, and this class never resets it to false
		// while the instance lives.
		isSceneEnd_ = true;
	}


	//コールバック用
	public static IEnumerator WaitForSeconds(float _second, EventDelegate.Callback _callback) {
		// This method returns an IEnumerator, so it must be started as a coroutine, and the
		// callback runs after the scaled-time wait.
		yield return new WaitForSeconds(_second);
		_callback();
	}//public static IEnumerator WaitForSeconds(float _second, EventDelegate.Callback _callback) {
	public static IEnumerator WaitForFrame(int _frame, EventDelegate.Callback _callback) {
		// If _frame is 0 or negative, the loop is skipped and the callback runs on the first step;
		// with _frame 3, the coroutine yields three frames and then calls back.
		int frame = 0;
		while(frame < _frame) {
			yield return 0;
			frame++;
		}
		
		_callback();
	}//public static IEnumerator WaitForFrame(int _frame, EventDelegate.Callback _callback) {


	#endregion


	#region アクセサ
	public static bool isSceneEnd {
		// This reads through instance without a null check, so it throws after Destroy or before
		// Create.
		get { return instance.isSceneEnd_; }
	}
	public static UIEventInvalidPanel eventInvalidPanel {
		get { return instance.eventInvalidPanel_; }
	}



	#endregion
}
}
