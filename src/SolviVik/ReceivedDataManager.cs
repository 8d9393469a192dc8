/*
 * Turns a raw server response object (a BaseReceiver subclass) into the typed result object the
 * caller asks for. Convert wraps the receiver, and assigning the wrapper to a result type such as
 * ReceivedQuestStartData runs the matching implicit operator, which casts the stored receiver back
 * to its concrete receiver type with as. Each operator first checks isError and, if it is set,
 * returns a result built only from the error; otherwise it copies fields into item, card or friend
 * work objects and hands them to the result's SetData. Several operators share one item
 * conversion: entries are read up to a CATE_NULL category, card entries get CATE_CARD directly,
 * and other categories go through IDX_TO_ID.
 */
using System;
using System.Collections.Generic;
using Sollanex;	// ItemData

namespace SolviVik
{
	/// <summary>
	/// 受信データ管理クラス
	/// </summary>
	public class ReceivedDataManager
	{
		#region メンバ変数
		/// <summary>
		/// 受信データ基底クラス
		/// </summary>
		private BaseReceiver receiver;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_receiver"></param>
		private ReceivedDataManager(BaseReceiver _receiver)
		{
			// The wrapped receiver is the only state; the conversions read it and never replace
			// it.
			this.receiver = _receiver;
		}
		#endregion

		#region メソッド
		/// <summary>
		/// 変換（受信データ基底からこのクラスに変換するためのファクトリメソッド）
		/// </summary>
		/// <param name="_receiver"></param>
		/// <returns></returns>
		public static ReceivedDataManager Convert(BaseReceiver _receiver)
		{
			// This is the only way to create an instance, since the constructor is private; no
			// type check happens here, so the caller must convert to the result type that matches
			// the receiver passed in.
			return new ReceivedDataManager(_receiver);
		}
		#endregion

		#region キャストオーバーライド
		/// <summary>
		/// Questスタート変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedQuestStartData(ReceivedDataManager _rdm)
		{
			QuestStartReceiver baseData = _rdm.receiver as QuestStartReceiver;
			// On error, the result is built from the error alone and none of the parsing below
			// runs.
			if (baseData.isError)
			{
				return new ReceivedQuestStartData(baseData.error);
			}

			string dataId = string.Empty;		// クエストデータID
			int costValue = 0;					// クエスト開始時に消費するアイテム（魔力）の量
			string costItemId = string.Empty;	// クエスト開始時に消費するアイテム（魔力）のID
			List<string> stepIdList = new List<string>();	// クエストIDの流れ
	
			dataId = baseData.questDataID;

			// Only the first cost is taken before the loop exits; with no costs, the value stays 0
			// and the item ID stays empty.
			foreach (QuestCost cost in baseData.costs)
			{
				costValue = cost.costValue;
				costItemId = cost.costItemID;
				break;
			}

			// Step IDs keep their received order, giving the sequence of steps for the quest.
			foreach (QuestStep step in baseData.steps){
				stepIdList.Add(step.stepID);
			}

			ReceivedQuestStartData _rsqd = new ReceivedQuestStartData();
			_rsqd.SetData(dataId, costValue, costItemId, stepIdList);
			return _rsqd;
		}

		/// <summary>
		/// Questエンド変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedQuestEndData(ReceivedDataManager _rdm)
		{
			QuestEndReceiver baseData = _rdm.receiver as QuestEndReceiver;
			if (baseData.isError)
			{
				return new ReceivedQuestEndData(baseData.error);
			}

			List<int> rewardQuestRankInnerIdList = new List<int>();				// クエストランクリワードInnerIDリスト
			List<int> rewardBattleInnerIdList = new List<int>();					// クエスト戦闘リワードInnerIDリスト
			List<ItemData> rewardBattleItemList = new List<ItemData>();			// クエスト戦闘リワードリスト
			List<ItemData> rewardItemList = new List<ItemData>();					// クエストリワードリスト

			// Reading stops at the first entry whose cate equals CATE_NULL, so that entry acts as
			// an end marker and later entries are dropped; for example, entries with categories
			// card, X, CATE_NULL, Y yield two items.
			foreach (ItemDataConverter rankReward in baseData.questRankRewards){
				if (rankReward.cate == (int)ItemCategoryType.ID.CATE_NULL) { break; }

				ItemData tmpItemData = new ItemData();
				// The raw cate is compared with the CATE_CARD value itself, and a match sets
				// CATE_CARD directly; any other cate is treated as an index and mapped through
				// IDX_TO_ID. The last two Set arguments are 0 in every call in this class.
				if (rankReward.cate == (int)ItemCategoryType.ID.CATE_CARD) {	//cardはcateが8、扱いは９
					tmpItemData.Set(Sollanex.ItemCategoryType.ID.CATE_CARD,rankReward.itemID,rankReward.num,0,0);
				} else {
					tmpItemData.Set(ItemCategoryType.IDX_TO_ID(rankReward.cate),rankReward.itemID,rankReward.num,0,0);
				}
				// Items and innerIDs are appended together, so index i in the item list pairs with
				// index i in the innerID list.
				rewardItemList.Add(tmpItemData);
				rewardQuestRankInnerIdList.Add(rankReward.innerID);
			}

			// Clear rewards are appended after the rank rewards into the same item list and the
			// same innerID list, so the pairing by index holds across both loops.
			foreach (ItemDataConverter clearReward in baseData.questClearRewards){
				if (clearReward.cate == (int)ItemCategoryType.ID.CATE_NULL) { break; }

				ItemData tmpItemData = new ItemData();
				if (clearReward.cate == (int)ItemCategoryType.ID.CATE_CARD) {	//cardはcateが8、扱いは９
					tmpItemData.Set(Sollanex.ItemCategoryType.ID.CATE_CARD,clearReward.itemID,clearReward.num,0,0);
				} else {
					tmpItemData.Set(ItemCategoryType.IDX_TO_ID(clearReward.cate),clearReward.itemID,clearReward.num,0,0);
				}
				rewardItemList.Add(tmpItemData);
				rewardQuestRankInnerIdList.Add(clearReward.innerID);
			}

			// Battle rewards go into their own pair of lists, separate from the rank and clear
			// rewards, with the same end marker and category mapping.
			foreach (ItemDataConverter battleReward in baseData.questBattleRewards){
				if (battleReward.cate == (int)ItemCategoryType.ID.CATE_NULL) { break; }

				ItemData tmpItemData = new ItemData();
				if (battleReward.cate == (int)ItemCategoryType.ID.CATE_CARD) {	//cardはcateが8、扱いは９
					tmpItemData.Set(Sollanex.ItemCategoryType.ID.CATE_CARD,battleReward.itemID,battleReward.num,0,0);
				} else {
					tmpItemData.Set(ItemCategoryType.IDX_TO_ID(battleReward.cate),battleReward.itemID,battleReward.num,0,0);
				}
				rewardBattleItemList.Add(tmpItemData);
				rewardBattleInnerIdList.Add(battleReward.innerID);
			}

			ReceivedQuestEndData _reqd = new ReceivedQuestEndData();
			_reqd.SetData(rewardItemList, rewardQuestRankInnerIdList, rewardBattleItemList, rewardBattleInnerIdList);

			return _reqd;
		}

		/// <summary>
		/// Summon変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedSummonData(ReceivedDataManager _rdm)
		{
			SummonReceiver baseData = _rdm.receiver as SummonReceiver;
			if (baseData.isError)
			{
				return new ReceivedSummonData(baseData.error);
			}

			List<ItemData> itemCollectList = new List<ItemData>();			// 回収カード管理リスト
			List<ItemData> itemAddList = new List<ItemData>();				// 追加カード管理リスト
			// Maps each converted item object to its innerID for both collected and added entries;
			// Dictionary.Add throws if a key that compares equal to one already present is added.
			Dictionary<ItemData, int> innerIdDic = new Dictionary<ItemData, int>();				// InnerIDリスト

			ItemData tmpItemData;

			// Collected entries are read up to a CATE_NULL end marker, using the same card and
			// IDX_TO_ID mapping as the quest-end rewards.
			foreach (ItemDataConverter itemConverData in baseData.collect){
				if (itemConverData.cate == (int)ItemCategoryType.ID.CATE_NULL) { break; }
				tmpItemData = new ItemData();
				if (itemConverData.cate == (int)ItemCategoryType.ID.CATE_CARD) {	//cardはcateが8、扱いは９
					tmpItemData.Set(Sollanex.ItemCategoryType.ID.CATE_CARD,itemConverData.itemID,itemConverData.num,0,0);
				} else {
					tmpItemData.Set(ItemCategoryType.IDX_TO_ID(itemConverData.cate),itemConverData.itemID,itemConverData.num,0,0);
				}
				itemCollectList.Add(tmpItemData);
				innerIdDic.Add(tmpItemData, itemConverData.innerID);
			}

			// Added entries are read the same way into their own list but share the innerID
			// dictionary with the collected ones.
			foreach (ItemDataConverter itemConverData in baseData.add){
				if (itemConverData.cate == (int)ItemCategoryType.ID.CATE_NULL) { break; }
				tmpItemData = new ItemData();
				if (itemConverData.cate == (int)ItemCategoryType.ID.CATE_CARD) {	//cardはcateが8、扱いは９
					tmpItemData.Set(Sollanex.ItemCategoryType.ID.CATE_CARD,itemConverData.itemID,itemConverData.num,0,0);
				} else {
					tmpItemData.Set(ItemCategoryType.IDX_TO_ID(itemConverData.cate),itemConverData.itemID,itemConverData.num,0,0);
				}
				itemAddList.Add(tmpItemData);
				innerIdDic.Add(tmpItemData, itemConverData.innerID);
			}

			ReceivedSummonData _rsd = new ReceivedSummonData();
			_rsd.SetData(itemCollectList, itemAddList, innerIdDic);

			return _rsd;
		}

		/// <summary>
		/// Friend検索変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedFriendSearchData(ReceivedDataManager _rdm)
		{
			FriendSearchReceiver baseData = _rdm.receiver as FriendSearchReceiver;
			if (baseData.isError)
			{
				return new ReceivedFriendSearchData(baseData.error);
			}

			// レベルをセットする
			ExpWork expWork = new ExpWork();
			// Init is called before Calc; Calc works out the rank from the friend's exp, and that
			// rank is passed to SetPlayerRank below.
			expWork.Init();
			expWork.Calc(baseData.friend.exp);	// レベル含めてすべて算出してくれる

			// カードをセットする
			Sollanex.CardWork card = new Sollanex.CardWork();
			// The friend's leader card is built from the received leader data and is the one card
			// this conversion adds to the deck.
			card.FromRecvParam(baseData.friend.leader);

			// フレンドをセットする
			FriendWork friend = new FriendWork();
			friend.Init();
			friend.Set(baseData.friend.id, baseData.friend.name);
			friend.SetPlayerRank(expWork.rank);
			// mainProgress arrives as a stage name and is turned into a stage ID with NAME_TO_ID.
			friend.SetTryStageID(Sollanex.StageID.NAME_TO_ID(baseData.friend.mainProgress));
			friend.deck.Add(card);
			// Leader index 0 selects the first card in the deck.
			friend.deck.idxLeader = 0;

			ReceivedFriendSearchData _rfsd = new ReceivedFriendSearchData();
			_rfsd.SetData(friend);
			return _rfsd;
		}

		/// <summary>
		/// Friend申請変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedFriendApplyData(ReceivedDataManager _rdm)
		{
			FriendApplyReceiver baseData = _rdm.receiver as FriendApplyReceiver;
			if (baseData.isError)
			{
				return new ReceivedFriendApplyData(baseData.error);
			}

			ReceivedFriendApplyData _rfid = new ReceivedFriendApplyData();
			// A successful apply carries no payload, so SetData takes no arguments; the
			// achievement and like conversions below follow the same pattern.
			_rfid.SetData();
			return _rfid;
        }

		/// <summary>
		/// メッセージ情報取得変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedMessageData(ReceivedDataManager _rdm)
		{
			GetMessageReceiver baseData = _rdm.receiver as GetMessageReceiver;
			if (baseData.isError)
			{
				return new ReceivedMessageData(baseData.error);
			}

			// 通知情報をセットする
			List<Sollanex.MsgWindowData> msgList = new List<Sollanex.MsgWindowData>();
			// A null message list yields an empty list; each message becomes a MsgWindowData
			// filled by FromRecvParam.
			if (baseData.messages != null)
			{
				foreach (var item in baseData.messages)
				{
					Sollanex.MsgWindowData mwd = new Sollanex.MsgWindowData();
					mwd.FromRecvParam(item);

					msgList.Add(mwd);
				}
			}

			ReceivedMessageData _rgd = new ReceivedMessageData();
			_rgd.SetData(msgList);
			return _rgd;
		}

		/// <summary>
		/// メッセージ情報実行変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedMessageExecuteData(ReceivedDataManager _rdm)
		{
			MessageExecuteReceiver baseData = _rdm.receiver as MessageExecuteReceiver;
			if (baseData.isError)
			{
				return new ReceivedMessageExecuteData(baseData.error);
			}

			// 通知情報をセットする
			List<Sollanex.MsgWindowData> msgList = new List<Sollanex.MsgWindowData>();
			// Same message handling as the message-get conversion above: null gives an empty list.
			if (baseData.messages != null)
			{
				foreach (var item in baseData.messages)
				{
					Sollanex.MsgWindowData mwd = new Sollanex.MsgWindowData();
					mwd.FromRecvParam(item);

					msgList.Add(mwd);
				}
			}

			// 取得アイテム情報をセットする
			List<Sollanex.CardWork_Base> getItemList = new List<Sollanex.CardWork_Base>();
			// A null item list yields an empty list; otherwise cards become CardWork and
			// everything else ItemWork, and both go into one list of their shared base type.
			if (baseData.getItems != null)
			{
				foreach (var item in baseData.getItems)
				{
					// Unlike the reward loops, this check maps cate through IDX_TO_ID before
					// comparing with CATE_CARD, and there is no CATE_NULL end marker here.
					if (ItemCategoryType.IDX_TO_ID(item.cate) == ItemCategoryType.ID.CATE_CARD)
					{
						Sollanex.CardWork card = new Sollanex.CardWork();
						card.FromRecvParam(item);

						getItemList.Add(card);
					}
					else
					{
						Sollanex.ItemWork itemData = new Sollanex.ItemWork();
						itemData.FromRecvParam(item);

						getItemList.Add(itemData);
					}
				}
			}

			ReceivedMessageExecuteData _rgd = new ReceivedMessageExecuteData();
			_rgd.SetData(msgList, getItemList);
			return _rgd;
		}

		/// <summary>
		/// Friendリスト変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedFriendListData(ReceivedDataManager _rdm)
		{
			FriendListReceiver baseData = _rdm.receiver as FriendListReceiver;
			if (baseData.isError)
			{
				return new ReceivedFriendListData(baseData.error);
			}

			// フレンドをセットする
			List<FriendWork> friendList = new List<FriendWork>();
			foreach (var item in baseData.friends)
			{
				FriendWork friend = new FriendWork();
				// true is passed for friend-list entries, while the helper list passes false to
				// the same FromRecvParam.
				friend.FromRecvParam(item, true);

				friendList.Add(friend);
			}

			ReceivedFriendListData _rflsd = new ReceivedFriendListData();
			_rflsd.SetData(friendList);
			return _rflsd;
		}

		/// <summary>
		/// ヘルパーリスト変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedHelperListData(ReceivedDataManager _rdm)
		{
			QuestHelperReceiver baseData = _rdm.receiver as QuestHelperReceiver;
			if (baseData.isError)
			{
				return new ReceivedHelperListData(baseData.error);
			}

			// ヘルパーをセットする
			List<FriendWork> friendList = new List<FriendWork>();
			// A null guest list gives an empty helper list; guests are turned into FriendWork the
			// same way as friends, with false as the second argument.
			if (baseData.guests != null)
			{
				foreach (var item in baseData.guests)
				{
					FriendWork friend = new FriendWork();
					friend.FromRecvParam(item, false);

					friendList.Add(friend);
				}
			}

			ReceivedHelperListData _rflsd = new ReceivedHelperListData();
			_rflsd.SetData(friendList);
			return _rflsd;
		}

		/// <summary>
		/// 実績解除変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedAchievementRewardData(ReceivedDataManager _rdm)
		{
			AchievementRewardReceiver baseData = _rdm.receiver as AchievementRewardReceiver;
			if (baseData.isError)
			{
				return new ReceivedAchievementRewardData(baseData.error);
			}

			ReceivedAchievementRewardData _rard = new ReceivedAchievementRewardData();
			_rard.SetData();
			return _rard;
		}

		/// <summary>
		/// 引き継ぎパス変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedTransferPassData(ReceivedDataManager _rdm)
		{
			GetPassReceiver baseData = _rdm.receiver as GetPassReceiver;
			if (baseData.isError)
			{
				return new ReceivedTransferPassData(baseData.error);
			}

			ReceivedTransferPassData _rtpd = new ReceivedTransferPassData();
			// The transfer pass value is passed to the result unchanged.
			_rtpd.SetData(baseData.pass);
			return _rtpd;
		}

		/// <summary>
		/// フレンド最近情報変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedFriendActivityData(ReceivedDataManager _rdm)
		{
			FriendActivityReceiver baseData = _rdm.receiver as FriendActivityReceiver;
			if (baseData.isError)
			{
				return new ReceivedFriendActivityData(baseData.error);
			}

			// フレンド最近情報をセットする
			List<Sollanex.ActivityWindowData> activityList = new List<Sollanex.ActivityWindowData>();
			// A null activity list yields an empty list; each activity becomes an
			// ActivityWindowData filled by FromRecvParam.
			if (baseData.activities != null)
			{
				foreach (var item in baseData.activities)
				{
					Sollanex.ActivityWindowData data = new Sollanex.ActivityWindowData();
					data.FromRecvParam(item);

					activityList.Add(data);
				}
			}

			ReceivedFriendActivityData _rfad = new ReceivedFriendActivityData();
			_rfad.SetData(activityList);
			return _rfad;
		}

		/// <summary>
		/// いいね送信変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedSendLikeData(ReceivedDataManager _rdm)
		{
			LikeActivityReceiver baseData = _rdm.receiver as LikeActivityReceiver;
			if (baseData.isError)
			{
				return new ReceivedSendLikeData(baseData.error);
			}

			ReceivedSendLikeData _rslkd = new ReceivedSendLikeData();
			_rslkd.SetData();
			return _rslkd;
		}

		/// <summary>
		/// Facebook認証変換
		/// </summary>
		/// <param name="_rdm"></param>
		/// <returns></returns>
		public static implicit operator ReceivedFacebookOauthData(ReceivedDataManager _rdm)
		{
			FacebookOauthReceiver baseData = _rdm.receiver as FacebookOauthReceiver;
			if (baseData.isError)
			{
				return new ReceivedFacebookOauthData(baseData.error);
			}

			// Only the first entry of each reward list is used; when the list is null or empty,
			// the ItemData stays as newly constructed. Here cate always goes through IDX_TO_ID,
			// with no separate card case.
			Sollanex.ItemData authReward = new Sollanex.ItemData();
			if(baseData.authRewards != null && baseData.authRewards.Count > 0){
				authReward.Set(
					ItemCategoryType.IDX_TO_ID(baseData.authRewards[0].cate),
					baseData.authRewards[0].itemID,
					baseData.authRewards[0].num,
					0,
					0);
			}
			// The link reward follows the same rule independently of the auth reward, so either
			// may be filled without the other.
			Sollanex.ItemData linkReward = new Sollanex.ItemData();
			if(baseData.linkRewards != null && baseData.linkRewards.Count > 0){
				linkReward.Set(
					ItemCategoryType.IDX_TO_ID(baseData.linkRewards[0].cate),
					baseData.linkRewards[0].itemID,
					baseData.linkRewards[0].num,
					0,
					0);
			}

			// Both rewards are always passed, whether or not they were filled from received data.
			ReceivedFacebookOauthData _rfcod = new ReceivedFacebookOauthData();
			_rfcod.SetData(authReward, linkReward);
			return _rfcod;
		}
		#endregion
	}
}
