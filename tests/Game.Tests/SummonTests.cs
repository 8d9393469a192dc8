using System.Collections.Generic;
using System.Linq;
using Sollanex;
using SolviVik;
using Xunit;
using GameServer;

namespace Game.Tests
{
	// The summon job as the summon screen drives it (SummonBtn, SubUISummonDemo), against the
	// server stand-in.
	[Collection( "game" )]
	public class SummonTests
	{
		const string RARE = "SMN_ID_RARE_10201_001";

		readonly BootedGame game_;
		public SummonTests( BootedGame _game ) { game_ = _game; }

		// Sets the player's crystals on the server (all free) and reloads Work with GET_ALL.
		SummonParamData SetCrystals( int _num )
		{
			game_.user.stack[MasterData.ITEM_ID_CRYSTAL_FREE] = _num;
			game_.user.stack[MasterData.ITEM_ID_CRYSTAL_TOLL] = 0;
			CardEditTests.Call( game_, _cb => NetworkManager.Request_GetAll( _cb ) );
			return SummonDataManager.GetSummonParam( RARE );
		}

		// A mass summon (SummonBtn.SwitchSummonDemo2_10): the screen's checks pass, then
		// Work.summon.SummonRequest; the demo waits for isFinished and shows summonedItemList. The
		// new cards are in the bag and the album, the crystals are spent.
		[Fact]
		public void SummonBringsNewCardsForItsCost()
		{
			SummonParamData _param = SetCrystals( 50 );
			Assert.True( ItemManager.IsCalcEx( _param.costItemCate, _param.costItemID, -_param.costNum * 3 ) );
			Assert.True( Work.bag.isLessThanBagCountLimitx );
			int _cards = Work.bag.cardCount;
			Dictionary<string, long> _album = new Dictionary<string, long>( Work.album.dicAlbum );

			Work.summon.SummonRequest( RARE, 3 );
			Assert.False( Work.summon.isFinished );
			Assert.True( game_.Run( () => Work.summon.isFinished ) );
			ReceivedSummonData _data = Work.summon.summonData;
			Assert.Equal( 3, _data.summonedItemList.Count );
			Assert.Equal( _cards + 3, Work.bag.cardCount );
			foreach( ItemData _item in _data.summonedItemList )
			{
				Assert.Equal( _item.idName, Work.bag.Find( _data.innerIDDic[_item] ).id );
				Assert.Equal( game_.user.album[_item.idName], Work.album.dicAlbum[_item.idName] );
			}
			long _added = 0;
			foreach( KeyValuePair<string, long> _p in Work.album.dicAlbum ) { long _n; _album.TryGetValue( _p.Key, out _n ); _added += _p.Value - _n; }
			Assert.Equal( 3, _added );
			Assert.Equal( 50 - _param.costNum * 3, Work.eCrystal.GetNum( ECrystalWork.ITEM_ID_FREE ) );
			Assert.Equal( 50 - _param.costNum * 3, game_.user.crystalFree );
		}

		// The summon screen refuses (SummonBtn) when the crystals do not cover the cost or the bag
		// has no free slot.
		[Fact]
		public void TooFewCrystalsOrAFullBagIsRefused()
		{
			SummonParamData _param = SetCrystals( 4 );
			Assert.False( ItemManager.IsCalcEx( _param.costItemCate, _param.costItemID, -_param.costNum ) );

			SetCrystals( 50 );
			List<CardWork> _filler = CardEditTests.GiveCards( game_, 1, Enumerable.Repeat( "CARD_ID_10000001_1000", Work.bag.bagCountLimit - Work.bag.bagCount ).ToArray() );
			try
			{
				Assert.True( ItemManager.IsCalcEx( _param.costItemCate, _param.costItemID, -_param.costNum ) );
				Assert.False( Work.bag.isLessThanBagCountLimitx );
			}
			finally
			{
				foreach( CardWork _cw in _filler ) { game_.user.bag.Remove( _cw.innerID ); Work.bag.Remove( _cw ); }
			}
		}
	}
}
