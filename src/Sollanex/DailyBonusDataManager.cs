/*
 * Loads the daily bonus JSON into a dictionary of bonus entries keyed by bonus ID and answers
 * lookups on it through static methods. Rows are read in order. A PARAM row opens a new entry and
 * adds it to the dictionary, and each DATA row after it is added to that entry as one day. The
 * JSON must therefore list each entry's PARAM row before its DATA rows. Lookups fall back to a new
 * empty entry.
 */
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// デイリーボーナスデータマネージャ
	/// </summary>
	public class DailyBonusDataManager : ParamDataManagerBase<DailyBonusDataManager> {
		// ***************************************************************
		// static関数
		// ***************************************************************
		private static readonly string[] JSON_URL_LIST = {
			"json/dailyBonusParam"
		};

		private Dictionary<string, DailyBonusParamData> dicDailyBonusParam_ = new Dictionary<string, DailyBonusParamData>();

		public static DailyBonusParamData GetDailyBonusParam(string _dailyBonusID) {
			// This new empty entry is the result when there is no instance, and it is also the
			// fallback passed to SafeGetValue.
			DailyBonusParamData paramData = new DailyBonusParamData();

			// インスタンス取得.
			DailyBonusDataManager instance = DailyBonusDataManager.instance;
			if(null == instance) {
				return paramData;
			}

			// デイリーボーナスパラメータデータ取得.
			paramData = instance.dicDailyBonusParam_.SafeGetValue(_dailyBonusID, paramData);

			return paramData;
		}


		public static bool GetDailyBonusParam(string _dailyBonusID, ref DailyBonusParamData _ret)
		{
			_ret = GetDailyBonusParam(_dailyBonusID);
			// True only when the entry found has a bonus ID, which lets callers tell a real hit
			// from the empty fallback.
			return !_ret.IsNull();
		}

		protected override void CreateDic(int _idx, List<object> _listJson) {
			// The index is a position in JSON_URL_LIST, so the enum order must match that array:
			// DAILY_BONUS_PARAM is 0, which is json/dailyBonusParam.
			JSON_URL_TYPE type = (JSON_URL_TYPE)_idx;
			switch(type) {
			case JSON_URL_TYPE.DAILY_BONUS_PARAM:
				CreateDailyBonusParamData(dicDailyBonusParam_, _listJson);
				break;
			default:
				break;
			}
		}

		private void CreateDailyBonusParamData(Dictionary<string, DailyBonusParamData> _dicParam, List<object> _listJson) {
			// Cleared first so that a reload replaces the old entries instead of merging with
			// them.
			_dicParam.Clear();
			DailyBonusParamData _paramBase = null;
			foreach(object _obj in _listJson) {
				Dictionary<string, object> dic = CastJsonDic(_obj);
				string dataType = (string)dic.SafeGetObjectValue("dataType");
				switch(dataType) {
				case "PARAM":
					_paramBase = new DailyBonusParamData();
					_paramBase.SetByObject(dic);

					_dicParam.SafeAdd(_paramBase.GetKey(), _paramBase);
					break;
				case "DATA":
					// _paramBase is the entry opened by the latest PARAM row, so each DATA row
					// attaches to the nearest entry above it.
					_paramBase.AddByObject(dic);
					break;
				default:
					break;
				}
			}
			// Because of the Conditional attribute, calls to VerifyDic are left out of the build
			// unless the ENABLE_VERIFY_DIC symbol is defined.
			VerifyDic(_dicParam);
		}

		/// <summary>
		/// 辞書の中身を確認する
		/// </summary>
		[System.Diagnostics.Conditional("ENABLE_VERIFY_DIC")]
		private void VerifyDic(Dictionary<string, DailyBonusParamData> _dic) {
		}

		protected override string[] GetURL() {
			return JSON_URL_LIST;
		}

		// ***************************************************************
		// enum
		// ***************************************************************
		private enum JSON_URL_TYPE {
			DAILY_BONUS_PARAM,
		};
	};
}
