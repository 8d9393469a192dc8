/*
 * Keeps one ResourceData component per URL and tracks it through two dictionaries. Load adds a new
 * entry to the loading table, and each frame Update moves entries that report completion or error
 * into the loaded table. A URL sits in at most one table: Load only creates an entry when neither
 * table holds the key, and Update removes a key from loading as it adds it to loaded. Every static
 * call goes through the singleton instance and returns false, null or does nothing when no
 * instance exists. Both tables are created in OnInitialize, so every other member relies on that
 * having run first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// リソース管理クラス
	/// </summary>
	public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
	{
		// ---------------------------------------
		// member...

		/// <summary> 読込中データリスト(一次キー：URL) </summary>
		private Dictionary<string, ResourceData> dicLoading_;
		/// <summary> 読込データリスト(一次キー：URL) </summary>
		private Dictionary<string, ResourceData> dicLoaded_;

		// ---------------------------------------
		// public method...

		/// <summary>
		/// リソースの読込
		/// </summary>
		/// <param name="_url">URL</param>
		public static void Load(string _url)
		{
			Load(_url, null);
		}

		/// <summary>
		/// リソースの読込
		/// </summary>
		/// <param name="_url">URL</param>
		/// <param name="_cbFunc">終了時のコールバック</param>
		public static void Load(string _url, EventBase.EventCB _cbFunc)
		{
			ResourceManager rm = SingletonMonoBehaviour<ResourceManager>.instance;
			if(null == rm)
			{
				return;
			}

			// A URL already known is handed back to its existing ResourceData with the new
			// callback, so no second component or key is created.
			if(rm.dicLoading_.ContainsKey(_url))
			{
				//読込中のデータはURLを更新
				rm.dicLoading_[_url].Load(_url, _cbFunc);
			}
			else if(rm.dicLoaded_.ContainsKey(_url))
			{
				//読込済のデータはURLを更新
				rm.dicLoaded_[_url].Load(_url, _cbFunc);
			}
			else
			{
				//新規に読込を開始
				ResourceData resData = rm.gameObject.AddComponent<ResourceData>();
				resData.Load(_url, _cbFunc);
				rm.dicLoading_.Add(_url, resData);
			}
		}

		/// <summary>
		/// リソース索引中か？
		/// </summary>
		/// <returns>完了していればFALSEが返ります</returns>
		public static bool IsLoading()
		{
			return IsLoading_(null);
		}

		/// <summary>
		/// リソース索引中か？
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>完了していればFALSEが返ります</returns>
		public static bool IsLoading(string _url)
		{
			return IsLoading_(_url);
		}

		private static bool IsLoading_(string _url)
		{
			ResourceManager rm = SingletonMonoBehaviour<ResourceManager>.instance;
			if(null == rm)
			{
				return false;
			}

			if(null == _url)
			{
				// With no URL given, this reports whether any entry at all is still loading.
				return (0 < rm.dicLoading_.Count) ? true : false;
			}

			return rm.dicLoading_.ContainsKey(_url);
		}

		/// <summary>
		/// リソースが存在するか？
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>TRUEなら読み込み済。FALSEなら未読み込み</returns>
		public static bool IsExist(string _url)
		{
			ResourceManager rm = SingletonMonoBehaviour<ResourceManager>.instance;
			if(null == rm)
			{
				return false;
			}

			// True for any entry Update has moved, which includes entries flagged as error.
			return rm.dicLoaded_.ContainsKey(_url);
		}

		/// <summary>
		/// リソースを削除
		/// </summary>
		/// <param name="_url">URL</param>
		public static void UnLoad(string _url)
		{
			ResourceManager rm = SingletonMonoBehaviour<ResourceManager>.instance;
			if(null == rm)
			{
				return;
			}

			// UnLoad is called on the data before its key is removed from whichever table holds
			// it; an unknown URL does nothing.
			if(rm.dicLoading_.ContainsKey(_url))
			{
				ResourceData resData = rm.dicLoading_[_url];
				resData.UnLoad();
				rm.dicLoading_.Remove(_url);
			}
			else if(rm.dicLoaded_.ContainsKey(_url))
			{
				ResourceData resData = rm.dicLoaded_[_url];
				resData.UnLoad();
				rm.dicLoaded_.Remove(_url);
			}
		}

		/// <summary>
		/// リソース取得
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>取得したリソース、未読込リソースはNULLが返る</returns>
		public static ResourceData GetResData(string _url)
		{
			ResourceManager rm = SingletonMonoBehaviour<ResourceManager>.instance;
			if(null == rm)
			{
				return null;
			}

			// A URL that is still loading returns null here, the same as an unknown one.
			if(!rm.dicLoaded_.ContainsKey(_url))
			{
				return null;
			}
			return rm.dicLoaded_[_url];
		}

		/// <summary>
		/// リソース取得
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>取得したリソース、未読込リソースはNULLが返る</returns>
		public static T GetRes<T>(string _url)where T : UnityEngine.Object
		{
			ResourceData resData = GetResData(_url);
			// The as cast yields null when the stored resource is not a T, e.g. GetResTexture2D on
			// a URL that holds an AudioClip.
			return (null != resData) ? (resData.res as T) : null;
		}

		/// <summary>
		/// リソース(AudioClip)取得
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>取得したリソース、未読込リソースはNULLが返る</returns>
		public static AudioClip GetResAudioClip(string _url)
		{
			return GetRes<AudioClip>(_url);
		}

		/// <summary>
		/// リソース(TextAsset)取得
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>取得したリソース、未読込リソースはNULLが返る</returns>
		public static TextAsset GetResTextAsset(string _url)
		{
			return GetRes<TextAsset>(_url);
		}

		/// <summary>
		/// リソース(Texture2D)取得
		/// </summary>
		/// <param name="_url">URL</param>
		/// <returns>取得したリソース、未読込リソースはNULLが返る</returns>
		public static Texture2D GetResTexture2D(string _url)
		{
			return GetRes<Texture2D>(_url);
		}

		// ---------------------------------------
		// Override method...

		/// <summary>
		/// 初期化
		/// </summary>
		public override void OnInitialize()
		{
			dicLoading_ = new Dictionary<string, ResourceData>();
			dicLoaded_ = new Dictionary<string, ResourceData>();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void OnFinalize()
		{
			// Every entry in both tables is unloaded before the tables are emptied.
			foreach(ResourceData resData_ in dicLoading_.Values)
			{
				resData_.UnLoad();
			}
			dicLoading_.Clear();

			foreach(ResourceData resData in dicLoaded_.Values)
			{
				resData.UnLoad();
			}
			dicLoaded_.Clear();
		}

		/// <summary>
		/// 毎フレーム更新
		/// </summary>
		protected override void Update()
		{
			if(0 < dicLoading_.Count)
			{
				// Keys are collected first because changing a Dictionary while enumerating it
				// throws.
				List<string> listEnd = new List<string>();
				foreach(KeyValuePair<string, ResourceData> kvp in dicLoading_)
				{
					// An errored entry is queued to move even though it never completed.
					if(true == kvp.Value.isError)
					{
						listEnd.Add(kvp.Key);
					}
					if(true == kvp.Value.isLoading)
					{
						continue;
					}
					if(true == kvp.Value.isComplete)
					{
						listEnd.Add(kvp.Key);
						continue;
					}
				}
				foreach(string key in listEnd)
				{
					// An entry moves to the loaded table in the same frame its status is seen; Add
					// throws if the key is already there.
					dicLoaded_.Add(key, dicLoading_[key]);
					dicLoading_.Remove(key);
				}
			}
		}
	}
}
