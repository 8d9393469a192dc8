/*
 * Holds the state of one quest battle: an enemy field, a player field, the current quest and step
 * data, a BATTLE_STATE value, elapsed time and the battle BGM selection. SetQuest resets
 * everything, loads the quest and the chosen step, and at step 0 loads the player's cards.
 * StartQuestStep then loads that step's enemy cards and moves to STATE_INIT. NextQuestStep
 * advances the step index, resets only the enemy field and reloads the step data. Step lookups and
 * the BGM logic read the shared Work.quest.execData. PlayBattleBGM and StopBattleBGM both call
 * GetBattleBGM, so both can advance the BGM rotation.
 */
using System;
using UnityEngine;

namespace Sollanex {
	[System.Serializable]
	public class BattleWork {
		/** リスト */
		public static readonly SoundID.ID[]		BAT_BGM	= {
			SoundID.ID.BGM_BATTLE_NORMAL_01,
			SoundID.ID.BGM_BATTLE_NORMAL_02,
		};

		public enum BATTLE_STATE {
			STATE_NOP = 0,
			STATE_INIT,
			STATE_PLAY,
			STATE_WIN,
			STATE_LOSE,
			STATE_GIVEUP
		}

		[SerializeField]
		private BattleWorkFieldEnemy	fieldEnemy_;
		[SerializeField]
		private BattleWorkFieldPlayer	fieldPlayer_;
		[SerializeField]
		private BATTLE_STATE			state_;
		
		private QuestParamData			qp_;		// 今回のクエストパラメータ
		private	QuestStepParamData		qsp_;		// 今回のクエストステップパラメータ
		private	int						idxQuestStep_;	// 今回のクエストステップIDX

		// バトルBGM関連
		private int						nowPlayBgmIdx_;
		/// <summary>
		/// Last ID passed to GameSound.PlayBGM; comparing against it lets PlayBattleBGM keep an
		/// already-playing track and only fade it.
		/// </summary>
		private SoundID.ID				prevBgmId_;
		
		[SerializeField]
		private float				time_;
		[SerializeField]
		private int					niceKilled_;

		// 仮措置
		[SerializeField]
		private float					speed_ = 1f;	//	戦闘時間の倍率

		/// <summary>
		/// The fields are created before Init because Init calls their Init methods.
		/// </summary>
		public BattleWork() {
			fieldEnemy_		= new BattleWorkFieldEnemy();
			fieldPlayer_	= new BattleWorkFieldPlayer();
			Init();
		}

		/// <summary>
		/// バトル初期化
		/// </summary>
		public void Init() {
			fieldEnemy.Init();
			fieldPlayer.Init();
			state_			= BATTLE_STATE.STATE_NOP;

			qp_				= null;
			qsp_			= null;
			// -1 means no step is selected; while qp_ is null, isEndQuestStep reports true
			// whatever this holds.
			idxQuestStep_	= -1;
			
			time_			= 0;
			niceKilled_		= 0;
		}

		/// <summary>
		/// バトルセット
		/// </summary>
		public void SetQuest(QuestID.ID _questID, int _idxQuestStep) {

			//　検証中動作を安定させるため一度フィールドをリセットする
			Init();	

			qp_				= QuestDataManager.GetQuestData(_questID);
			// The step ID comes from questStartData's list unless that data is null, in which case
			// the quest data's own list is used; SetNextStep only ever reads questStartData.
			if(true==Work.quest.execData.questStartData.isNull) {
				qsp_				= QuestDataManager.GetStepData( qp_.stepIDList[_idxQuestStep] );
			} else {
				qsp_				= QuestDataManager.GetStepData( Work.quest.execData.questStartData.stepIDList[_idxQuestStep] );
			}
			idxQuestStep_	= _idxQuestStep;

			// Player cards are loaded only for step 0, taken from the exec deck data if present,
			// otherwise from a cloned bag deck.
			if( idxQuestStep_ == 0 )
			{
				if(true == Work.quest.execData.deckData.isNull) {
					fieldPlayer.SetCard(Work.bag.GetCloneDeck());
				} else {
					fieldPlayer.SetCard(Work.quest.execData.deckData);
				}
				//	それ以外はロード時に設定するので、ここではなにもしない。
			}
		}

		/// <summary>
		/// クエスト：バトルセット：次のステップへ
		/// </summary>
		private void SetNextStep() {
			if(qp_ == null) {
				return;
			}
			
			// The index stops at the last step: with stepCount 3 it goes 0→1→2→2, so a further
			// call reloads the same step's data.
			if(idxQuestStep_ < Work.quest.execData.questStartData.stepCount-1) {
				idxQuestStep_++;
			}else{
				// クエスト終了
			}
			
			// Only the enemy field is reset, so the player's cards carry their state into the next
			// step.
			fieldEnemy.Init();
			state_			= BATTLE_STATE.STATE_NOP;
			
			//　バトルセット
			qsp_			= QuestDataManager.GetStepData( Work.quest.execData.questStartData.stepIDList[idxQuestStep_] );
		}

		/// <summary>
		/// ステップ開始
		/// </summary>
		public void StartQuestStep() {
			if(qp_ == null) {
				// With no quest set, step 0 of TEST_QUEST_1 is loaded so that qsp_ is not null on
				// the next line.
				SetQuest( QuestID.ID.TEST_QUEST_1, 0);
			}

			fieldEnemy.SetCard(qsp_);
			Work.quest.execData.logConverter.AddStep( Work.quest.execData.execStep );
			state_			= BATTLE_STATE.STATE_INIT;
		}
		
		/// <summary>
		/// 次のクエストステップへ
		/// </summary>
		public void NextQuestStep() {
			SetNextStep();
		}
		
		/// <summary>
		/// クエスト最終ステップ？
		/// </summary>
		public bool isEndQuestStep {
			get {
				if(qp_!=null) {
					return idxQuestStep_ >= Work.quest.execData.questStartData.stepCount-1;
				} else {
					return true;
				}
			}
		}

		public BattleWorkFieldEnemy fieldEnemy {
			get {
				return fieldEnemy_;
			}
		}

		public BattleWorkFieldPlayer fieldPlayer {
			get {
				return fieldPlayer_;
			}
		}

		public BATTLE_STATE state {
			get {
				return state_;
			}
			set {
				state_ = value;
			}
		}
		
		public QuestParamData qp {
			get {
				return qp_;
			}
		}
		
		public QuestStepParamData qsp {
			get {
				return qsp_;
			}
		}
		
		public int idxQuestStep {
			get {
				return idxQuestStep_;
			}
		}

		public float speed {
			get { return speed_; }
			set { speed_ = value; }
		}

		public string GetStepInfoString() {
			// execStep is zero-based and the shown number is capped at the list size, e.g.
			// execStep 3 with 3 steps gives "Step 3/3".
			int num = Work.quest.execData.execStep + 1;
			if(num > qp.stepIDList.Count) { num = qp.stepIDList.Count; }
			return "Step "+num+"/"+qp.stepIDList.Count;
		}


		/// <summary>
		/// 指定したステートかどうかチェックする
		/// </summary>
		public bool IsState(BATTLE_STATE _state) {
			return state_.Equals(_state);
		}

		private SoundID.ID GetBattleBGM(){
			SoundID.ID bgmId		= SoundID.ID.SOUND_ID_NULL;

			// nowPlayBgmIdx_ is not reset by Init and starts at 0, so with two entries the first
			// step-0 call picks index 1, the next picks 0, and so on. Every call made during step
			// 0 advances it, including calls from StopBattleBGM.
			if( Work.quest.execData.execStep == 0 )
			{
				nowPlayBgmIdx_++;
				if ( nowPlayBgmIdx_ >= BAT_BGM.Length) 
				{
					nowPlayBgmIdx_ = 0;
				} 
			}
			bgmId= BAT_BGM[nowPlayBgmIdx_];

			QuestStepParamData qsp=Work.quest.execData.GetNowStepParam();
			// A non-null step-specific btlBgmID replaces the rotated track.
			if(qsp == null)
				return bgmId;

			//特殊バトルBGMチェック
			if( qsp.btlBgmID != SoundID.ID.SOUND_ID_NULL )
			{
				bgmId		= qsp.btlBgmID;
			}
			
			return bgmId;
		}

		//　バトルBGM再生制御
		public void PlayBattleBGM()
		{
			SoundID.ID bgmId		= GetBattleBGM();

			//_01から_02へ切り替わる場合など、BGM切り替え前に状態を更新する。
			if( prevBgmId_ != bgmId && bgmId != SoundID.ID.SOUND_ID_NULL )
			{
				//曲が変わっていたらかける
				prevBgmId_	= bgmId;
				GameSound.PlayBGM( prevBgmId_, 0);
			}
			else
			{
				GameSound.FadeBGM(0.5f, 1f, 1f);
			}
		}

		//　バトルBGM停止制御
		public void StopBattleBGM()
		{
			// The music is stopped only when the next BGM differs from the one playing and
			// execStep is still below the quest's step count; in all other cases it is faded
			// instead.
			if( prevBgmId_ != GetBattleBGM()	//	前回再生中のBGM != 今BGM
				&& Work.quest.execData.execStep < Work.battle.qp.stepIDList.Count) 
			{
				//　ステップ切り替えTIME
				GameSound.StopBGM_ByConfig(1.0f);
			}
			else
			{
				GameSound.FadeBGM(1f, 0.5f, 1f);
			}
		}

		/// <summary>
		/// 全滅チェック
		/// </summary>
		public bool isEnd {
			get {
				// The battle is over as soon as either side has no card left alive.
				return fieldEnemy.isAllDead || fieldPlayer.isAllDead;
			}
		}

		/// <summary>
		/// ダメージ表示中の全滅チェック
		/// </summary>
		public bool isShowEnd {
			get {
				// Same check as isEnd, but on the death flags used while damage is still being
				// shown.
				return fieldEnemy.isAllShowDead || fieldPlayer.isAllShowDead;
			}
		}

		public void IncTime() {
			// Adds the raw frame delta; speed_ does not scale this value.
			time_ += Time.deltaTime;
		}
		
		/// <summary>
		/// クローンを複製する
		/// </summary>
		public virtual System.Object Clone() {
			// MemberwiseClone leaves qp_ and qsp_ shared with the original. The two fields are
			// then replaced by their own Clone results, so the copy does not share those field
			// objects.
			BattleWork clone = (BattleWork)this.MemberwiseClone();
			clone.fieldEnemy_	= (BattleWorkFieldEnemy)fieldEnemy_.Clone();
			clone.fieldPlayer_	= (BattleWorkFieldPlayer)fieldPlayer_.Clone();
			return clone;
		}

		public int niceKilled {
			get {return niceKilled_;}
			set {niceKilled_ = value;}
		}

		public float time {
			get { return time_; }
		}
	}

}
