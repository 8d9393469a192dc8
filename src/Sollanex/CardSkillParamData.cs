/*
 * Holds one skill's parameters read from a string-keyed row and keyed by its skill ID. SetByObject
 * resets every field through Init, then copies the plain and enum columns. It gathers the numbered
 * param, buff and effect columns, in order, into three lists. Name and text are looked up from
 * their message IDs only once the message manager reports complete. Clone gives the copy lists of
 * its own, so the copy can be changed without touching the source.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// デュエルスキルパラメータデータ
	/// </summary>
	public class CardSkillParamData : ParamDataBase2<string>
	{
		public CardSkillParamData()
		{
			// The three lists are created once here and Init only clears them, so the same list
			// objects stay in use across later SetByObject calls.
			listParam = new List<float>();
			listBuffID = new List<string>();
			listEffectID = new List<string>();
			Init();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			skillID = string.Empty;
			skillNameMsgID = string.Empty;
			skillTextMsgID = string.Empty;
			type = SkillType.ID.TYPE_NULL;
			genre = SkillGenreType.ID.GENRE_NULL;
			coolTime = 0f;
			ariaTime = 0f;
			omenTime = 0f;
			chargeCount = 0;
			group = TargetType.ID.TARGET_NULL;
			target = TargetType.ID.TARGET_NULL;
			placeTarget = false;
			targetUI_ = string.Empty;
			flagAttr = 0;
			flagRace = 0;
			listParam.Clear();
			listBuffID.Clear();
			listEffectID.Clear();
		}

		/// <summary>
		/// Object型からのセット. ジェネリクス的に使用.
		/// </summary>
		/// <param name="_obj"></param>
		public override void SetByObject(Dictionary<string, object> _obj)
		{
			// Reset first so that values from an earlier row, above all its list entries, never
			// carry over into this one.
			Init();
			skillID = (string)_obj.SafeGetObjectValue("skillID");
			skillNameMsgID = (string)_obj.SafeGetObjectValue("skillName");
			skillTextMsgID = (string)_obj.SafeGetObjectValue("skillText");
			// Each enum column passes the current value as its fallback, and after Init that value
			// is the NULL member.
			type = _obj.SafeGetObjectEnum<SkillType.ID>("type", type);
			genre = _obj.SafeGetObjectEnum<SkillGenreType.ID>("genre", genre);
			coolTime = (float)_obj.SafeGetObjectValue("coolTime");
			ariaTime = (float)_obj.SafeGetObjectValue("ariaTime");
			omenTime = (float)_obj.SafeGetObjectValue("omenTime");
			chargeCount = (int)_obj.SafeGetObjectValue("chargeCount");
			group = _obj.SafeGetObjectEnum<TargetType.ID>("group", group);
			target = _obj.SafeGetObjectEnum<TargetType.ID>("target", target);
			placeTarget = (bool)_obj.SafeGetObjectValue("placeTarget");
			targetUI_ = (string)_obj.SafeGetObjectValue("targetUI");
			flagAttr = (uint)_obj.SafeGetObjectValue("flagAttr");
			flagRace = (uint)_obj.SafeGetObjectValue("flagRace");
			// Numbered columns start at 1 and stop at the first missing index: with param1, param2
			// and param4 present, only the first two are read and param4 is ignored. The buff and
			// effect loops below follow the same rule.
			int _param_idx = 1;
			while (_obj.ContainsKey(string.Format("param{0}", _param_idx))) {
				float _param = (float)_obj.SafeGetObjectValue(string.Format("param{0}", _param_idx));
				listParam.Add(_param);
				++_param_idx;
			}
			_param_idx = 1;
			while (_obj.ContainsKey(string.Format("buff{0}", _param_idx))) {
				string _buffID = (string)_obj.SafeGetObjectValue(string.Format("buff{0}", _param_idx));
				listBuffID.Add(_buffID);
				++_param_idx;
			}
			_param_idx = 1;
			while (_obj.ContainsKey(string.Format("effect{0}", _param_idx))) {
				string _effectID = (string)_obj.SafeGetObjectValue(string.Format("effect{0}", _param_idx));
				listEffectID.Add(_effectID);
				++_param_idx;
			}
		}

		public string targetUI {
			// Only the base name is stored, and the getter builds the prefab path from it: a
			// stored value of X gives Prefab/ui/common/skill/X.prefab.
			get { return "Prefab/ui/common/skill/" + targetUI_ + ".prefab"; }
		}

		private string targetUI_;

		public override string GetKey()
		{
			return skillID;
		}
		public override bool IsNull()
		{
			// A row counts as empty when it has no skill ID, which is also the key that GetKey
			// gives the dictionary.
			return string.IsNullOrEmpty(skillID);
		}

		public CardSkillParamData Clone()
		{
			// MemberwiseClone copies list references, so each list is rebuilt for the copy. The
			// elements are floats and strings, so the copy shares no list that can be changed.
			CardSkillParamData res = (CardSkillParamData)this.MemberwiseClone();
			res.listParam = new List<float>(listParam);
			res.listBuffID = new List<string>(listBuffID);
			res.listEffectID = new List<string>(listEffectID);
			return res;
		}

		//----------------------------------------------------------------
		// アクセサ.
		//----------------------------------------------------------------
		public string skillID { get; private set; }
		public string skillNameMsgID { get; private set; }
		public string skillTextMsgID { get; private set; }
		public string skillName {
			// Before messages finish loading this returns an empty string instead of doing a
			// lookup; skillText below does the same.
			get { return MsgManager.IsComplete() ? MsgManager.GetText(skillNameMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL) : string.Empty; }
		}
		public string skillText {
			get { return MsgManager.IsComplete() ? MsgManager.GetText(skillTextMsgID, MsgType.ID.MSG_TYPE_CARD_SKILL) : string.Empty; }
		}
		public SkillType.ID type { get; private set; }
		public SkillGenreType.ID genre { get; private set; }
		public float coolTime { get; private set; }
		public float ariaTime { get; private set; }
		public float omenTime { get; private set; }
		public int chargeCount { get; private set; }
		public TargetType.ID group { get; private set; }
		public TargetType.ID target { get; private set; }
		public bool placeTarget { get; private set; }		
		public uint flagAttr { get; private set; }
		public uint flagRace { get; private set; }
		/// <summary>
		/// flagCate returns the same value as flagRace; no separate column is read for it.
		/// </summary>
		public uint flagCate { get { return flagRace; } }
		public List<float> listParam { get; private set; }
		public List<string> listBuffID { get; private set; }
		public List<string> listEffectID { get; private set; }

		/// <summary>
		/// These three getters hand out the same list objects as listParam, listBuffID and
		/// listEffectID, not copies.
		/// </summary>
		public List<float> param { get { return listParam; } }
		public List<string> listBuff { get { return listBuffID; } }
		public List<string> effect { get { return listEffectID; } }
	};
}
