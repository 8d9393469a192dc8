/*
 * Holds one daily bonus entry: its ID, count, bonus, trigger and UI types, trigger parameter,
 * first day ID and event ID, plus the ordered list of its days. SetByObject fills the entry from a
 * PARAM row and empties the day list. AddByObject then appends one day for each DATA row, so the
 * PARAM row must be applied first. GetIdx finds a day's position from its ID, and uiName maps the
 * UI type to a name through DailyBonusUIType.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// デイリーボーナスパラメータデータ
	/// </summary>
	public class DailyBonusParamData : ParamDataBase2<string> {
		public DailyBonusParamData() {
			listDayParam = new List<DailyBonusDayParamData>();
			Init();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init() {
			dailyBonusID = string.Empty;
			countType = DailyBonusCountType.ID.TYPE_NULL;
			dailyBonusType = DailyBonusType.ID.TYPE_NULL;
			triggerType = DailyBonusTriggerType.ID.TYPE_NULL;
			triggerParam = string.Empty;
			firstDailyBonusID = string.Empty;
			eventID = string.Empty;
			uiType = DailyBonusUIType.ID.TYPE_NULL;
			listDayParam.Clear();
		}

		/// <summary>
		/// JsonのようなObject型からのセット.
		/// </summary>
		/// <param name="_obj"></param>
		public override void SetByObject(Dictionary<string, object> _obj) {
			string type = (string)_obj.SafeGetObjectValue("dataType");
			// Init clears listDayParam, so calling SetByObject again drops every day added before.
			Init();
			dailyBonusID = (string)_obj.SafeGetObjectValue("dailyBonusID");
			// Each enum column falls back to the current value, which after Init is the NULL
			// member.
			countType = _obj.SafeGetObjectEnum<DailyBonusCountType.ID>("countType", countType);
			dailyBonusType = _obj.SafeGetObjectEnum<DailyBonusType.ID>("bonusType", dailyBonusType);
			triggerType = _obj.SafeGetObjectEnum<DailyBonusTriggerType.ID>("beginTriggerType", triggerType);
			triggerParam = (string)_obj.SafeGetObjectValue("beginTriggerParam");
			firstDailyBonusID = (string)_obj.SafeGetObjectValue("firstBonusID");
			eventID = (string)_obj.SafeGetObjectValue("eventID");
			uiType = _obj.SafeGetObjectEnum<DailyBonusUIType.ID>("uiType", uiType);
		}

		public void AddByObject(Dictionary<string, object> _obj) {
			string type = (string)_obj.SafeGetObjectValue("dataType");
			DailyBonusDayParamData dayParam = new DailyBonusDayParamData();
			dayParam.SetByObject(_obj);
			// dayParamList returns listDayParam itself, so this appends to the entry's own day
			// list, and days keep the order of their rows.
			dayParamList.Add(dayParam);
		}

		/// <summary>
		/// Scans the days in order and returns the index of the first one whose ID matches, or -1
		/// when none does. With days A, B and C, GetIdx of B returns 1.
		/// </summary>
		public int GetIdx(string _bonusID) {
			for(int i = 0; i < listDayParam.Count; i++) {
				// Equals is called on the stored ID, so a null argument compares as false rather
				// than throwing.
				if(listDayParam[i].stateID.Equals(_bonusID)) {
					return i;
				}
			}
			return -1;
		}

		public override string GetKey()
		{
			return dailyBonusID;
		}

		public override bool IsNull()
		{
			return string.IsNullOrEmpty(dailyBonusID);
		}

		public string dailyBonusID { get; private set; }

		public DailyBonusCountType.ID countType { get; private set; }
		public DailyBonusType.ID dailyBonusType { get; private set; }
		public DailyBonusTriggerType.ID triggerType { get; private set; }
		public string triggerParam { get; private set; }
		public string firstDailyBonusID { get; private set; }

		public string eventID { get; private set; }
		public DailyBonusUIType.ID uiType { get; private set; }
		public string uiName { get { return DailyBonusUIType.ID_TO_UINAME(uiType); } }
		public List<DailyBonusDayParamData> listDayParam { get; private set; }
		public List<DailyBonusDayParamData> dayParamList { get { return listDayParam; } }
	}
}
