/*
 * Holds one friend's profile: ID and name from the base class, rank, login and help times, the
 * stage being tried, and a deck holding the leader card. FromRecvParam resets everything, derives
 * the rank from the reported experience, and fills the fields from a server converter object. The
 * login and help time spans are measured against GameTime.ticks, and isActive applies fixed
 * thresholds to them.
 */
namespace Sollanex
{	// ---------------------------------------
	// フレンドワーク
	[System.Serializable]
	public class FriendWork : PlayerWorkBase
	{
		[UnityEngine.SerializeField]
		protected DeckWork deck_;
		[UnityEngine.SerializeField]
		protected long lastHelpTime_;
		[UnityEngine.SerializeField]
		protected long lastLoginTime_;
		[UnityEngine.SerializeField]
		protected StageID.ID tryStageID_;
		[UnityEngine.SerializeField]
		protected bool isFriend_ = true;

		[UnityEngine.SerializeField]
		protected int rank_ = 1;


		/// <summary>
		/// The deck must exist before Init, which initializes it and copies the rank into it.
		/// </summary>
		public FriendWork()
		{
			deck_ = new DeckWork();
			Init();
		}

		public override void Init()
		{
			base.Init();

			isFriend_ = true;
			rank_ = 1;
			lastHelpTime_ = 0L;
			lastLoginTime_ = 0L;
			tryStageID_ = StageID.ID.STAGE_ID_NULL;
			deck_.Init();

			// Keeps the deck's rank equal to the default rank of 1.
			deck_.rank = rank_;
		}

		public override void SetPlayerRank(int _rank)
		{
			rank_ = _rank;
			// Rank is stored twice, here and in the deck, and this setter keeps the two in step.
			deck_.rank = _rank;
		}

		public override void SetTryStageID(StageID.ID _stageID)
		{
			tryStageID_ = _stageID;
		}

		public override void SetLastLoginTime(long _loginTime)
		{
			lastLoginTime_ = _loginTime;
		}

		public void SetLastHelpTime(long _helpTime)
		{
			lastHelpTime_ = _helpTime;
		}

		public void SetFriendFlag(bool _isFriend)
		{
			isFriend_ = _isFriend;
		}

		public override DeckWork deck	{ get { return deck_; } }
		public override int rank	{ get { return rank_; } }
		public override StageID.ID tryStageID	{ get { return tryStageID_; } }
		public override long lastLoginTime	{ get { return lastLoginTime_; } }
		public long lastHelpTime	{ get { return lastHelpTime_; } }
		public bool isFriend	{ get { return isFriend_; } }

		public long loginTimeSpan
		{
			get
			{
				// A login time later than GameTime.ticks is clamped to a span of 0.
				long _loginTimeSpan = GameTime.ticks - lastLoginTime;
				if(0>_loginTimeSpan)
				{
					_loginTimeSpan = 0;
				}

				return _loginTimeSpan;
			}
		}
		public long helpTimeSpan
		{
			get
			{
				long _helpTimeSpan = GameTime.ticks - lastHelpTime;
				if(0>_helpTimeSpan)
				{
					_helpTimeSpan = 0;
				}

				return _helpTimeSpan;
			}
		}

		/// <summary>
		/// FromRecvParam adds the received leader to the deck and sets idxLeader to 0, so this
		/// returns that card.
		/// </summary>
		public CardWork leader { get { return deck.listCard[deck.idxLeader]; } }

		public void FromRecvParam(object _outParam, bool _isFriend = true)
		{
			SolviVik.FriendDataConverter _user = _outParam as SolviVik.FriendDataConverter;

			Init();

			ExpWork _ew = new ExpWork();
			_ew.Init();
			// The rank is not received directly; ExpWork computes it from the experience total.
			_ew.Calc(_user.exp);

			CardWork _ld = new CardWork();
			_ld.FromRecvParam(_user.leader);

			Set(_user.id, _user.name);
			SetPlayerRank(_ew.rank);
			// A missing main progress defaults to STAGE_M001.
			if (_user.mainProgress == null)
			{
				SetTryStageID(StageID.ID.STAGE_M001);
			}else
			SetTryStageID(StageID.NAME_TO_ID(_user.mainProgress));
			SetLastHelpTime(_user.lastQuestHelp);
			SetLastLoginTime(_user.lastLogin);
			SetFriendFlag(_isFriend);
			deck.Add(_ld);
			deck.idxLeader = 0;
		}

		public bool isActive
		{
			get
			{
				int _defaultActiveBorderDay = 7;
				int _defaultHelpActiveBorder = 10;
				// Active means a login within 7 days and a last help at least 10 hours ago. A
				// friend last seen 3 days ago and last helped 12 hours ago is active; one helped 5
				// hours ago is not. Exact boundary values count as active.
				long _activeBorderDay = SolviVik.TimeUtil.NSEC_DAY * _defaultActiveBorderDay;
				long _activeBorderTime = SolviVik.TimeUtil.NSEC_HOUR * _defaultHelpActiveBorder;
				if (loginTimeSpan > _activeBorderDay)
				{
					return false;
				}
				else if (helpTimeSpan < _activeBorderTime)
				{
					return false;
				}
				return true;
			}
		}
	}
}
