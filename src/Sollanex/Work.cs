/*
 * Holds the player's data as one Work instance whose static properties hand out its sub-objects.
 * The private constructor records itself in instance_, so Create returns the existing instance or
 * makes one, and Destroy only clears that reference. CreateSystem allocates the config object and
 * CreateGame the game objects; InitSystem and InitGame then call Init on them, so Create, then the
 * Create calls, must come before Init. While no instance exists, each static accessor returns null
 * and each Create or Init call returns at once.
 */
using System;
namespace Sollanex
{
    /// <summary>
    /// ユーザーデータ保持
    /// </summary>
    [System.Serializable]
    public class Work
    {

		static private Work instance_ = null;
		static public  Work instance {
			get {
				return instance_;
			}
		}

		/// <summary>
		/// The constructor assigns instance_, so a Work made here is registered at once and later
		/// calls get the same one.
		/// </summary>
		static public Work Create() {
			var ret = instance;
			if( ret == null ){
				ret = new Work();
			}
			return ret;
		}

		static public void CreateSystem() {
			var inst = instance;
			if( inst == null ){
				return;
			}

			inst.CreateSystem_();
		}

		static public void CreateGame() {
			var inst = instance;
			if( inst == null ){
				return;
			}

			inst.CreateGame_();
		}

		/// <summary>
		/// Only the static reference is cleared; the sub-objects are not touched.
		/// </summary>
		static public void Destroy() {
			var inst = instance;
			if( inst == null ){
				return;
			}

			instance_ = null;
		}

		static public void Init() {
			InitSystem();
			InitGame();
		}

		static public void InitSystem() {
			var inst = instance;
			if( inst == null ){
				return;
			}

			// config is reached through the static property, so it reads the current instance.
			config.Init();
		}

		static public void InitGame() {
			var inst = instance;
			if( inst == null ){
				return;
			}

			// Init is called on each sub-object without a null check, so CreateGame must have run
			// first.
			exp.Init();
			stamina.Init();	
			player.Init();
			friendList.Init();
			bag.Init();
			eCrystal.Init();
			stackItem.Init();
			flag.Init();
			trophy.Init();
			album.Init();
			home.Init();
			summon.Init();
			quest.Init();
			questResult.Init();
			battle.Init();
			cardEdit.Init();
		}

		/// <summary>
		/// Private, so only Create can build an instance; it registers itself as the current one.
		/// </summary>
		private Work(){
			instance_ = this;
		}


        /// <summary>
        /// SerializeField lets Unity serialize these private fields; they stay null until
        /// CreateSystem_ or CreateGame_ fills them.
        /// </summary>
        [UnityEngine.SerializeField]
        private ExpWork exp_ = null;
		static public ExpWork exp {
			get { return instance != null ? instance.exp_ :null; }
		}

        [UnityEngine.SerializeField]
		private StaminaWork stamina_ = null;
		static public StaminaWork stamina {
			get { return instance != null ? instance.stamina_ : null; }
		}

        [UnityEngine.SerializeField]
		private PlayerWork player_ = null;
		static public PlayerWork player {
			get { return instance != null ? instance.player_ : null; }
		}

        [UnityEngine.SerializeField]
		private FriendListWork friendList_ = null;
		static public FriendListWork friendList {
			get { return instance != null ? instance.friendList_ : null; }
		}

        [UnityEngine.SerializeField]
		private BagWork bag_ = null;
		static public BagWork bag {
			get { return instance != null ? instance.bag_ : null; }
		}

        [UnityEngine.SerializeField]
		private ECrystalWork eCrystal_ = null;
		static public ECrystalWork eCrystal {
			get { return instance != null ? instance.eCrystal_ : null; }
		}

        [UnityEngine.SerializeField]
		private StackItemWork stackItem_ = null;
		static public StackItemWork stackItem {
			get { return instance != null ? instance.stackItem_ : null; }
		}
		
        [UnityEngine.SerializeField]
		private FlagWork flag_ = null;
		static public FlagWork flag {
			get { return instance != null ? instance.flag_ : null; }
		}

        [UnityEngine.SerializeField]
		private TrophyWorkBundle trophy_ = null;
		static public TrophyWorkBundle trophy {
			get { return instance != null ? instance.trophy_ : null; }
		}

        [UnityEngine.SerializeField]
		private AlbumWork album_ = null;
		static public AlbumWork album {
			get { return instance != null ? instance.album_ : null; }
		}

        [UnityEngine.SerializeField]
		private ConfigWork config_ = null;
		static public ConfigWork config {
			get { return instance != null ? instance.config_ : null; }
		}

        [UnityEngine.SerializeField]
		private HomeWork home_ = null;
		static public HomeWork home {
			get { return instance != null ? instance.home_ : null; }
		}

        [UnityEngine.SerializeField]
		private SummonWork summon_ = null;
		static public SummonWork summon {
			get { return instance != null ? instance.summon_ : null; }
		}

        [UnityEngine.SerializeField]
		private AreaWorkBundle quest_ = null;
		static public AreaWorkBundle quest {
			get { return instance != null ? instance.quest_ : null; }
		}

        [UnityEngine.SerializeField]
		private QuestResultWork questResult_ = null;
		static public QuestResultWork questResult {
			get { return instance != null ? instance.questResult_ : null; }
		}

        [UnityEngine.SerializeField]
		private BattleWork battle_ = null;
		static public BattleWork battle {
			get { return instance != null ? instance.battle_ : null; }
		}

        [UnityEngine.SerializeField]
		private CardEditWork cardEdit_ = null;
		static public CardEditWork cardEdit {
			get { return instance != null ? instance.cardEdit_ : null; }
		}
		
		/// <summary>
		/// Each currency helper looks up the stack item with its class's ITEM_ID and returns null
		/// when stackItem is null.
		/// </summary>
		static public StackWorkBase core {
			get {
				return stackItem != null ? stackItem.GetStackItem( CoreWork.ITEM_ID ) : null;
			}
		}
		
		static public StackWorkBase redCore {
			get {
				return stackItem != null ? stackItem.GetStackItem( RedCoreWork.ITEM_ID ) : null;
			}
		}

		static public StackWorkBase silverCore {
			get {
				return stackItem != null ? stackItem.GetStackItem( SilverCoreWork.ITEM_ID ) : null;
			}
		}

		static public StackWorkBase guildPoint{
			get {
				return stackItem != null ? stackItem.GetStackItem( GuildPointWork.ITEM_ID ) : null;
			}
		}

		static public StackWorkBase raidPoint{
			get {
				return stackItem != null ? stackItem.GetStackItem( RaidPointWork.ITEM_ID ) : null;
			}
		}

		static public StackWorkBase arenaPoint{
			get {
				return stackItem != null ? stackItem.GetStackItem( ArenaPointWork.ITEM_ID ) : null;
			}
		}
		
		/// <summary>
		/// Calling this again replaces the config object and discards the previous one.
		/// </summary>
		private void CreateSystem_() {
			config_ = new ConfigWork();
		}

		/// <summary>
		/// Every game sub-object is replaced, so calling CreateGame again discards all existing
		/// game data.
		/// </summary>
		private void CreateGame_() {
			exp_ 	= new ExpWork();
			stamina_ = new StaminaWork();
			player_ = new PlayerWork();
			friendList_ = new FriendListWork();
			bag_ = new BagWork();
			eCrystal_ = new ECrystalWork();
			stackItem_ = new StackItemWork();
			flag_ = new FlagWork();
			trophy_ = new TrophyWorkBundle();
			album_ = new AlbumWork();
			home_ = new HomeWork();
			summon_ = new SummonWork();
			quest_ = new AreaWorkBundle();
			questResult_ = new QuestResultWork();
			battle_ = new BattleWork();
			cardEdit_ = new CardEditWork();
		}
    }
}
