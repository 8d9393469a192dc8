/*
 * Loads a full account snapshot: player data, bag, stack items, decks, achievements, login bonus
 * summary and album, each read from its own key. When Work.instance exists, the parsed data is
 * copied into Work. The player converter, item list and deck list are then set to null. Afterward,
 * loginBonusSummary, bagStr, deckStr, phantoms, stackItems and achievements remain readable.
 */
using System;
using System.Collections.Generic;
using Sollanex;
using SolviVik;

namespace SolviVik
{
	
	public class GetAllDataReceiver : BaseReceiver
	{
		private PlayerDataConverter plConverter_;
		private LoginBonusSummaryConverter loginBonusSummary_;
		private List<ItemDataConverter> items_;
		private List<ItemDataConverter> stackItems_;
		private List<PhantomDataConverter> phantoms_;
		private List<DeckInfoConverter> decks_;
		private List<AchievementDataConverter> achievements_;
		private AlbumDataConverter albumData_;

		// Properties
		public PlayerDataConverter plConverter { get { return plConverter_; } }
		public LoginBonusSummaryConverter loginBonusSummary { get { return this.loginBonusSummary_; } }
		public string deckStr { get; private set; }
		public string bagStr { get; private set; }
		public List<ItemDataConverter> items { get { return items_; } }
		public List<ItemDataConverter> stackItems { get { return stackItems_; } }
		public List<PhantomDataConverter> phantoms { get { return phantoms_; } }
		public List<DeckInfoConverter> decks { get { return decks_; } }
		public List<AchievementDataConverter> achievements { get { return achievements_; } }


		// Constractors
		public GetAllDataReceiver() : base() {
		}
		public GetAllDataReceiver(Dictionary<string, object> _response) : base(_response) {}
		public GetAllDataReceiver(ErrorID.ID _error) : base(_error) {}
		
		
		// Callbacks
		protected override void Parse(Dictionary<string, object> _response)
		{
			SetValueFromServer(_response);
		}

		
		private void SetValueFromServer(Dictionary<string, object> _response)
		{
			string str = string.Empty;
			foreach (var pair in _response)
			{
				str += pair.Key + " : " + pair.Value + "\n";
			}
			
			this.plConverter_ = new PlayerDataConverter(_response);
			
			// カード
			if (_response.ContainsKey("bag"))
			{	// Items
				this.bagStr = (string)_response["bag"];
				if (this.bagStr != null && this.bagStr.Length > 0)
				{
					List<ItemDataConverter> itemlist = DecodeItemList(this.bagStr);
					foreach (ItemDataConverter item in itemlist) {
					}
					// Splits the decoded bag into three outputs: plain items, phantoms and stack
					// items.
					SortItemList(itemlist, out this.items_, out this.phantoms_, out this.stackItems_);
				}
			}
			
			// スタックアイテム
			if (_response.ContainsKey("stack"))
			{
				string stackItemStr = (string)_response["stack"];
				if (stackItemStr != null && stackItemStr.Length > 0) {
					List<ItemDataConverter> stackItemList = DecodeItemList(stackItemStr);
					foreach (ItemDataConverter item in stackItemList) {
					}
					// A non-empty "stack" value replaces the stack items that SortItemList took
					// from the bag.
					this.stackItems_ = stackItemList;
				}
			}
			
			if (_response.ContainsKey("deck"))
			{	// Deck
				this.deckStr = (string)_response["deck"];
				// deckStr keeps the raw text and decks_ holds the parsed list.
				this.decks_ = DeckInfoConverter.ConvertList(this.deckStr);
			}
			
			if (_response.ContainsKey("achievements")) {
				string achievementsjson_ = (string)_response["achievements"];
				this.achievements_ = AchievementDataConverter.Convert(achievementsjson_);
			}
			
			// ログインボーナスサマリ
			if(_response.ContainsKey("loginBonusSummary")){
				string presentjson = (string)_response["loginBonusSummary"];
				this.loginBonusSummary_ = new LoginBonusSummaryConverter(presentjson);
			}

			if(_response.ContainsKey("album")){
				string albumjson = (string)_response["album"];
				this.albumData_ = new AlbumDataConverter(albumjson);
			}

			// The copy into Work runs only when Work.instance is set. Otherwise every parsed list
			// stays on the receiver.
			if (Work.instance != null){
				// SetWork must come before Destroy, because the converter is dropped right after.
				this.plConverter.SetWork();
				this.plConverter.Destroy();
				this.plConverter_ = null;

				// This block expects items, phantoms, decks, stack items and achievements to have
				// been set from their keys earlier in this method.
				Work.bag.FromRecvItemList(this.items);
				Work.bag.FromRecvPhantomList(this.phantoms);
				this.items.Clear();
				this.items_ = null;

				// Album data goes to Work only when the "album" key was present.
				if(this.albumData_ != null){
					this.albumData_.SetWork();
				}

				foreach (DeckInfoConverter deck in this.decks_)
				{
					Work.bag.FromDeckInfoConverter(deck);
				}

				foreach (ItemDataConverter data in this.stackItems_)
				{	// スタックアイテムセット
					// Each stack item's count is written by its itemID. A later entry with the
					// same itemID sets that count again.
					Work.stackItem.SetNum(data.itemID, data.num);
				}
				
				foreach (AchievementDataConverter ach in this.achievements_) {
					Work.trophy.FromRecvParam(ach);
				}
				
				// The deck list is emptied only after every deck has been passed to the bag.
				this.decks_.Clear();
				this.decks_ = null;
			}
		}
	}
}
