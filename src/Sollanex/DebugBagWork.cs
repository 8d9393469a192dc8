/*
 * Mirrors the game's bag into the inspector and can rebuild it from a JSON card list for
 * debugging. Awake's coroutine waits frame by frame until Work and its bag exist, then caches the
 * bag, calls its DebugInit and sets isComplete_. When a resource event reports completed data, the
 * text is deserialized with MiniJSON and each array entry becomes a DebugBagCardParam.
 * InitDebugBag then resets the bag and refills it card by card, marking album entries and
 * assigning decks and leaders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	[Serializable]
	public class DebugBagWork : DebugMonobehaviourBase
	{
		[Serializable]
		class DebugBagCardParam
		{
			public int id;
			public string cardID;
			public int lv;
			public int breakCnt;
			public int deckset;
			public bool isLeader;

			/// <summary>
			/// Every key is read by direct dictionary indexing, so each JSON object must carry all
			/// six keys.
			/// </summary>
			public DebugBagCardParam(object _o)
			{
				Dictionary<string, object> d = _o as Dictionary<string, object>;
				this.id = (int)ImpOperator.Cast(d["id"]);
				this.cardID = (string)ImpOperator.Cast(d["cardID"]);
				this.lv = (int)ImpOperator.Cast(d["lv"]);
				this.breakCnt = (int)ImpOperator.Cast(d["breakCnt"]);
				this.deckset = (int)ImpOperator.Cast(d["deckset"]);
				this.isLeader = (bool)ImpOperator.Cast(d["isLeader"]);
			}
		}

		[SerializeField]
				BagWork bag_;
				/// <summary>
				/// Holds the raw MiniJSON result, expected to be a list of dictionaries; it is not
				/// serialized and only passes data from deserializing to parsing.
				/// </summary>
				object json_;
		[SerializeField]
				List<DebugBagCardParam> listParam_;


		void Awake() {
			StartCoroutine(InitCoroutine());
		}

		IEnumerator InitCoroutine() {
			while (Work.instance == null || Work.bag == null) {
				yield return 0;
			}
			this.bag_ = Work.bag;
			bag_.DebugInit();

			this.isComplete_ = true;
		}

		void OnResDataEvent(EventBase _e) {
			ResourceData d = (_e.target as ResourceData);
			if (d.isComplete) {
				this.json_ = MiniJSON.Json.Deserialize(d.row as string);
				ParseJSONtoDebugBag(); //デシリアライズオブジェクトをBagDebugParamに格納
				InitDebugBag(); //BagDebugParamでBagWorkを初期化する
				isComplete_ = true;
			}
		}

		void ParseJSONtoDebugBag() {
			if (this.json_ == null) {
				return;
			}
			List<object> checkList = json_ as List<object>;
			this.listParam_ = new List<DebugBagCardParam>();
			foreach (object checkObj in checkList) {
				DebugBagCardParam param = new DebugBagCardParam(checkObj);
				this.listParam_.Add(param);
			}
		}

		void InitDebugBag() {
			if (bag_ == null || listParam_ == null) {
				return;
			}

			//初期化
			this.bag_.Init();
			foreach (DebugBagCardParam param in listParam_) {
				CardWork_Base card = null;

				card = new CardWork(param.cardID, -1, param.lv, param.breakCnt);
				this.bag_.Add(card);
				//バッグに追加したカードを図鑑のステートを「入手済み」にする
				if (card.cate.Equals(ItemCategoryType.ID.CATE_CARD)) {
					Work.album.SetState(card.id, AlbumWork.STATE.OBTAINING);
				}

				//デバッグ用デッキをセット
				if (0 < param.deckset) {
					// deckset is 1-based, and 0 or below means the card joins no deck; deckset 2
					// puts the card in deck index 1.
					int deckIdx = param.deckset - 1;
					this.bag_.AddDeck(card.innerID, deckIdx);

					//リーダーカードをセット
					DeckWork deck = this.bag_.GetDeck(deckIdx);
					if (param.isLeader) {
						// Find runs after AddDeck so the card's innerID is already in the deck,
						// and its position there becomes the leader index.
						deck.idxLeader = deck.Find(card.innerID);
					}
				}
			}
			this.bag_.DebugInit();
		}
	}
}
