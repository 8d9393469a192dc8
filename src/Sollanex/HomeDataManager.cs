/*
 * Loads the home-screen and tutorial JSON tables through ResourceManager into a singleton and
 * serves them through static lookups. OnInitialize sets the state to loading and starts a
 * coroutine that requests both assets and waits until both exist. It then runs Setup, which parses
 * each table and marks the state complete. In the home table, a row with a non-empty type opens a
 * HomeParamData group, and the rows after it with an empty type become HomeNoteParamData notes of
 * that group. Tutorial rows map directly by id. The static getters need the singleton to exist and
 * Setup to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sollanex;
using SolviVik;


namespace Sollanex
{
	public class HomeDataManager : SolviVik.SingletonMonoBehaviour<HomeDataManager>
	{
		// state
		private enum LOAD_STATE
		{
			WAIT = 0,
			LOADING,
			COMPLETE,
		}
		// path
		const string HOME_PARAM = "json/homeParam";
		const string TUTOR_PARAM = "json/tutorParam";

		/// <summary>
		/// Holds the type of the most recently opened home group, and later rows with an empty type
		/// attach to it. It is not reset between tables or calls.
		/// </summary>
		string currentKey = string.Empty;

		// data
		private LOAD_STATE LoadState;
		Dictionary<string, HomeParamData> homeParam { get; set; }
		Dictionary<int, TutorParamData> tutorParam { get; set; }

		// json変換
		void Setup()
		{
			homeParam = new Dictionary<string, HomeParamData>();
			tutorParam = new Dictionary<int, TutorParamData>();

			SetData(HOME_PARAM);
			SetData(TUTOR_PARAM);

			LoadState = LOAD_STATE.COMPLETE;
		}

		void SetData(string _url)
		{
			string jsonText = ResourceManager.GetResTextAsset(_url).text;
			JsonData jsonData = new JsonData(jsonText);

			foreach (object value in jsonData.jsonList)
			{
				// The URL selects the parser, so the same loop serves both tables.
				if(_url == HOME_PARAM)
				{
					HomeParamData homeParamData = new HomeParamData();
					homeParamData.SetByObject(value as Dictionary<string, object>);
					// A typed row starts a new group, and Dictionary.Add throws if the same type
					// appears twice.
					if(homeParamData.type != string.Empty)
					{
						currentKey = homeParamData.type;
						homeParam.Add(currentKey, homeParamData);
					}
					else
					{
						// Untyped rows belong to the last typed row above them. If the table
						// starts with an untyped row, currentKey is still empty and this lookup
						// throws KeyNotFoundException.
						homeParam[currentKey].SetParamByObject(value as Dictionary<string, object>);
					}
				}

				if(_url == TUTOR_PARAM)
				{
					TutorParamData tutorParamData = new TutorParamData();
					tutorParamData.SetByObject(value as Dictionary<string, object>);

					// Tutorial rows are keyed by their id column.
					tutorParamData.SafeAddDictionary(
						tutorParam,
						tutorParamData.id,
						tutorParamData
					);
				}
			}
		}

		// 終了しているか
		static public bool IsComplete()
		{
			return (null != SingletonMonoBehaviour<HomeDataManager>.instance) ? SingletonMonoBehaviour<HomeDataManager>.instance.LoadState == LOAD_STATE.COMPLETE : false;
		}

		// ローディング中か
		static public bool IsWaiting()
		{
			return (null != SingletonMonoBehaviour<HomeDataManager>.instance) ? SingletonMonoBehaviour<HomeDataManager>.instance.LoadState == LOAD_STATE.WAIT : false;
		}

		// 初期化（非同期初期化用）
		public override void OnInitialize()
		{
			LoadState = LOAD_STATE.LOADING;
			StartCoroutine(InitCoroutine());
		}

		IEnumerator InitCoroutine()
		{
			ResourceManager.Load(HOME_PARAM);
			ResourceManager.Load(TUTOR_PARAM);

			// Both assets were requested up front, so waiting on them in turn holds Setup back
			// only until the later of the two is available.
			while (ResourceManager.IsExist(HOME_PARAM) == false)
			{
				yield return 0;
			}

			while (ResourceManager.IsExist(TUTOR_PARAM) == false)
			{
				yield return 0;
			}


			Setup();
		}


		// homeパラメータ取得（homeID指定）
		static public HomeParamData GethomeParam(string _homeID)
		{
			HomeParamData hpd = new HomeParamData();
			SingletonMonoBehaviour<HomeDataManager>.instance.homeParam.TryGetValue(_homeID, out hpd);
			return hpd;
		}

		// homeパラメータ取得（全件）
		static public List<HomeParamData> GetAllHomeParam()
		{
			List<HomeParamData> list = new List<HomeParamData>();
			foreach (HomeParamData ent in SingletonMonoBehaviour<HomeDataManager>.instance.homeParam.Values)
			{
				list.Add(ent);
			}
			return list;
		}

		// btnFile名の全リスト取得
		static public List<string> GetAllBtnFileName()
		{
			List<string> list = new List<string>();

			foreach(HomeParamData hpd in SingletonMonoBehaviour<HomeDataManager>.instance.homeParam.Values)
			{
				// Flattens every note of every group, in dictionary order, and keeps duplicate
				// btnFile values.
				foreach(HomeNoteParamData hnpd in hpd.paramList)
				{
					list.Add(hnpd.btnFile);
				}
			}
			return list;
		}


		// HomeIDの全リスト取得
		static public List<string> GetAllHomeID()
		{
			List<string> list = new List<string>();
			foreach(string key in SingletonMonoBehaviour<HomeDataManager>.instance.homeParam.Keys)
			{
				list.Add(key);
			}
			return list;
		}

		// 初心者講座ID指定取得
		static public TutorParamData GetHomeTutorParam(int _id)
		{
			TutorParamData tpd = new TutorParamData();
			SingletonMonoBehaviour<HomeDataManager>.instance.tutorParam.TryGetValue(_id, out tpd);
			return tpd;
		}

		static public List<TutorParamData> GetAllHomeTutorParam()
		{
			List<TutorParamData> list = new List<TutorParamData>();
			foreach(TutorParamData tpd in SingletonMonoBehaviour<HomeDataManager>.instance.tutorParam.Values)
			{
				list.Add(tpd);
			}
			return list;
		}

		static public List<int> GetAllHomeTutorID()
		{
			List<int> list = new List<int>();
			foreach(int key in SingletonMonoBehaviour<HomeDataManager>.instance.tutorParam.Keys)
			{
				list.Add(key);
			}
			return list;
		}

		static public List<string> GetOpeningAllBtnFile()
		{
			return null;
		}

		static public List<HomeNoteParamData> GetOpeningHomeNoteParam(string _type)
		{
			foreach(HomeParamData hpd in SingletonMonoBehaviour<HomeDataManager>.instance.homeParam.Values)
			{
				if(hpd.type == _type)
				{
					// Returns the first note of the first group whose type matches, or null when
					// no group matches.
					return GetOpeningHomeNoteParam(hpd,1);
				}
			}
			return null;
		}

		static public List<HomeNoteParamData> GetOpeningHomeNoteParam(HomeParamData _param , int _max = 1)
		{
			List<HomeNoteParamData> list = new List<HomeNoteParamData>();

			// 先頭から_max件を抜き出す
			foreach(HomeNoteParamData notePD in _param.paramList)
			{
				list.Add(notePD);
				// Stops once _max notes are collected; a group with fewer notes returns all of
				// them.
				if(list.Count >= _max)
				{
					return list;
				}
			}
			return list;
		}

		static public TutorParamData GetOpeningTutorParam()
		{
			// 先頭のものを抜き出す

			foreach(TutorParamData tpd in SingletonMonoBehaviour<HomeDataManager>.instance.tutorParam.Values)
			{
				// Returns the first value in the dictionary's enumeration order, or null when no
				// tutorial rows were loaded.
				return tpd;
			}

			return null;
		}

	}

	/// <summary>
	/// One button entry of a home group. Fields start as empty strings and TYPE_NULL until
	/// SetByObject overwrites them.
	/// </summary>
	public class HomeNoteParamData : ParamDataBase
	{
		// プロパティ
		public HomeNoteParamData()
		{
			helpText = string.Empty;
			btnText = string.Empty;
			btnFile = string.Empty;
			btnName = string.Empty;
			eventTimeID = string.Empty;
			condType = BannerCondType.ID.TYPE_NULL;
			funcName = string.Empty;
			paramList = new List<string>();
		}

		// Jsonから変換
		public override void SetByObject(Dictionary<string, object> _obj)
		{
			base.dic = _obj;
			btnFile = (string)GetData("btnFile");
			btnName = (string)GetData("btnName");
			eventTimeID = (string)GetData("eventTimeID");
			condType = GetData<BannerCondType.ID>("condType", condType);
			funcName = (string)GetData("funcName");
			btnText = (string)GetData("btnText");
			helpText = (string)GetData("helpText");

			int paramCnt = 1;
			// Columns are read from param1 upward until the first missing key, so the first gap
			// ends the list.
			while(IsValidKey("param" + paramCnt.ToString()))
			{
				paramList.Add((string)GetData("param" + paramCnt.ToString()));
				paramCnt++;
			}
		}

		public bool IsNull()
		{
			// A note counts as blank when its btnFile is empty.
			return 0 >= btnFile.Length;
		}
		// table data

		public string helpText { get; private set; }
		public string btnText { get; private set; }
		public string btnFile { get; private set; }
		public string btnName { get; private set; }
		public string eventTimeID { get; private set; }
		public BannerCondType.ID condType { get; private set; }
		public string funcName { get; private set; }
		public List<string> paramList { get; private set; }
	}

	public class HomeParamData : ParamDataBase
	{
		// プロパティ
		public HomeParamData()
		{
			id = 0;
			type = string.Empty;
			paramList = new List<HomeNoteParamData>();
		}

		// Jsonから変換
		public override void SetByObject(Dictionary<string, object> _obj)
		{
			base.dic = _obj;
			id = (int)GetData("id");
			type = (string)GetData("type");
		}

		public void SetParamByObject(Dictionary<string, object> _obj)
		{
			// Groups whose id is zero or less ignore their note rows, so their paramList stays
			// empty.
			if(IsNull()) { return; }
			HomeNoteParamData homeNoteParamData = new HomeNoteParamData();
			homeNoteParamData.SetByObject(_obj);
			paramList.Add(homeNoteParamData);
		}

		public bool IsNull()
		{
			return 0 >= id;
		}

		// table data
		public int id { get; private set; }
		public string type { get; private set; }
		public List<HomeNoteParamData> paramList { get; private set; }
	}

	public class TutorParamData : ParamDataBase
	{
		// プロパティ
		public TutorParamData()
		{
			id = -1;
			fileName = string.Empty;
			clsName = string.Empty;
			eventTimeID = string.Empty;
		}

		// Jsonから変換
		public override void SetByObject(Dictionary<string, object> _obj)
		{
			base.dic = _obj;
			id = (int)GetData("id");
			fileName = (string)GetData("fileName");
			clsName = (string)GetData("clsName");
			eventTimeID = (string)GetData("eventTimeID");
		}

		public bool IsNull()
		{
			// A record counts as blank when fileName is empty, whatever its id.
			return 0 >= fileName.Length;
		}

		// table data
		public int id { get; private set; }
		public string fileName { get; private set; }
		public string clsName { get; private set; }
		public string eventTimeID { get; private set; }
	}
}
