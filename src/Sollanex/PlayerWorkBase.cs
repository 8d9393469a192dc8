/*
 * Gives every player record a game ID and a name, with virtual setters that do nothing and getters
 * that return defaults. FriendWork overrides these to store values, while PlayerWork reads rank,
 * experience, stage and deck live from the global Work state. isNull treats an empty game ID as no
 * player.
 */
namespace Sollanex
{	// ---------------------------------------
	// プレイヤー情報　ワークベース
	[System.Serializable]
	public class PlayerWorkBase
	{
		[UnityEngine.SerializeField]
		protected string gameID_ = string.Empty;
		[UnityEngine.SerializeField]
		protected string name_ = string.Empty;

		protected PlayerWorkBase()
		{

		}

		public virtual void Init()
		{
			gameID_ = string.Empty;
			name_ = string.Empty;
		}

		public virtual void Set(string _gameID, string _name)
		{
			gameID_ = _gameID;
			name_ = _name;
		}

		/// <summary>
		/// Changes only the name and keeps the game ID.
		/// </summary>
		public void Set(string _name)
		{
			name_ = _name;
		}

		/// <summary>
		/// A no-op here, so records that do not override it ignore the rank.
		/// </summary>
		public virtual void SetPlayerRank(int _rank)
		{
		}

		public virtual void SetTryStageID(StageID.ID _stageID)
		{
		}

		public virtual void SetLastLoginTime(long _loginTime)
		{
		}

		/// <summary>
		/// AddFriend relies on this to reject entries with an empty ID.
		/// </summary>
		public bool isNull { get { return (0 >= gameID_.Length); } }
		public string gameID { get { return gameID_; } }
		public string name { get { return name_; } }

		public virtual int rank { get { return 0; } }
		public virtual int exp { get { return 0; } }
		public virtual DeckWork deck { get { return null; } }
		public virtual StageID.ID tryStageID { get { return StageID.ID.STAGE_ID_NULL; } }
		public virtual long lastLoginTime { get { return 0; } }
	}


	// ---------------------------------------
	// プレイヤー情報　ワーク
	[System.Serializable]
	public class PlayerWork : PlayerWorkBase
	{
		public PlayerWork()
		{
			// Init clears the base fields first and then takes the ID from UserManager.viewID.
			Init();
		}

		public override void Init()
		{
			base.Init();
			gameID_ = SolviVik.UserManager.viewID;
		}

		public override int rank { get { return Work.exp.rank; } }
		public override int exp { get { return Work.exp.exp; } }
		/// <summary>
		/// The stage comes from the quest state's player stage work.
		/// </summary>
		public override StageID.ID tryStageID { get { StageWork _sw = Work.quest.GetStageWorkInPlayer(); return _sw.stageID; } }
		/// <summary>
		/// Each read returns the result of GetCloneDeck from the bag.
		/// </summary>
		public override DeckWork deck { get { return Work.bag.GetCloneDeck(); } }
	}
}
