/*
 * Holds the card master data loaded from five JSON tables and serves it through static lookups on
 * the singleton instance. GetURL gives the base class the table paths. CreateDic receives a table
 * index, casts it to JSON_URL_TYPE and fills the matching dictionary through CreateParamData; for
 * the evolve table it then rebuilds the reverse map dicEvolveR_ from the finished forward table.
 * When the instance is absent, the static getters return a freshly built empty record whose
 * IsNull() is true, or an empty list. The data classes below reset themselves in Init, fill
 * themselves from one parsed JSON object in SetByObject, and expose GetKey and IsNull.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SolviVik;
using UnityEngine;
		
namespace Sollanex
{
  /// <summary>
  /// カードのパラメータデータのマネージャクラス
  /// </summary>
	public class CardDataManager : ParamDataManagerBase<CardDataManager>
	{
    /// <summary> ゲームURLリスト.大量にあるのでジェネリックに対応しない</summary>
    private static readonly string[] JSON_URL_LIST =
    {
      "json/cardParam",   //カード
      "json/cardRareParam",   //レアリティ
      "json/cardSkillParam",  //スキル
      "json/cardLvParam",     //Lv
      "json/cardEvolveParam",   //進化
    };

    /// <summary> JSONのURLのタイプ </summary>
    private enum JSON_URL_TYPE
    {
      /// <summary>
      /// The values run 0 to 4 in the same order as JSON_URL_LIST, so a position in that list casts
      /// directly to its table type in CreateDic; adding a table means adding an entry to both at
      /// the same position.
      /// </summary>
      CARD_PARAM = 0,
      RARE_PARAM,
      SKILL_PARAM,
      LV_PARAM,
      EVOLVE_PARAM,
    }

    // --------------------------- 派生 ---------------------------
    public static CardParamData GetCardParam(string _cardID)
    {
      // The empty record built first is the result when no manager instance exists, and it is also
      // passed to SafeGetValue as the fallback value; its empty cardID makes IsNull() true.
      var ret = new CardParamData();
      if (null == instance) return ret;
      ret = instance.dicCardParam_.SafeGetValue(_cardID, ret);
      return ret;
    }
    public static bool GetCardParam(string _cardID, ref CardParamData _ret)
    {
      // Bool form of the lookup: _ret is always overwritten, and the return value is true only
      // when the record is not empty, so callers can branch without a separate IsNull() check.
      _ret = GetCardParam(_cardID);
      return !_ret.IsNull();
    }
    public static CardRareParamData GetRareParam(RarityType.ID _rareType)
    {
      var ret = new CardRareParamData();
      if (null == instance) return ret;
      // Rarity records are keyed by the enum value itself rather than a string ID; the fallback
      // record has type RARE_NULL, which is what its IsNull() tests.
      ret = instance.dicRareParam_.SafeGetValue(_rareType, ret);
      return ret;
    }
    public static bool GetRareParam(RarityType.ID _rareType, ref CardRareParamData _ret)
    {
      _ret = GetRareParam(_rareType);
      return !_ret.IsNull();
    }
    public static int GetRareBaseCore(RarityType.ID _rareType)
    {
      // These shortcut getters read one field from GetRareParam without checking IsNull(); an
      // empty record, as returned when no manager exists, yields 0 for each of them because Init
      // zeroes all its numbers.
      return GetRareParam(_rareType).baseCost;
    }
    public static float GetRareRewardCoreBase(RarityType.ID _rareType)
    {
      return GetRareParam(_rareType).rewardCoreBase;
    }
    public static int GetRareRewardCoreOffAdd(RarityType.ID _rareType)
    {
      return GetRareParam(_rareType).rewardCoreOffAdd;
    }
    public static float GetRareRewardExpBase(RarityType.ID _rareType)
    {
      return GetRareParam(_rareType).rewardExpBase;
    }
    public static int GetRareRewardExpOffAdd(RarityType.ID _rareType)
    {
      return GetRareParam(_rareType).rewardExpOffAdd;
    }
    public static CardSkillParamData GetSkillParam(string _skillID)
    {
      var ret = new CardSkillParamData();
      if (null == instance) return ret;
      // Same pattern as GetCardParam: a new instance when no manager exists, and that instance as
      // the SafeGetValue fallback.
      ret = instance.dicSkillParam_.SafeGetValue(_skillID, ret);
      return ret;
    }
    public static bool GetSkillParam(string _skillID, ref CardSkillParamData _ret)
    {
      _ret = GetSkillParam(_skillID);
      return !_ret.IsNull();
    }
    public static CardLvParamData GetLvParam(string _cardLvParamID)
    {
      var ret = new CardLvParamData();
      if (null == instance) return ret;
      // Level tables are keyed by cardLvParamID, the value CardLvParamData.GetKey returns, not by
      // card ID.
      ret = instance.dicLvParam_.SafeGetValue(_cardLvParamID, ret);
      return ret;
    }
    public static bool GetLvParam(string _cardLvParamID, ref CardLvParamData _ret)
    {
      _ret = GetLvParam(_cardLvParamID);
      return !_ret.IsNull();
    }
    public static CardEvolveParamData GetEvolveParam(string _evoID)
    {
      var ret = new CardEvolveParamData();
      if (null == instance) return ret;
      // Looked up by the source card ID, since CardEvolveParamData.GetKey returns beforeCardID;
      // afterCardID of the result is the card it evolves into.
      ret = instance.dicEvolveParam_.SafeGetValue(_evoID, ret);
      return ret;
    }
    public static bool GetEvolveParam(string _evoID, ref CardEvolveParamData _ret)
    {
      _ret = GetEvolveParam(_evoID);
      return !_ret.IsNull();
    }
    public static List<string> GetEvolveReverseList(string _cardID)
    {
      var ret = new List<string>();
      if (null == instance) return ret;
      // Reverse lookup: given an evolved card's ID, gives the source card IDs that evolve into it,
      // as collected and sorted by CreateDicEvolveR; with no manager the result is a new empty
      // list.
      ret = instance.dicEvolveR_.SafeGetValue(_cardID, ret);
      return ret;
    }
    public static List<string> GetEvolveLinkList(string _cardID)
    {
      var ret = new List<string>();
      // Builds the whole evolution chain that contains _cardID, ordered from the earliest form to
      // the last, with _cardID itself always included even when it has no evolve data; null or
      // empty input gives an empty list.
      if (string.IsNullOrEmpty(_cardID)) return ret;
      var cardID = _cardID;
      ret.Add(cardID);

      // Backward walk: each step asks which cards evolve into the current one and prepends the
      // first of them, stopping when none does. When several sources share one target, only
      // list[0] is followed, the first in the sorted order CreateDicEvolveR leaves.
      for (;;) {
        var list = GetEvolveReverseList(cardID);
        cardID = 0 < list.Count ? list[0] : string.Empty;
        if (! string.IsNullOrEmpty(cardID)) {
          ret.Insert(0, cardID);
        } else {
          break;
        }
      }

      // Forward walk from the original ID again, appending afterCardID for as long as the current
      // card has an evolve record with a non-empty target. Example: with A→B and B→C, a call with
      // B gives [B], then [A, B] after the backward walk, then [A, B, C].
      cardID = _cardID;
      for (;;) {
        var param = GetEvolveParam(cardID);
        // A card with no evolve record gets the empty fallback, whose IsNull() turns the next ID
        // into an empty string and ends the walk.
        cardID = !param.IsNull() ? param.afterCardID : string.Empty;
        if (! string.IsNullOrEmpty(cardID)) {
          ret.Add(cardID);
        } else {
          break;
        }
      }
      
      return ret;
    }
    public static List<string> GetCardIDList()
    {
      var ret = new List<string>();
      if (null == instance) return ret;
      // The key collection is copied into a new list, so callers may add or remove items without
      // touching the dictionary; the same holds for the other list getters below. In the Values
      // variants the elements are the cached record objects themselves, so a change made through a
      // settable property such as skillID is seen by every later lookup.
      ret = new List<string>(instance.dicCardParam_.Keys);
      return ret;
    }
    public static List<CardParamData> GetCardParamList()
    {
      var ret = new List<CardParamData>();
      if (null == instance) return ret;
      ret = new List<CardParamData>(instance.dicCardParam_.Values);
      return ret;
    }
    public static CardParamData[] CardParamValues()
    {
      // Array form of GetCardParamList, built from the copied list; it is empty when no manager
      // exists.
      return GetCardParamList().ToArray();
    }
    public static List<string> GetSkillIDList()
    {
      var ret = new List<string>();
      if (null == instance) return ret;
      ret = new List<string>(instance.dicSkillParam_.Keys);
      return ret;
    }
    public static List<CardSkillParamData> GetSkillParamList()
    {
      var ret = new List<CardSkillParamData>();
      if (null == instance) return ret;
      ret = new List<CardSkillParamData>(instance.dicSkillParam_.Values);
      return ret;
    }
    public static CardSkillParamData[] SkillParamValues()
    {
      return GetSkillParamList().ToArray();
    }
    public static List<string> GetLvParamID()
    {
      var ret = new List<string>();
      if (null == instance) return ret;
      ret = new List<string>(instance.dicLvParam_.Keys);
      return ret;
    }
    public static List<CardLvParamData> GetLvParamList()
    {
      var ret = new List<CardLvParamData>();
      if (null == instance) return ret;
      ret = new List<CardLvParamData>(instance.dicLvParam_.Values);
      return ret;
    }
    public static CardLvParamData[] LvParamValues()
    {
      return GetLvParamList().ToArray();
    }
    public static List<string> GetEvolveIDList()
    {
      var ret = new List<string>();
      if (null == instance) return ret;
      ret = new List<string>(instance.dicEvolveParam_.Keys);
      return ret;
    }
    public static List<CardEvolveParamData> GetEvolveParamList()
    {
      var ret = new List<CardEvolveParamData>();
      if (null == instance) return ret;
      ret = new List<CardEvolveParamData>(instance.dicEvolveParam_.Values);
      return ret;
    }
    public static CardEvolveParamData[] EvolveParamValues()
    {
      return GetEvolveParamList().ToArray();
    }
    public static List<string> GetEvolveAfterIDList()
    {
      var ret = new List<string>();
      if (null == instance) return ret;
      // Keys of the reverse map, meaning each afterCardID found in the evolve table, listed once.
      ret = new List<string>(instance.dicEvolveR_.Keys);
      return ret;
    }
    public static Color GetAttrColor(AttrType.ID _attr)
    {
      // Each channel value from AttrType is narrowed to a byte for Color32, and the implicit
      // conversion to Color scales it to 0..1, so 255 becomes 1.0; alpha is fixed at 255, fully
      // opaque.
      var r = (byte)AttrType.ID_TO_R_IMP(_attr);
      var g = (byte)AttrType.ID_TO_G_IMP(_attr);
      var b = (byte)AttrType.ID_TO_B_IMP(_attr);
      var a = (byte)255;
      return new Color32(r, g, b, a);
    }
    public static Color GetAttrAddThinColor(AttrType.ID _attr)
    {
      // Same construction as GetAttrColor, but it reads the ADDTHIN channel values;
      // GetAttrAddThickColor below reads the ADDTHICK ones.
      var r = (byte)AttrType.ID_TO_ADDTHINR_IMP(_attr);
      var g = (byte)AttrType.ID_TO_ADDTHING_IMP(_attr);
      var b = (byte)AttrType.ID_TO_ADDTHINB_IMP(_attr);
      var a = (byte)255;
      return new Color32(r, g, b, a);
    }
    public static Color GetAttrAddThickColor(AttrType.ID _attr)
    {
      var r = (byte)AttrType.ID_TO_ADDTHICKR_IMP(_attr);
      var g = (byte)AttrType.ID_TO_ADDTHICKG_IMP(_attr);
      var b = (byte)AttrType.ID_TO_ADDTHICKB_IMP(_attr);
      var a = (byte)255;
      return new Color32(r, g, b, a);
    }
    public static float[] GetAttrAffinityAtk(AttrType.ID _attr)
    {
      // The array is indexed by attribute ID and is ATTR_MAX long. The null attribute slot is
      // always 0.
      var ret = new float[(int)AttrType.ID.ATTR_MAX];
      ret[(int)AttrType.ID.ATTR_NULL]     = 0f;
      // Each table value is a percentage turned into a multiplier by dividing by 100, so 150
      // becomes 1.5 and 100 becomes 1.0.
      ret[(int)AttrType.ID.ATTR_FIRE]     = (float)AttrType.ID_TO_ATKFIRE_IMP(_attr) / 100f;
      ret[(int)AttrType.ID.ATTR_WATER]    = (float)AttrType.ID_TO_ATKWATER_IMP(_attr) / 100f;
      ret[(int)AttrType.ID.ATTR_WOOD]     = (float)AttrType.ID_TO_ATKWOOD_IMP(_attr) / 100f;
      ret[(int)AttrType.ID.ATTR_LIGHT]    = (float)AttrType.ID_TO_ATKLIGHT_IMP(_attr) / 100f;
      ret[(int)AttrType.ID.ATTR_DARK]     = (float)AttrType.ID_TO_ATKDARK_IMP(_attr) / 100f;
      return ret;
    }

    // --------------------------- オーバーライド ---------------------------
    protected override void CreateDic(int _idx, List<object> _listJson)
    {
      // A value outside 0..4 matches no case and leaves every dictionary unchanged.
      switch((JSON_URL_TYPE)_idx) {
      case JSON_URL_TYPE.CARD_PARAM:
        CreateParamData(dicCardParam_, _listJson);
        break;
      case JSON_URL_TYPE.RARE_PARAM:
        CreateParamData(dicRareParam_, _listJson);
        break;
      case JSON_URL_TYPE.SKILL_PARAM:
        CreateParamData(dicSkillParam_, _listJson);
        break;
      case JSON_URL_TYPE.LV_PARAM:
        CreateParamData(dicLvParam_, _listJson);
        break;
      case JSON_URL_TYPE.EVOLVE_PARAM:
        CreateParamData(dicEvolveParam_, _listJson);
        // The reverse map is derived from the finished forward evolve table, so it is rebuilt
        // right after that table is filled; building it earlier would leave it empty or stale.
        CreateDicEvolveR(dicEvolveParam_);
        break;
      }
    }

    // --------------------------- 内部実装 ---------------------------
    private Dictionary<string, CardParamData>       dicCardParam_       = new Dictionary<string, CardParamData>();
    /// <summary>
    /// Rarity records use the enum as key; the other tables use string IDs.
    /// </summary>
    private Dictionary<RarityType.ID, CardRareParamData>  dicRareParam_   = new Dictionary<RarityType.ID, CardRareParamData>();
    private Dictionary<string, CardSkillParamData>  dicSkillParam_      = new Dictionary<string, CardSkillParamData>();
    private Dictionary<string, CardLvParamData> dicLvParam_         = new Dictionary<string, CardLvParamData>();
    private Dictionary<string, CardEvolveParamData> dicEvolveParam_     = new Dictionary<string, CardEvolveParamData>();
    /// <summary>
    /// Reverse evolve map: the key is an afterCardID, the value is the sorted list of evolve-table
    /// keys whose records evolve into it. Only CreateDicEvolveR fills it.
    /// </summary>
    private Dictionary<string, List<string>>    dicEvolveR_         = new Dictionary<string, List<string>>();

    private void CreateDicEvolveR(Dictionary<string, CardEvolveParamData> _dic)
    {
      // Cleared first so that a reload of the evolve table replaces the source lists instead of
      // adding to them.
      dicEvolveR_.Clear();

      foreach (var p in _dic) {
        var evolveParam = p.Value;
        // Reuses the list already collected for this target, or starts a new one when the target
        // has not been seen yet.
        var list = dicEvolveR_.SafeGetValue(evolveParam.afterCardID, default(List<string>));
        if (list == null) {
          list = new List<string>();
        }
        // Keeps each source key at most once in a target's list.
        if (0 > list.IndexOf(p.Key)) {
          list.Add(p.Key);
        }

        this.dicEvolveR_[evolveParam.afterCardID] = list;
      }
      // Sorting gives each target's sources a fixed order that does not depend on dictionary
      // enumeration; GetEvolveLinkList relies on this when it takes list[0]. Example: entries X→Z
      // and Y→Z give dicEvolveR_[Z] = [X, Y].
      foreach (var p in dicEvolveR_) {
        if (1 < p.Value.Count) {
          p.Value.Sort();
        }
      }
    }

    #region -------------------------- VERIFY_FUNC ---------------------------
    /// <summary>
    /// Calls to this and the other Verify methods are dropped from builds where ENABLE_VERIFY_DIC
    /// is not defined. Dictionary.Add throws on a duplicate key, so adding every serialNo, and then
    /// every positive cardNo, as a key fails at the first repeat.
    /// </summary>
    [Conditional("ENABLE_VERIFY_DIC")] private void VerifyDicCardParam(Dictionary<string, CardParamData> _dic)
    {
      var temp = new Dictionary<int, int>();
      foreach (var p in _dic.Values) {
        temp.Add(p.serialNo, 0);
      }
      for(int i = 1; i < temp.Count; ++i) {
      }
      temp.Clear();
      foreach (var p in _dic.Values) {
        // Cards with cardNo 0 or below are left out of the uniqueness check, so any number of them
        // may share such a value.
        if (0 >= p.cardNo) continue;
        temp.Add(p.cardNo, 0);
      }
      for(int i = 1; i < temp.Count; ++i) {
      }
    }
    [Conditional("ENABLE_VERIFY_DIC")] private void VerifyDicRareParam(Dictionary<RarityType.ID, CardRareParamData> _dic)
    {
    }
    [Conditional("ENABLE_VERIFY_DIC")] private void VerifyDicSkillParam(Dictionary<string, CardSkillParamData> _dic)
    {
    }
    [Conditional("ENABLE_VERIFY_DIC")] private void VerifyDicLvParam(Dictionary<string, CardLvParamData> _dic)
    {
    }
    [Conditional("ENABLE_VERIFY_DIC")] private void VerifyDicEvolveParam(Dictionary<string, CardEvolveParamData> _dic)
    {
    }
    #endregion // VERIFY_FUNC

    /// <summary> パスの取得関数 大量にあるのでジェネリックに対応しない </summary>
    protected override string[] GetURL()
    {
      // Returns the static table itself, whose order matches JSON_URL_TYPE.
      return JSON_URL_LIST;
    }


  }
  /// <summary>
  /// One evolution step from the evolve table: a source card ID and the card it becomes. GetKey
  /// returns the source ID, so the forward table holds one target per source.
  /// </summary>
  public class CardEvolveParamData : ParamDataBase2<string>
  {
    public CardEvolveParamData() { Init(); }

    public override void Init()
    {
      this.beforeCardID      = string.Empty;
      this.afterCardID       = string.Empty;
    }
    public override void SetByObject(Dictionary<string, object> _obj)
    {
      // Init runs first so that a record filled from another row keeps no values from the previous
      // one; every SetByObject in this file follows this pattern.
      Init();
      this.beforeCardID = (string)_obj.SafeGetObjectValue("BeforCardID");
      this.afterCardID  = (string)_obj.SafeGetObjectValue("AfterCardID");
    }

    // --------------------------- オーバーライド ---------------------------
    public override string GetKey()
    {
      return beforeCardID;
    }
    // --------------------------- 派生 ---------------------------
    public override bool IsNull()
    {
      // A record with no source ID counts as empty, which is also its state after Init.
      return string.IsNullOrEmpty(beforeCardID);
    }

    // --------------------------- プロパティ ---------------------------

    /// <summary> 進化元カードＩＤ </summary>
    public string beforeCardID { get; private set; }
    /// <summary> 進化後カードＩＤ </summary>
    public string afterCardID { get; private set; }

    // --------------------------- 内部実装 ---------------------------

  }
  /// <summary>
  /// Per-level value table: listLvParam holds one float per level, and the index equals the level.
  /// </summary>
  public class CardLvParamData : ParamDataBase2<string>
  {
    /// <summary>
    /// The list is created before Init is called because Init clears it, and a null list would
    /// throw there.
    /// </summary>
    public CardLvParamData()       { listLvParam = new List<float>(); Init(); }

    public override void Init()
    {
      this.cardLvParamID = string.Empty;
      this.listLvParam.Clear();
    }
    public override void SetByObject(Dictionary<string, object> _obj)
    {
      Init();

      this.cardLvParamID = (string)_obj.SafeGetObjectValue("cardLvParamID");
      // Slot 0 holds a placeholder 0 so that level n sits at index n.
      this.listLvParam.Add(0);
			// Reads lv1, lv2 and so on in order, stopping at the first missing key or empty
			// string. Example: lv1 "10", lv2 "20" and no lv3 give [0, 10, 20] and numLvParam 3.
			for (int i = 1; _obj.ContainsKey("lv"+ i); ++i) {
				string lvString = (string)_obj.SafeGetObjectValue("lv"+ i);
				if(string.IsNullOrEmpty(lvString)) break;
				float value = (float)lvString.Cast();
				this.listLvParam.Add(value);
			}
		}

    // --------------------------- オーバーライド ---------------------------
    public override string GetKey()
    {
      return this.cardLvParamID;
    }
    /// <summary>
    /// The integer form truncates toward zero, so 12.7 becomes 12.
    /// </summary>
    public int GetByLv(int _lv){return (int)GetByLvF(_lv);}
    public float GetByLvF(int _lv)
    {
      // A level below 0 or past the last stored one returns 0 instead of throwing; with the list
      // above, GetByLvF(2) is 20 and GetByLvF(3) is 0.
      if (0 > _lv || _lv >= this.listLvParam.Count) return 0;
      return this.listLvParam[_lv];
    }

    // --------------------------- 派生 ---------------------------
    public int numLvParam
    {
      // The count includes the placeholder at index 0, so it is one more than the highest readable
      // level.
      get { return this.listLvParam.Count; }
    }
    public override bool IsNull()
    {
      return string.IsNullOrEmpty(this.cardLvParamID);
    }

    // --------------------------- プロパティ ---------------------------

    /// <summary> 経験値テーブル </summary>
    public string cardLvParamID { get; private set; }
    /// <summary>
    /// The setter is private, but the getter hands out the list itself, so a caller holding it can
    /// change its contents.
    /// </summary>
    public List<float> listLvParam { get; private set; }

    // --------------------------- 内部実装 ---------------------------

  }

  /// <summary>
  /// Card master record; GetKey and IsNull both use cardID.
  /// </summary>
  public class CardParamData : ParamDataBase2<string>
  {
    public CardParamData() { Init(); }

    public override void Init()
    {
      this.serialNo           = 0;
      this.cardNo             = 0;
      this.cardID             = string.Empty;
      this.cardNameMsgID      = string.Empty;
      this.rare               = RarityType.ID.RARE_NULL;
      this.race1              = CardCategoryType.ID.CATE_NULL;
      this.race2              = CardCategoryType.ID.CATE_NULL;
      this.attr               = AttrType.ID.ATTR_NULL;
      this.statusType         = CardStatusType.ID.STATUS_TYPE_NULL;
      this.cost               = 0;
      // maxLv starts at 1, not 0 like the other numbers.
      this.maxLv              = 1;
      this.atkType            = AtkType.ID.ATK_TYPE_NULL;
      this.hp                 = 0;
      this.atk                = 0;
      this.def                = 0;
      this.intelligence       = 0;
      this.mnd                = 0;
      this.spd                = 0;

      this.attrFireAtkValue   = 0;
      this.attrWaterAtkValue  = 0;
      this.attrWoodAtkValue   = 0;
      this.attrLightAtkValue  = 0;
      this.attrDarkAtkValue   = 0;
      this.attrFireDefValue   = 0;
      this.attrWaterDefValue  = 0;
      this.attrWoodDefValue   = 0;
      this.attrLightDefValue  = 0;
      this.attrDarkDefValue   = 0;

      this.skillID            = string.Empty;
      this.leadSkillID        = string.Empty;
      this.expID              = string.Empty;
      this.hpID               = string.Empty;
      this.atkID              = string.Empty;
      this.defID              = string.Empty;
      this.intID              = string.Empty;
      this.mndID              = string.Empty;
      this.disapCheck         = 0;
      this.lvupExp            = 0;
      this.sellPrice          = 0;
      this.isActivity         = false;
      this.cardImgFileS       = string.Empty;
      this.cardImgFileM       = string.Empty;
      this.cardImgName        = string.Empty;

    }
    public override void SetByObject(Dictionary<string, object> _obj)
    {
      Init();

      this.serialNo           = (int)_obj.SafeGetObjectValue("serialNo");
      this.cardNo             = (int)_obj.SafeGetObjectValue("cardNo");
      this.cardID             = (string)_obj.SafeGetObjectValue("cardID");
      this.cardNameMsgID      = (string)_obj.SafeGetObjectValue("cardName");
      // Enum fields pass their just-reset NULL value as the fallback, and skillID and leadSkillID
      // below pass the reset empty string, while the other fields are cast directly from
      // SafeGetObjectValue.
      this.rare               = _obj.SafeGetObjectEnum("rare", this.rare);
      this.race1              = _obj.SafeGetObjectEnum("cate1", this.race1);
      this.race2              = _obj.SafeGetObjectEnum("cate2", this.race2);
      this.attr               = _obj.SafeGetObjectEnum("attr", this.attr);
      this.statusType         = _obj.SafeGetObjectEnum("statusType", this.statusType);
      this.cost               = (int)_obj.SafeGetObjectValue("cost");
      this.maxLv              = (int)_obj.SafeGetObjectValue("maxLv");
      this.atkType            = _obj.SafeGetObjectEnum("atkType", this.atkType);
      this.hp                 = (int)_obj.SafeGetObjectValue("hp");
      this.atk                = (int)_obj.SafeGetObjectValue("atk");
      this.def                = (int)_obj.SafeGetObjectValue("def");
      // The JSON field "magic" fills intelligence, and "magicID" further down fills intID.
      this.intelligence       = (int)_obj.SafeGetObjectValue("magic");
      this.mnd                = (int)_obj.SafeGetObjectValue("mnd");
      this.spd                = (float)_obj.SafeGetObjectValue("spd");

      // Attribute affinities arrive as percentages and are divided by 100 here, so 120 becomes
      // 1.2.
      this.attrFireAtkValue   = ((float)_obj.SafeGetObjectValue("fireAtk")) / 100.0f;
      this.attrWaterAtkValue  = ((float)_obj.SafeGetObjectValue("waterAtk")) / 100.0f;
      this.attrWoodAtkValue   = ((float)_obj.SafeGetObjectValue("woodAtk")) / 100.0f;
      this.attrLightAtkValue  = ((float)_obj.SafeGetObjectValue("lightAtk")) / 100.0f;
      this.attrDarkAtkValue   = ((float)_obj.SafeGetObjectValue("darkAtk")) / 100.0f;
      this.attrFireDefValue   = ((float)_obj.SafeGetObjectValue("fireDef")) / 100.0f;
      this.attrWaterDefValue  = ((float)_obj.SafeGetObjectValue("waterDef")) / 100.0f;
      this.attrWoodDefValue   = ((float)_obj.SafeGetObjectValue("woodDef")) / 100.0f;
      this.attrLightDefValue  = ((float)_obj.SafeGetObjectValue("lightDef")) / 100.0f;
      this.attrDarkDefValue   = ((float)_obj.SafeGetObjectValue("darkDef")) / 100.0f;

      this.skillID            = (string)_obj.SafeGetObjectValue("skillID", this.skillID);
      this.leadSkillID        = (string)_obj.SafeGetObjectValue("leadSkillID", this.leadSkillID);
      this.expID              = (string)_obj.SafeGetObjectValue("expID");
      this.hpID               = (string)_obj.SafeGetObjectValue("hpID");
      this.atkID              = (string)_obj.SafeGetObjectValue("atkID");
      this.defID              = (string)_obj.SafeGetObjectValue("defID");
      this.intID              = (string)_obj.SafeGetObjectValue("magicID");
      this.mndID              = (string)_obj.SafeGetObjectValue("mndID");
      this.disapCheck         = (int)_obj.SafeGetObjectValue("disapCheck");
      this.lvupExp            = (int)_obj.SafeGetObjectValue("lvupExp");
      this.sellPrice          = (int)_obj.SafeGetObjectValue("sellPrice");
      this.isActivity         = (bool)_obj.SafeGetObjectValue("activity");
      this.cardImgFileS       = (string)_obj.SafeGetObjectValue("cardImgFileS");
      this.cardImgFileM       = (string)_obj.SafeGetObjectValue("cardImgFileM");
      this.cardImgName        = (string)_obj.SafeGetObjectValue("cardImgName");

    }

    // --------------------------- オーバーライド ---------------------------
    public override string GetKey() {return this.cardID;}
    /// <summary>
    /// A record with no cardID counts as empty, which is the state of the fallback that
    /// CardDataManager.GetCardParam returns.
    /// </summary>
    public override bool IsNull()   {return string.IsNullOrEmpty(this.cardID);}

    // --------------------------- 派生 ---------------------------
    public ItemCategoryType.ID cate { get {return ItemCategoryType.ID.CATE_CARD;} }
    /// <summary>
    /// Like cate above, these do not depend on the data: isAddBag is always true and isStack always
    /// false for every card record.
    /// </summary>
    public bool isAddBag            { get {return true;} }
    public bool isStack             { get {return false;} }

    // --------------------------- プロパティ ---------------------------

    /// <summary> シリアルナンバー </summary>
    public int serialNo { get; private set; }
    /// <summary> カードＮｏ </summary>
    public int cardNo { get; private set; }
    /// <summary> カードＩＤ </summary>
    public string cardID { get; private set; }
    /// <summary> カードＮＡＭＥメッセージＩＤ </summary>
        public string cardNameMsgID { get; private set; }
    /// <summary> カード名称 </summary>
    public string cardName {
			get {
				// The name is looked up from cardNameMsgID on every read and is never stored;
				// until MsgManager reports IsComplete, it is an empty string.
				return MsgManager.IsComplete() ? MsgManager.GetText(this.cardNameMsgID, MsgType.ID.MSG_TYPE_CARD) : string.Empty;
			}
		}
    /// <summary> レアリティ </summary>
    public RarityType.ID rare { get; private set; }
    /// <summary> カード種別1 </summary>
    public CardCategoryType.ID race1 { get; private set; }
    /// <summary> カード種別2 </summary>
    public CardCategoryType.ID race2 { get; private set; }
		/// <summary> カード種別1 </summary>
		public CardCategoryType.ID cate1 { get { return race1; } }
		/// <summary> カード種別2 </summary>
		public CardCategoryType.ID cate2 { get { return race2; } }
    /// <summary> 属性 </summary>
    public AttrType.ID attr { get; private set; }
    /// <summary> カード変動種別 </summary>
    public CardStatusType.ID statusType { get; private set; }
    /// <summary> コスト </summary>
    public int cost { get; private set; }
    /// <summary> 最大レベル </summary>
    public int maxLv { get; private set; }
    /// <summary> アタックタイプ </summary>
    public AtkType.ID atkType { get; private set; }
    /// <summary> HP </summary>
    public int hp { get; private set; }
    /// <summary> ATK </summary>
    public int atk { get; private set; }
    /// <summary> DEF </summary>
    public int def { get; private set; }
    /// <summary> MAGIC </summary>
    public int intelligence { get; private set; }
    /// <summary> MND </summary>
    public int mnd { get; private set; }
    /// <summary> SPD </summary>
    public float spd { get; private set; }
    /// <summary> 火属性補正(攻撃) </summary>
    public float attrFireAtkValue { get; private set; }
    /// <summary> 水属性補正(攻撃) </summary>
    public float attrWaterAtkValue { get; private set; }
    /// <summary> 木属性補正(攻撃) </summary>
    public float attrWoodAtkValue { get; private set; }
    /// <summary> 光属性補正(攻撃) </summary>
    public float attrLightAtkValue { get; private set; }
    /// <summary> 闇属性補正(攻撃) </summary>
    public float attrDarkAtkValue { get; private set; }
    /// <summary> 火属性補正(防御) </summary>
    public float attrFireDefValue { get; private set; }
    /// <summary> 水属性補正(防御) </summary>
    public float attrWaterDefValue { get; private set; }
    /// <summary> 木属性補正(防御) </summary>
    public float attrWoodDefValue { get; private set; }
    /// <summary> 光属性補正(防御) </summary>
    public float attrLightDefValue { get; private set; }
    /// <summary> 闇属性補正(防御) </summary>
    public float attrDarkDefValue { get; private set; }
    /// <summary> 基本スキルＩＤ </summary>
    public string skillID { get; set; }
    /// <summary> リーダースキルＩＤ </summary>
    public string leadSkillID { get; set; }
    /// <summary> 経験値テーブルＩＤ </summary>
    public string expID { get; private set; }
    /// <summary> レベルアップテーブル(HP)ＩＤ </summary>
    public string hpID { get; private set; }
    /// <summary> レベルアップテーブル(ATK)ＩＤ </summary>
    public string atkID { get; private set; }
    /// <summary> レベルアップテーブル(DEF)ＩＤ </summary>
    public string defID { get; private set; }
    /// <summary> レベルアップテーブル(MAGIC)ＩＤ </summary>
    public string intID { get; private set; }
    /// <summary> レベルアップテーブル(MND)ＩＤ </summary>
    public string mndID { get; private set; }
    /// <summary> 合成・エボ共通不可 </summary>
    public int disapCheck { get; private set; }
    /// <summary> レベルアップ時に付与する経験値 </summary>
    public int lvupExp { get; private set; }
    /// <summary> 売却価格 </summary>
    public int sellPrice { get; private set; }
    /// <summary> 初期所持状態 </summary>
    public bool isActivity { get; private set; }
    /// <summary> カードグラフィック(小) </summary>
    public string cardImgFileS { get; private set; }
    /// <summary> カードグラフィック(中) </summary>
    public string cardImgFileM { get; private set; }
    /// <summary> カードＮＡＭＥ </summary>
    public string cardImgName { get; private set; }

    // --------------------------- 内部実装 ---------------------------

  }

    /// <summary>
    /// Rarity record keyed by its RarityType.ID, which is read from the JSON field "name".
    /// </summary>
    public class CardRareParamData : ParamDataBase2<RarityType.ID>
  {
    public CardRareParamData() { Init(); }

    public override void Init()
    {
      //Default値入る
      this.type             = RarityType.ID.RARE_NULL;
      this.baseCost         = 0;
      this.rewardCoreBase   = 0;
      this.rewardCoreOffAdd = 0;
      this.rewardExpBase    = 0;
      this.rewardExpOffAdd  = 0;
    }
    public override void SetByObject(Dictionary<string, object> _obj)
    {
      Init();
      // The reset RARE_NULL is the fallback for the enum read, and a row that ends with RARE_NULL
      // counts as empty under IsNull().
      this.type             = _obj.SafeGetObjectEnum("name", this.type);
      this.baseCost         = (int)_obj.SafeGetObjectValue("baseCost");
      this.rewardCoreBase   = (float)_obj.SafeGetObjectValue("rewardCoreBase");
      this.rewardCoreOffAdd = (int)_obj.SafeGetObjectValue("rewardCoreOffAdd");
      this.rewardExpBase    = (float)_obj.SafeGetObjectValue("rewardExpBase");
      this.rewardExpOffAdd  = (int)_obj.SafeGetObjectValue("rewardExpOffAdd");
    }

    // --------------------------- オーバーライド ---------------------------
    public override RarityType.ID GetKey() {
      return this.type;
    }
    // --------------------------- 派生 ---------------------------
    public override bool IsNull() {
      // Empty means the type is still RARE_NULL, as it is after Init.
      return this.type.Equals(RarityType.ID.RARE_NULL);
    }

    // --------------------------- プロパティ ---------------------------

    /// <summary> ID </summary>
    public RarityType.ID type { get; private set; }
    /// <summary> 基本コア </summary>
    public int baseCost { get; private set; }
    /// <summary> 基本報酬コア </summary>
    public float rewardCoreBase { get; private set; }
    /// <summary> 追加取得コア上限 </summary>
    public int rewardCoreOffAdd { get; private set; }
    /// <summary> 基本報酬経験値 </summary>
    public float rewardExpBase { get; private set; }
    /// <summary> 追加取得経験値上限 </summary>
    public int rewardExpOffAdd { get; private set; }

    // --------------------------- 内部実装 ---------------------------
  }
}
