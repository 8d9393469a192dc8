/*
 * Builds the game's friend list from a debug JSON array for testing. The coroutine waits for Work
 * and its friend list and caches it. When a resource event reports completed data, the text is
 * deserialized and each entry becomes a DebugFriendListParam; InitDebugFriendList then clears the
 * list and rebuilds it. Entries form a flat sequence in which a friend entry with a gameID is
 * followed by card entries with an empty gameID, and those cards form that friend's deck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	[Serializable]
	public class DebugFriendWork : DebugMonobehaviourBase
	{
		/// <summary>
		/// Which keys are read depends on gameID: friend entries need playerName, playerRank and
		/// tryStageID, and card entries need cardID, lv, breakCnt and isLeader; the fields for the
		/// other kind keep their defaults.
		/// </summary>
		[Serializable]
		class DebugFriendListParam
		{
			public int id;
			public string gameID;
			public string playerName;
			public int playerRank;
			//カードパラメータ
			public string cardID;
			public int lv;
			public int breakCnt;
			public bool isLeader;
			/// <summary>
			/// Parsed from a stage name string through StageID.NAME_TO_ID.
			/// </summary>
			public StageID.ID tryStageID;

			public DebugFriendListParam(object _o)
			{
				Dictionary<string, object> d = _o as Dictionary<string, object>;
				this.id = (int)ImpOperator.Cast(d["id"]);
				//カード情報をjsonから取得する
				this.gameID = (string)ImpOperator.Cast(d["gameID"]);
				//ゲームIDが空じゃないときは友達情報の登録なのでプレイヤーをセット
				if ( this.gameID != string.Empty ) {
					this.playerName = (string)ImpOperator.Cast(d["playerName"]);
					this.playerRank = (int)ImpOperator.Cast(d["playerRank"]);
					string stageIDstr = (string)ImpOperator.Cast(d["tryStageID"]);
					this.tryStageID = StageID.NAME_TO_ID(stageIDstr);
				}
				else {//空のとき、カードの登録なのでカード情報をセットする
					this.cardID = (string)ImpOperator.Cast(d["cardID"]);
					this.lv = (int)ImpOperator.Cast(d["lv"]);
					this.breakCnt = (int)ImpOperator.Cast(d["breakCnt"]);
					this.isLeader = (bool)ImpOperator.Cast(d["isLeader"]);
				}
			}
		}

		[SerializeField]
				FriendListWork friendList_;
				object json_;
		[SerializeField]
				List<DebugFriendListParam> listParam_;

		void Awake() {
			StartCoroutine(InitCoroutine());
		}

		IEnumerator InitCoroutine()
		{
			while (Work.instance == null || Work.friendList == null) {
				yield return 0;
			}
			this.friendList_ = Work.friendList;
			this.isComplete_ = true;
		}

		void OnResDataEvent(EventBase _e) {
			ResourceData d = (_e.target as ResourceData);
			if (d.isComplete) {
				this.json_ = MiniJSON.Json.Deserialize(d.row as string);
				ParseJSONtoDebugFriendList(); //デシリアライズオブジェクトをDebugFriendListに格納
				InitDebugFriendList(); //DebugFriendListParamでFriendListWorkを初期化する
				isComplete_ = true;
			}
		}

		void ParseJSONtoDebugFriendList() {
			if (this.json_ == null) {
				return;
			}
			//格納先パラメータの初期化
			List<object> checkList = json_ as List<object>;
			this.listParam_ = new List<DebugFriendListParam>();
			//リストに格納
			foreach (object checkObj in checkList) {
				DebugFriendListParam param = new DebugFriendListParam(checkObj);
				this.listParam_.Add(param);
			}
		}

		void InitDebugFriendList() {
			if (friendList_ == null || listParam_ == null) {
				return;
			}

			//初期化
			this.friendList_.Init();
			
			// friend holds the latest friend entry, so each card entry joins the deck of the
			// friend listed above it, and deckIdx counts that friend's cards. For [A, card, leader
			// card, B, card], A gets innerIDs 1 and 2 with idxLeader 1, and B gets innerID 1.
			int deckIdx = 0;
			FriendWork friend = null;
			//フレンドリストを初期化
			foreach (DebugFriendListParam param in listParam_) {
				//ゲームIDとプレイヤー名がセットされているとき、友達を追加する
				if (0 < param.gameID.Length && 0 < param.playerName.Length) {
					friend = new FriendWork();
					friend.Set(param.gameID, param.playerName);
					friend.SetPlayerRank(param.playerRank);
					friend.SetTryStageID(param.tryStageID);
					this.friendList_.AddFriend(friend);
					//データインデックスをリセットする
					deckIdx = 0;
				}
				else {//同時に、リストの追加した友達のデッキデータを入れる
					CardWork card = new CardWork(param.cardID, -1, param.lv, param.breakCnt);
					// innerID is the 1-based position in the deck, while idxLeader below uses the
					// 0-based deckIdx.
					card.SetInnerID( deckIdx + 1 );
					friend.deck.Add(card);

					if (param.isLeader) {
						friend.deck.idxLeader = deckIdx;
					}

					deckIdx++;
				}
			}
		}
	}
}
