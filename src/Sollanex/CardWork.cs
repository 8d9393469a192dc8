using System;

namespace Sollanex
{

/// <summary>
/// @brief カードワーククラス
///
/// カードの情報を保持する
/// </summary>
[Serializable]
public class CardWork : CardWork_Base
{
	/// <summary>
	/// @brief 装備しているアイテム情報
	/// </summary>
	[NonSerialized] private ItemWork	equipParam;

#region 敵のみ情報

	/// <summary>
	/// @brief 情報：敵AI
	/// </summary>
	private EnemyAIParam				aiParam;

#endregion

	/// <summary>
	/// @brief LIM回数
	/// </summary>
	private int							breakCnt;

	/// <summary>
	/// @brief 作成時に設定する経験値
	/// </summary>
	private int							setExp;

	/// <summary>
	/// @brief 作成時に設定するレベル
	/// </summary>
	private int							setLv;


	/// <summary>
	/// カード種別.
	/// </summary>
	public enum CARD_TYPE : int
	{
		/// <summary>
		/// 初期値
		/// </summary>
		TYPE_NULL		= -1,

		/// <summary>
		/// リーダー
		/// </summary>
		TYPE_LEADER	= 1,

		/// <summary>
		/// 通常？
		/// </summary>
		TYPE_NORMAL	= 2,

		/// <summary>
		/// フレンド
		/// </summary>
		TYPE_FRIEND,
	};


	/// <summary>
	/// @brief 拡張データ：カード情報
	/// </summary>
	private CardParamData				cardParam		= new CardParamData();

	/// <summary>
	/// @brief 拡張データ：スキル情報
	/// </summary>
	private CardSkillParamData			skillParam		= new CardSkillParamData();

	/// <summary>
	/// @brief 拡張データ：リーダースキル情報
	/// </summary>
	private CardSkillParamData			leaderSkillParam	= new CardSkillParamData();

	/// <summary>
	/// @brief 拡張データ：レベル情報
	/// </summary>
	private CardLvParamData				lvDataParam		= new CardLvParamData();

	/// <summary>
	/// @brief 拡張データ：レベル情報(HPのみ)
	/// </summary>
	private CardLvParamData				hpDataParam		= new CardLvParamData();

	/// <summary>
	/// @brief 拡張データ：レベル情報(攻撃力のみ)
	/// </summary>
	private CardLvParamData				atkDataParam	= new CardLvParamData();

	/// <summary>
	/// @brief 拡張データ：レベル情報(防御力のみ)
	/// </summary>
	private CardLvParamData				defDataParam	= new CardLvParamData();

	/// <summary>
	/// @brief 拡張データ：レベル情報(知力のみ)
	/// </summary>
	private CardLvParamData				intDataParam	= new CardLvParamData();

	/// <summary>
	/// @brief 拡張データ：レベル情報(精神力のみ)
	/// </summary>
	private CardLvParamData				mndDataParam	= new CardLvParamData();

	/// <summary>
	/// レベル
	/// </summary>
	public int lv { get; private set; }

	/// <summary>
	/// 経験値
	/// </summary>
	public int exp { get; private set; }

	/// <summary>
	/// HPMAX
	/// </summary>
	public int hpMax { get; private set; }

	/// <summary>
	/// コスト
	/// </summary>
	public int cost { get; private set; }

	/// <summary>
	/// 攻撃力
	/// </summary>
	public int atk { get; private set; }

	/// <summary>
	/// 防御力
	/// </summary>
	public int def { get; private set; }

	/// <summary>
	/// 知力
	/// </summary>
	public int intelligence { get; private set; }

	/// <summary>
	/// 精神力
	/// </summary>
	public int mnd { get; private set; }

	/// <summary>
	/// 素早さ
	/// </summary>
	public float spd { get; private set; }

	/// <summary>
	/// 属性(1始まり)
	/// </summary>
	public int attr { get { return (int)cardParam.attr; } }

	/// <summary>
	/// カードの種族
	/// </summary>
	public int cate1 { get { return (int)cardParam.cate1; } }

	/// <summary>
	/// カードの種族を返す
	/// バトルの表示などに使ってください
	/// </summary>
	public int phantomCate
	{
		get
		{
			return (int)cardParam.cate1;
		}
	}

	/// <summary>
	/// スキルドキュメント
	/// </summary>
	public string skillIDName { get { return cardParam.skillID; } }

	/// <summary>
	/// カード種別
	/// @see CARD_TYPE
	/// </summary>
	public CARD_TYPE cardType { get; set; }

	/// <summary>
	/// 種別が初期値か
	/// </summary>
	public bool isNull { get { return cardType == CARD_TYPE.TYPE_NULL; } }

	/// <summary>
	/// 種別が通常か
	/// </summary>
	public bool isNormal { get { return cardType == CARD_TYPE.TYPE_NORMAL; } }

	/// <summary>
	/// 種別がリーダーか
	/// </summary>
	public bool isLeader { get { return cardType == CARD_TYPE.TYPE_LEADER; } }

	/// <summary>
	/// 種別がフレンドか
	/// </summary>
	public bool isFriend { get { return cardType == CARD_TYPE.TYPE_FRIEND; } }

	/// <summary>
	/// 最大レベル
	/// </summary>
	public int maxLv { get { return card.maxLv + (0 * breakCnt); } }

	/// <summary>
	/// 最大レベル(限界突破した場合の限界値)
	/// </summary>
	public int maxLimitLv { get { return card.maxLv; } }

	/// <summary>
	/// MAXレベルかどうか
	/// </summary>
	public bool	isLimitLv { get { return lv >= maxLv; } }

	/// <summary>
	/// カードのステータス種別
	/// </summary>
	public CardStatusType.ID statusType { get { return (card == null) ? default(CardStatusType.ID) : card.statusType; } }

	/// <summary>
	/// 武器による追加 体力（限界突破か）
	/// </summary>
	/// <returns>The hp.</returns>
	public int equipHp()
	{
		int	buff = 0;

		return buff;
	}

	/// <summary>
	/// 装備 武器による追加 攻撃力（限界突破か）
	/// </summary>
	/// <returns>The atk.</returns>
	public int equipAtk()
	{
		int	buff = 0;

		return buff;
	}

	/// <summary>
	/// 装備 武器による追加 知力（限界突破か）
	/// </summary>
	/// <returns>The int.</returns>
	public int equipInt()
	{
		int	buff = 0;

		return buff;
	}

	/// <summary>
	/// 装備 武器による追加 精神（限界突破か）
	/// </summary>
	/// <returns>The mnd.</returns>
	public int equipMnd()
	{
		int	buff = 0;

		return buff;
	}

	/// <summary>
	/// 装備 武器による追加 ルーン用
	/// </summary>
	/// <returns></returns>
	public float equipSpd()
	{
		float spdBuff = 0f;

		return spdBuff;
	}

	/// <summary>
	/// 装備 コストによる追加
	/// </summary>
	/// <returns></returns>
	public int equipCost()
	{
		int	buff = 0;

		return buff;
	}

	/// <summary>
	/// @brief 敵AI
	/// </summary>
	public EnemyAIParam ai { get { return aiParam; } }


#region カードの持つステータス(自分のHPと相手のHP等)		-バフ後の結果

	/// <summary>
	/// パブリック HPMAX
	/// </summary>
	public int pubHpMax { get { return hpMax; } set { hpMax = (value < 1) ? 1 : value; } }

	/// <summary>
	/// パブリック ATK
	/// </summary>
	public int pubAtk { get { return atk; } set { atk = (value < 0) ? 0 : value; } }

	/// <summary>
	/// パブリック DEF
	/// </summary>
	public int pubDef { get { return def; } set { def = (value < 0) ? 0 : value; } }

	/// <summary>
	/// パブリック INT
	/// </summary>
	public int pubIntelligence { get { return intelligence; } set { intelligence = (value < 0) ? 0 : value; } }

	/// <summary>
	/// パブリック MND
	/// </summary>
	public int pubMnd { get { return mnd; } set { mnd = (value < 0) ? 0 : value; } }

	/// <summary>
	/// パブリック SPD
	/// </summary>
	public float pubSpd { get { return spd; } set { spd = (value < 0.1f) ? 0.1f : value; } }

	/// <summary>
	/// 属性相性(防御時) [0]はダミーデータ [1]始まり
	/// </summary>
	private float[]						attrAffinityDef_;

	/// <summary>
	/// 属性相性(防御時) [0]はダミーデータ [1]始まり
	/// </summary>
	public float[] attrAffinityDef
	{
		get { return attrAffinityDef_; }
		set { attrAffinityDef_ = value; }
	}

	/// <summary>
	/// 種族(防御時) [0]はダミーデータ [1]始まり
	/// </summary>
	private float[]						cateAffinityDef_;

	/// <summary>
	/// 種族(防御時) [0]はダミーデータ [1]始まり
	/// </summary>
	public float[] cateAffinityDef
	{
		get { return cateAffinityDef_; }
		set { cateAffinityDef_ = value; }
	}

	/// <summary>
	/// 属性相性(攻撃時)
	/// </summary>
	private float[]						attrAffinityAtk_;

	/// <summary>
	/// 属性相性(攻撃時)
	/// </summary>
	public float[] attrAffinityAtk
	{
		get { return attrAffinityAtk_; }
		set { attrAffinityAtk_ = value; }
	}

	/// <summary>
	/// 種族(攻撃時)
	/// </summary>
	private float[]						cateAffinityAtk_;

	/// <summary>
	/// 種族(攻撃時)
	/// </summary>
	public float[] cateAffinityAtk
	{
		get { return cateAffinityAtk_; }
		set { cateAffinityAtk_ = value; }
	}

	/// <summary>
	/// 状態異常確率 [0]はダミー
	/// </summary>
	private float[]						abnormalProba_;

	/// <summary>
	/// 状態異常確率 [0]はダミー
	/// </summary>
	public float[] abnormalProba
	{
		get { return abnormalProba_; }
		set { abnormalProba_ = value; }
	}

#endregion


#region カードの持つステータス(ターンの同期)				-バフ後の結果

	/// <summary>
	/// 攻撃ターンと回復ターン(これが0になったら攻撃開始)
	/// </summary>
	public int	turnInit { get; private set; }

	/// <summary>
	///＊＊＊は初期値させない
	/// 攻撃するとliveTurnがturnMaxになる
	/// </summary>
	public int	turnMax { get; private set; }

#endregion


#region 敵専用情報

	/// <summary>
	/// 敵専用情報：敵のインデックス
	/// 敵じゃなければ0
	/// 味方だと-1
	/// </summary>
	public int	enemyIdx { get; private set; }

#endregion


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CardWork()
	{
		// Init is also run by the base constructor first; this second call resets the card-only
		// fields after the base class has finished its own Init.
		Init();
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_cardId">カードID</param>
	/// <param name="_setExp">経験値(必須)</param>
	/// <param name="_setLv">セットレベル(115以降の引数なし(-1))</param>
	/// <param name="_bCnt">LIM回数</param>
	public CardWork(string _cardId, int _setExp, int _setLv = -1, int _bCnt = 0)
	{
		// Init must run before SetByCardID, because SetByCardID writes into the affinity arrays
		// that Init allocates.
		Init();
		SetByCardID(_cardId, _setExp, _setLv, _bCnt);
	}

	/// <summary>
	/// コンストラクタ(敵用)
	/// </summary>
	/// <param name="_epd"></param>
	public CardWork(EnemyParamData _epd)
	{
		// Init must run before SetByEnemyData, because the enemy setup writes into attrAffinity
		// and abnormalProba_ arrays that Init allocates.
		Init();
		SetByEnemyData(_epd);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		// Every master-data holder is recreated here, so no values are left over from a card this
		// object held before.
		cardParam			= new CardParamData();
		skillParam			= new CardSkillParamData();
		leaderSkillParam	= new CardSkillParamData();
		lvDataParam			= new CardLvParamData();
		hpDataParam			= new CardLvParamData();
		atkDataParam		= new CardLvParamData();
		defDataParam		= new CardLvParamData();
		intDataParam		= new CardLvParamData();
		mndDataParam		= new CardLvParamData();

		cate				= ItemCategoryType.ID.CATE_CARD;
		
		lv					= 1;
		breakCnt			= 0;
		exp					= 0;
		hpMax				= 0;
		cost				= 0;
		atk					= 0;
		def					= 0;
		intelligence		= 0;
		mnd					= 0;
		spd					= 0.0f;
		ownerID				= string.Empty;

		// Affinity arrays are indexed by attr, which starts at 1, so index 0 is never used and
		// five attributes need length 6.
		attrAffinityDef_	= new float[(int)AttrType.ID.ATTR_MAX];
		attrAffinityAtk_	= new float[(int)AttrType.ID.ATTR_MAX];
		attrAffinityDef[1]	= 0.0f;
		attrAffinityDef[2]	= 0.0f;
		attrAffinityDef[3]	= 0.0f;
		attrAffinityDef[4]	= 0.0f;
		attrAffinityDef[5]	= 0.0f;

		// Category arrays have length 7 for six categories from index 1; the neutral multiplier
		// 1.0 leaves damage unchanged until real values are written.
		cateAffinityAtk_	= new float[(int)CardCategoryType.ID.CATE_MAX];
		for (int i = 1; i < (int)CardCategoryType.ID.CATE_MAX; ++i)
		{
			cateAffinityAtk_[i]	= 1.0f;
		}
		cateAffinityDef_	= new float[(int)CardCategoryType.ID.CATE_MAX];
		for (int i = 1; i < (int)CardCategoryType.ID.CATE_MAX; ++i)
		{
			cateAffinityDef_[i]	= 1.0f;
		}

		// Status-ailment chances use indexes 1 to 3, which matches the loop in SetByEnemyData that
		// copies _epd.abnormal[1..3].
		abnormalProba_		= new float[(int)AbnormalType.ID.MAX];
		for (int i = 1; i < (int)AbnormalType.ID.MAX; ++i)
		{
			abnormalProba_[i]				= 1.0f;
		}

		cardType			= CARD_TYPE.TYPE_NULL;
		turnInit			= 0;
		turnMax				= 0;
		// -1 marks an ally; SetByEnemyData is the only place that sets a real enemy index.
		enemyIdx			= -1;
		aiParam				= null;
		equipParam			= null;

		innerID_			= -1;
		obtainTime			= 0;
	}

	/// <summary>
	/// 作成
	/// </summary>
	private void Create()
	{
		// Exp wins over level: a negative setExp (as SetByLv passes) falls through to the level,
		// and the exp needed for that level is used instead.
		if (0 <= setExp)
		{
			SetExp(setExp);
		}
		else if (0 < setLv)
		{
			// When both are negative or zero, nothing is set and lv stays at 1 with the zeroed
			// stats from Init.
			SetExp(GetNeedExp_(setLv));
		}
	}

	/// <summary>
	/// 経験値加算
	/// </summary>
	/// <param name="_calc">Plus</param>
	public bool CalcExp( int _calc )
	{
		// The level is kept before the change so the return value can report whether any level was
		// gained.
		int nowLv = lv;
		// Once the card is at or above maxLv, exp is left unchanged and the method returns false.
		if (maxLv > lv)
		{
			int	setExp = exp + _calc;
			if (0 > setExp)
			{
				setExp = 0;
			}
			// Exp is capped at the total needed for maxLv, so gaining more exp past the cap does
			// nothing.
			if (GetNeedExp_(maxLv) < setExp)
			{
				setExp = GetNeedExp_(maxLv);
			}
			// SetExp works the level out again from card.expID; the lookup here only matters for
			// CalcExp's return value.
			lv = GetLv(lvDataParam.cardLvParamID, setExp);
			SetExp(setExp);
		}
		
		return nowLv < lv;
	}

	/// <summary>
	/// 経験値の再設定
	/// </summary>
	/// <param name="setExp">Set exp.</param>
	public void SetExp(int setExp)
	{
		if (0 > setExp)
		{
			setExp = 0;
		}
		// Capping here keeps exp within the table range; for example, if maxLv needs 5000, a
		// setExp of 6000 is stored as 5000.
		if (GetNeedExp_(maxLv) < setExp)
		{
			setExp = GetNeedExp_(maxLv);
		}

		// SetParam must run after lv changes, because every stat is read from the level tables at
		// lv.
		lv					= GetLv(card.expID, setExp);
		exp					= setExp;
		SetParam();
	}

	/// <summary>
	/// レベルの再設定
	/// </summary>
	/// <param name="setLv">Set lv.</param>
	public void SetLv(int setLv)
	{
		// The level is not checked against maxLv or exp, and exp is left unchanged, so the two can
		// drift apart.
		lv					= setLv;
		SetParam();
	}

	/// <summary>
	/// Gets the lv.
	/// </summary>
	/// <returns>The lv.</returns>
	/// <param name="expIDName">Exp I.</param>
	/// <param name="exp">Exp.</param>
	private int GetLv(string expIDName, int exp)
	{
		// Searches from the highest level downward for the first level whose threshold exp meets
		// or passes. For thresholds {0,0,100,300}, an exp of 150 gives level 2. The expIDName
		// argument is not read; lvData is always used.
		for (int i = (lvData.numLvParam-1); i >= 1; --i)
		{
			if (exp >= lvData.GetByLv(i))
			{
				return i;
			}
		}
		// Exp below every threshold, or an empty table, gives level 1.
		return 1;
	}

	/// <summary>
	/// Gets the need exp.
	/// </summary>
	/// <returns>The need exp.</returns>
	/// <param name="maxLv">Max lv.</param>
	private int GetNeedExp_(int maxLv)
	{
		if (lvData.numLvParam == 0)
		{
			return 0;
		}
		if (1 >= maxLv)
		{
			return 0;
		}
		// The target level is clamped to the table's real maximum, so a larger maxLv still looks
		// up a valid level.
		if (maxLimitLv < maxLv)
		{
			maxLv		= maxLimitLv;
		}
		return lvData.GetByLv(maxLv);
	}

	/// <summary>
	/// 指定したレベルまで上げるのに必要な経験値を返す
	/// </summary>
	/// <returns>指定したレベルまで上げるのに必要な経験値</returns>
	/// <param name="_lv">指定レベル</param>
	public int GetNeedExp(int _lv)
	{
		if (lvData.numLvParam == 0)
		{
			return 0;
		}
		if (1 >= _lv)
		{
			return 0;
		}
		return lvData.GetByLv(_lv);
	}
	
	/// <summary>
	/// 指定したレベルまで上げるのに次に必要な経験値を返す
	/// </summary>
	/// <returns>指定したレベルまで上げるのに次に必要な経験値</returns>
	/// <param name="_lv">Lv.</param>
	/// <param name="_exp">Exp.</param>
	public int GetRemainExp(int _lv,int _exp ) {

		// A negative result means the exp already passes the target; it is clamped to 0.
		int	max		= GetNeedExp(_lv);
		max			-= _exp;
		if (max < 0)
		{
			max		= 0;
		}
		return max;
	}

	/// <summary>
	/// Sets the param.
	/// </summary>
	private void SetParam()
	{
		// HP is at least 1 and the other stats are at least 0, whatever the level-table offsets
		// add.
		hpMax			= card.hp + equipHp() + hpData.GetByLv(lv);
		hpMax			= (hpMax < 1) ? 1 : hpMax;
		cost			= card.cost;
		atk				= card.atk + equipAtk() + atkData.GetByLv(lv);
		atk				= (atk < 0) ? 0 : atk;
		// Defense has no equipment term, unlike the other stats.
		def				= card.def + defData.GetByLv(lv);
		def				= (def < 0) ? 0 : def;
		intelligence	= card.intelligence + equipInt() + intData.GetByLv(lv);
		intelligence	= (intelligence < 0) ? 0 : intelligence;
		mnd				= card.mnd + equipMnd() + mndData.GetByLv(lv);
		mnd				= (mnd < 0) ? 0 : mnd;
		spd				= card.spd;
	}

	/// <summary>
	/// Sets the by enemy data.
	/// </summary>
	/// <param name="_epd">Epd.</param>
	public void SetByEnemyData(EnemyParamData _epd)
	{
		if (_epd == null)
		{
			// A null argument is swapped for an empty EnemyParamData, so the setup runs with
			// default enemy data instead of throwing.
			_epd						= new EnemyParamData();
		}

		CardDataManager.GetCardParam(_epd.cardIDName, ref cardParam);
		// The card master must be loaded first, because every following lookup reads its IDs
		// through card.
		CardDataManager.GetSkillParam(card.skillID, ref skillParam);
		CardDataManager.GetSkillParam(card.leadSkillID, ref leaderSkillParam);
		CardDataManager.GetLvParam(card.expID, ref lvDataParam);
		CardDataManager.GetLvParam(card.hpID, ref hpDataParam);
		CardDataManager.GetLvParam(card.atkID, ref atkDataParam);
		CardDataManager.GetLvParam(card.defID, ref defDataParam);
		CardDataManager.GetLvParam(card.intID, ref intDataParam);
		CardDataManager.GetLvParam(card.mndID, ref mndDataParam);

		lv							= _epd.lv;
		// Level-based stats are built first and the enemy's flat bonuses added after, so the
		// bonuses are not changed by the level tables.
		SetParam();
		hpMax						+= _epd.hp;
		atk							+= _epd.atk;
		def							+= _epd.def;
		intelligence				+= _epd.intelligence;
		mnd							+= _epd.mnd;
		spd							+= _epd.spd;

		// Assigning through the pub setters applies the floors: HP at least 1, stats at least 0,
		// speed at least 0.1.
		pubHpMax					= hpMax;
		pubAtk						= atk;
		pubDef						= def;
		pubIntelligence				= intelligence;
		pubMnd						= mnd;
		pubSpd						= spd;

		attrAffinityAtk[1]	= cardParam.attrFireAtkValue;
		attrAffinityAtk[2]	= cardParam.attrWaterAtkValue;
		attrAffinityAtk[3]	= cardParam.attrWoodAtkValue;
		attrAffinityAtk[4]	= cardParam.attrLightAtkValue;
		attrAffinityAtk[5]	= cardParam.attrDarkAtkValue;
		attrAffinityDef[1]	= cardParam.attrFireDefValue;
		attrAffinityDef[2]	= cardParam.attrWaterDefValue;
		attrAffinityDef[3]	= cardParam.attrWoodDefValue;
		attrAffinityDef[4]	= cardParam.attrLightDefValue;
		attrAffinityDef[5]	= cardParam.attrDarkDefValue;

		for (int i = 1; i < (int)AbnormalType.ID.MAX; ++i)
		{
			abnormalProba_[i]		= _epd.abnormal[i];
		}

		turnInit					= _epd.turnInit;
		turnMax						= _epd.turnMax;
		enemyIdx					= _epd.index;

		// The AI key is built from the enemy id, so each enemy row needs a matching AI entry.
		EnemyManager.GetEnemyAIParam("ENEMY_AI_ID_" + _epd.id, ref aiParam);

		cardType					= CARD_TYPE.TYPE_NORMAL;
		id_							= card.cardID;
		sortIndex					= card.cardNo;
	}


	/// <summary>
	/// @brief データをExpで再設定
	/// </summary>
	/// <param name="_cardId">カードID</param>
	/// <param name="_setExp">経験値</param>
	/// <param name="_bCnt">LIM回数</param>
	public void SetByExp(string _cardId, int _setExp, int _bCnt)
	{
		SetByCardID(_cardId, _setExp, -1, _bCnt);
	}

	/// <summary>
	/// @brief データをLvで再設定
	/// </summary>
	/// <param name="_cardId">カードID</param>
	/// <param name="_setLv">レベル</param>
	/// <param name="_bCnt">LIM回数</param>
	public void SetByLv(string _cardId, int _setLv, int _bCnt)
	{
		SetByCardID(_cardId, -1, _setLv, _bCnt);
	}

	/// <summary>
	/// @brief データを再設定
	/// </summary>
	/// <param name="_cardId">カードID</param>
	/// <param name="_setExp">経験値(必須)</param>
	/// <param name="_setLv">セットレベル(115以降の引数なし(-1))</param>
	/// <param name="_bCnt">LIM回数</param>
	public void SetByCardID(string _cardId, int _setExp, int _setLv, int _bCnt)
	{
		CardDataManager.GetCardParam(_cardId, ref cardParam);
		// Every dependent lookup reads IDs from card, so GetCardParam must come first.
		CardDataManager.GetSkillParam(card.skillID, ref skillParam);
		CardDataManager.GetSkillParam(card.leadSkillID, ref leaderSkillParam);
		CardDataManager.GetLvParam(card.expID, ref lvDataParam);
		CardDataManager.GetLvParam(card.hpID, ref hpDataParam);
		CardDataManager.GetLvParam(card.atkID, ref atkDataParam);
		CardDataManager.GetLvParam(card.defID, ref defDataParam);
		CardDataManager.GetLvParam(card.intID, ref intDataParam);
		CardDataManager.GetLvParam(card.mndID, ref mndDataParam);

		attrAffinityAtk[1]	= cardParam.attrFireAtkValue;
		attrAffinityAtk[2]	= cardParam.attrWaterAtkValue;
		attrAffinityAtk[3]	= cardParam.attrWoodAtkValue;
		attrAffinityAtk[4]	= cardParam.attrLightAtkValue;
		attrAffinityAtk[5]	= cardParam.attrDarkAtkValue;
		attrAffinityDef[1]	= cardParam.attrFireDefValue;
		attrAffinityDef[2]	= cardParam.attrWaterDefValue;
		attrAffinityDef[3]	= cardParam.attrWoodDefValue;
		attrAffinityDef[4]	= cardParam.attrLightDefValue;
		attrAffinityDef[5]	= cardParam.attrDarkDefValue;

		// setExp and setLv are stored before Create, which reads them to decide between exp and
		// level.
		breakCnt			= _bCnt;
		setExp				= _setExp;
		setLv				= _setLv;
		cardType			= CARD_TYPE.TYPE_NORMAL;
		id_					= card.cardID;
		sortIndex			= card.cardNo;

		Create();
	}

	/// <summary>
	/// 進化しきった場合のレアリティ取得.
	/// </summary>
	private RarityType.ID GetMaxRank( CardParamData _thisCard )
	{
		// Follows the evolve chain one step at a time and stops when there is no next card or the
		// rarity does not change. Each step repeats the lookup for the next card.
		RarityType.ID			rare = _thisCard.rare;
		CardParamData			nextCardParam = new CardParamData();
		CardEvolveParamData		evolveParam = new CardEvolveParamData();

		// 進化する先のカードがある場合
		if ( CardDataManager.GetEvolveParam(_thisCard.cardID, ref evolveParam) &&
			 CardDataManager.GetCardParam(evolveParam.afterCardID, ref nextCardParam) &&
			 rare != nextCardParam.rare )
		{
			// 進化先が有効なら算出値を更新
			rare = GetMaxRank(CardDataManager.GetCardParam(evolveParam.afterCardID));
		}

		return rare;
	}

	/// <summary>
	/// Sets the equip.
	/// </summary>
	/// <param name="_iw">Iw.</param>
	public void SetEquip(ItemWork _iw)
	{
		// An item can back only one card, so it is first taken off any card that already holds it.
		if (_iw.card != null)
		{
			_iw.card.ResetEquip();
		}
		// This card's current item is released before the new one is linked.
		ResetEquip();
		equipParam				= _iw;
		equipParam.card			= this;
		// Stats are rebuilt at once so they reflect the new equipment.
		SetParam();
	}

	/// <summary>
	/// Resets the equit info
	/// </summary>
	public void ResetEquip()
	{
		if (equip != null)
		{
			// The back-link on the old item is cleared, so the item no longer points to this card.
			equip.CardReset();
		}
		equipParam				= null;
		SetParam();
	}
	
	/// <summary>
	/// Determines whether this instance is equip.
	/// </summary>
	/// <returns><c>true</c> if this instance is equip; otherwise, <c>false</c>.</returns>
	public override bool isEquip()
	{
		if (equipParam == null)
		{
			return false;
		}
		if (equipParam == null)
		{
			return false;
		}
		if (equipParam.IsNull())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// カードのパラメーターを取得
	/// </summary>
	/// <returns></returns>
	public override CardParamData GetCardParam()
	{
		return cardParam;
	}

	/// <summary>
	/// 最大レアリティを取得.
	/// </summary>
	/// <returns>最大レアリティ</returns>
	public override RarityType.ID GetMaxRare()
	{
		return maxRare;
	}

	/// <summary>
	/// 現在の進化段階を取得.
	/// </summary>
	/// <returns>現在の進化段階</returns>
	public override int GetNowEvolveCount()
	{
		System.Collections.Generic.List<string> CardIdList = CardDataManager.GetEvolveLinkList(card.cardID);
		if ( CardIdList.Count <= 1 )	{ return 0; }

		// A card missing from its own chain is treated as stage 0.
		int nowCount = CardIdList.IndexOf(card.cardID);
		if ( nowCount < 0 )	{ nowCount = 0; }

		return nowCount;
	}


	/// <summary>
	/// 残り進化可能回数を取得.
	/// </summary>
	/// <returns>残り進化可能回数</returns>
	public override int GetRemainEvolveCount()
	{
		System.Collections.Generic.List<string> CardIdList = CardDataManager.GetEvolveLinkList(card.cardID);
		if ( CardIdList.Count <= 1 )	{ return 0; }

		int nowCount = CardIdList.IndexOf(card.cardID);
		// For a chain of 4 with the card at index 1, the remaining count is 4-(1+1)=2. A card that
		// is not found counts as index -1 and gives Count.
		int remainCount = CardIdList.Count - (nowCount + 1);
		if ( remainCount < 0 )	{ remainCount = 0; }

		return remainCount;
	}
	
	/// <summary>
	/// 進化扱い回数を取得.
	/// </summary>
	/// <returns>進化扱い回数</returns>
	public override int GetMaxEvolveCount()
	{
		System.Collections.Generic.List<string> CardIdList = CardDataManager.GetEvolveLinkList(card.cardID);
		return (CardIdList.Count <= 1) ? 0 : CardIdList.Count -1;
	}

	/// <summary>
	/// クローンしたインスタンスを作成.
	/// 浅いため値型はクローンされる
	/// </summary>
	/// <returns>クローンしたインスタンス</returns>
	public CardWork Clone()
	{
        // MemberwiseClone copies references, so each array is cloned by hand; otherwise the two
        // copies would share affinity values.
        CardWork item = (CardWork)MemberwiseClone();

        item.attrAffinityDef_ = (float[])attrAffinityDef_.Clone();
        item.attrAffinityAtk_ = (float[])attrAffinityAtk_.Clone();

        item.cateAffinityAtk_ = (float[])cateAffinityAtk_.Clone();
        item.cateAffinityDef_ = (float[])cateAffinityDef_.Clone();

        item.abnormalProba_ = (float[])abnormalProba_.Clone();

        // クローンされない浅いクラスを個別にコピーしてあげる
        if (equipParam != null) {
            // The equipped item is copied too, but the copy's card field still points to the
            // source card.
            item.equipParam = equipParam.Clone();
        }

        return item;
	}

	/// <summary>
	/// 受信パラメーターに変換
	/// </summary>
	/// <returns></returns>
	public override object ToRecvParam()
	{
		// Only the exp is sent, not the level or stats; FromRecvParam rebuilds those from exp.
		return new SolviVik.PhantomDataConverter()
		{
			cate 		= (int)cate,
			itemID 		= id,
			exp 		= exp,
			num 		= 1,
			isLock 		= isLock,
			obtainTime 	= SolviVik.TimeUtil.ToUnixTime(obtainTime),
			innerID		= innerID,
			ownerID		= ownerID,
		};
	}

	/// <summary>
	///	デシリアライズ
	/// </summary>
	/// <param name="_outParam"></param>
	public override void FromRecvParam( object _outParam )
	{
		SolviVik.PhantomDataConverter	conv	= _outParam as SolviVik.PhantomDataConverter;

		// Init clears all derived state before the rebuild, so an object can be reused.
		Init();
		// A level of 0 is passed, so the exp always decides the level. The LIM count resets to 0.
		SetByCardID(conv.itemID, conv.exp, 0, 0);
		isLock_			= conv.isLock;
		innerID_		= conv.innerID;
		ownerID			= conv.ownerID;

		obtainTime		= SolviVik.TimeUtil.ToDateTime(conv.obtainTime);
	}


#region info

	/// <summary>
	/// カード情報
	/// </summary>
	public CardParamData card { get{ return cardParam; } }

	/// <summary>
	/// スキル情報
	/// </summary>
	public CardSkillParamData skill { get{ return skillParam;} set{ skillParam = value; } }

	/// <summary>
	/// リーダースキル情報
	/// </summary>
	public CardSkillParamData	leaderSkill { get{ return leaderSkillParam;} set{ leaderSkillParam = value; } }

	/// <summary>
	/// レベル情報
	/// </summary>
	public CardLvParamData lvData { get{ return lvDataParam; } }

	/// <summary>
	/// レベル情報(hpのみ)
	/// </summary>
	public CardLvParamData hpData { get{ return hpDataParam; } }

	/// <summary>
	/// レベル情報(攻撃力のみ)
	/// </summary>
	public CardLvParamData atkData { get{ return atkDataParam; } }

	/// <summary>
	/// レベル情報(防御力のみ)
	/// </summary>
	public CardLvParamData defData { get{ return defDataParam; } }

	/// <summary>
	/// レベル情報(知力のみ)
	/// </summary>
	public CardLvParamData intData { get{ return intDataParam; } }

	/// <summary>
	/// レベル情報(精神力のみ)
	/// </summary>
	public CardLvParamData mndData { get{ return mndDataParam; } }

	/// <summary>
	/// 装備
	/// </summary>
	public ItemWork equip { get { return equipParam; } }

#endregion

	/// <summary>
	/// レベルアップ素材になった場合の経験値を取得
	/// </summary>
	/// <returns></returns>
	public override int GetLvUpExp()
	{
		// The exp given as material grows with level; for example, a level 5 card with lvupExp 20
		// gives 100.
		return lv * cardParam.lvupExp;
	}

	/// <summary>
	/// @brief 限界突破回数を返す
	/// @return	限界突破回数
	/// </summary>
	public override int GetBreakCnt()
	{
		return breakCnt;
	}

	/// <summary>
	/// レベルアップ素材になった場合の基礎コアを取得.
	/// </summary>
	/// <returns></returns>
	public override int GetLvUpBaseCore()
	{
		return CardDataManager.GetRareBaseCore(cardParam.rare);
	}

	/// <summary>
	/// スクラップ素材になった場合のスクラップポイントを取得
	/// 0だとスクラップ素材になれない
	/// </summary>
	/// <returns></returns>
	public override int GetSellPrice()
	{
		if (IsSell() == false)
		{
			return 0;
		}
		// The sell value grows with level; for example, a sellPrice of 30 at level 4 gives 120.
		return card.sellPrice * lv;
	}

	/// <summary>
	/// アイテム名を取得
	/// テキストマスタ版
	/// </summary>
	/// <returns></returns>
	public override string GetItemName()
	{
		return card.cardName;
	}

	/// <summary>
	/// 消失確認に表示する文の取得
	/// </summary>
	/// <returns></returns>
	public override int GetDisapCheckText()
	{
		return card.disapCheck;
	}

	/// <summary>
	/// スクラップ可能かを取得
	/// </summary>
	/// <returns></returns>
	public override bool IsSell()
	{
		return 0 < card.sellPrice;
	}

	/// <summary>
	/// 袋に詰められるアイテムか.
	/// </summary>
	/// <returns></returns>
	public override bool IsAddBag()
	{
		return null == card ? false : true;
	}

	/// <summary>
	/// 現在の最大レアを取得
	/// </summary>
	/// <returns>最大レア</returns>
	public RarityType.ID maxRare { get { return GetMaxRank(card); } }
}	// CardWork

}	// Sollanex
