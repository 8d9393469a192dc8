using System.Collections.Generic;
using MiniJSON;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// プレイヤーデータ: the player part of the GET_ALL reply (the whole reply dictionary) and of
	/// the "user" JSON in any reply's item info. Every key is optional; SetWork applies only the
	/// keys present, so a reply may carry just what changed.
	///   name         : string
	///   exp          : int, rank experience (the rank follows from it)
	///   stamina      : int, stamina now
	///   staminaTime  : long, UTC ticks of the last stamina recovery point
	///   crystalFree  : int, free crystals (ECrystalWork.ITEM_ID_FREE)
	///   crystalToll  : int, paid crystals (ECrystalWork.ITEM_ID_TOLL)
	///   bagLv        : int, card hold level
	///   deckSetCount : int, number of deck sets
	///   deckNo       : int, selected deck set
	///   flag         : JSON text, list of the user flag bytes (flag 0 = lowest bit of byte 0),
	///                  as sent by UPDATE_FLAG
	///   stages       : JSON text, list of {stageID: StageID name, clearCnt: int,
	///                  bonus: [QuestBonusType names obtained], evalPoint: int}
	/// </summary>
	public class PlayerDataConverter
	{
		private Dictionary<string, object> dic_;

		public PlayerDataConverter(Dictionary<string, object> _dic)
		{
			dic_ = (null != _dic) ? _dic : new Dictionary<string, object>();
		}

		/// <summary>
		/// Work反映.
		/// </summary>
		public void SetWork()
		{
			if (null == dic_ || null == Work.instance) { return; }

			if (dic_.ContainsKey("name"))
			{
				Work.player.Set((string)ImpOperator.Cast(dic_["name"]));
			}

			if (dic_.ContainsKey("exp"))
			{
				Work.exp.SetExp((int)ImpOperator.Cast(dic_["exp"]));
				Work.stamina.SetRank(Work.exp.rank);
			}

			if (dic_.ContainsKey("stamina"))
			{
				Work.stamina.Set((int)ImpOperator.Cast(dic_["stamina"]));
			}
			if (dic_.ContainsKey("staminaTime"))
			{
				Work.stamina.SetRecoverTime((long)ImpOperator.Cast(dic_["staminaTime"]));
			}

			if (dic_.ContainsKey("crystalFree"))
			{
				Work.eCrystal.Set(ECrystalWork.ITEM_ID_FREE, (int)ImpOperator.Cast(dic_["crystalFree"]));
			}
			if (dic_.ContainsKey("crystalToll"))
			{
				Work.eCrystal.Set(ECrystalWork.ITEM_ID_TOLL, (int)ImpOperator.Cast(dic_["crystalToll"]));
			}

			if (dic_.ContainsKey("bagLv"))
			{
				int bagLv = (int)ImpOperator.Cast(dic_["bagLv"]);
				while (Work.bag.bagHaveLv < bagLv && Work.bag.IncBagHaveLv()) { }
			}
			if (dic_.ContainsKey("deckSetCount"))
			{
				int deckSetCount = (int)ImpOperator.Cast(dic_["deckSetCount"]);
				while (Work.bag.deckSetCount < deckSetCount && Work.bag.AddNewDeckSet()) { }
			}
			if (dic_.ContainsKey("deckNo"))
			{
				Work.bag.selectDeckSet = (int)ImpOperator.Cast(dic_["deckNo"]);
			}

			if (dic_.ContainsKey("flag"))
			{
				SetFlag((string)ImpOperator.Cast(dic_["flag"]));
			}

			if (dic_.ContainsKey("stages"))
			{
				SetStage((string)ImpOperator.Cast(dic_["stages"]));
			}
		}

		public void Destroy()
		{
			dic_ = null;
		}

		/// <summary>
		/// A shorter list is filled up with cleared bytes to the full flag count.
		/// </summary>
		private static void SetFlag(string _json)
		{
			List<object> list = Json.Deserialize(_json) as List<object>;
			if (null == list) { return; }

			List<byte> bytes = new List<byte>();
			foreach (object obj in list)
			{
				bytes.Add((byte)ImpOperator.Cast(obj));
			}
			int byteSize = ((FlagWork.USER_FLAG_NUM - 1) / 8) + 1;
			while (bytes.Count < byteSize) { bytes.Add(0); }

			Work.flag.SetUserFlagList(bytes);
		}

		private static void SetStage(string _json)
		{
			List<object> list = Json.Deserialize(_json) as List<object>;
			if (null == list) { return; }

			foreach (object obj in list)
			{
				Dictionary<string, object> stage = obj as Dictionary<string, object>;
				if (null == stage) { continue; }

				List<QuestBonusType.ID> bonusList = new List<QuestBonusType.ID>();
				List<object> bonus = stage.SafeGetValue("bonus") as List<object>;
				if (null != bonus)
				{
					foreach (object name in bonus)
					{
						bonusList.Add(EnumUtil.NameToEnum<QuestBonusType.ID>((string)ImpOperator.Cast(name)));
					}
				}

				Work.quest.InitStage(
					(string)stage.SafeGetObjectValue("stageID"),
					(int)stage.SafeGetObjectValue("clearCnt"),
					bonusList,
					(int)stage.SafeGetObjectValue("evalPoint"));
			}
			Work.quest.InitStageEnd();
		}
	}
}
