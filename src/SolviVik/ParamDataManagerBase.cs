using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolviVik
{
	/// <summary>
	/// パラメータデータマネージャ基底.
	/// On Awake it loads every text asset that GetURL gives (json/..., each a JSON array of
	/// row objects) through ResourceManager, hands each list to CreateDic with its position in
	/// GetURL, and then reports complete. GameMain adds the managers by name and waits on
	/// isComplete; Reload_ loads the tables again (MsgManager after a language change).
	/// </summary>
	public abstract class ParamDataManagerBase<T> : SingletonMonoBehaviour<T> where T : ParamDataManagerBase<T>
	{
		//	読込完了.
		private bool isComplete_ = false;
		//	読込の世代 (a newer Reload_ makes an older coroutine stop).
		private int loadCount_ = 0;

		//	読込パスリスト.
		protected abstract string[] GetURL();

		//	辞書生成 (_idx is the position of the table in GetURL).
		protected abstract void CreateDic( int _idx, List<object> _listJson );

		/// <summary>
		/// False while the instance is missing or still loading.
		/// </summary>
		public static bool IsComplete()
		{
			T inst = instance;
			if( null == inst )
			{
				return false;
			}
			return inst.isComplete;
		}

		public override bool isComplete
		{
			get
			{
				return isComplete_;
			}
		}

		public override void OnInitialize()
		{
			Reload_();
		}

		/// <summary>
		/// 再読込. Not complete until every table of GetURL is read again.
		/// </summary>
		protected void Reload_()
		{
			isComplete_ = false;
			loadCount_++;
			StartCoroutine( LoadCoroutine( loadCount_ ) );
		}

		private IEnumerator LoadCoroutine( int _loadCount )
		{
			string[] urls = GetURL();

			foreach( string url in urls )
			{
				ResourceManager.Load( url );
			}

			// Waits for each table in turn, then builds the dictionaries in the order of GetURL.
			foreach( string url in urls )
			{
				while( !ResourceManager.IsExist( url ) )
				{
					yield return 0;
				}
			}

			if( _loadCount != loadCount_ )
			{
				yield break;
			}

			for( int i = 0; i < urls.Length; i++ )
			{
				CreateDic( i, LoadJsonList( urls[i] ) );
			}

			isComplete_ = true;
		}

		/// <summary>
		/// A missing asset or text that is not a JSON array gives an empty list.
		/// </summary>
		private static List<object> LoadJsonList( string _url )
		{
			TextAsset textAsset = ResourceManager.GetResTextAsset( _url );
			if( null == textAsset )
			{
				Debug.LogWarning( "ParamDataManagerBase: no table " + _url );
				return new List<object>();
			}

			List<object> list = MiniJSON.Json.Deserialize( textAsset.text ) as List<object>;
			if( null == list )
			{
				Debug.LogWarning( "ParamDataManagerBase: not a JSON array " + _url );
				return new List<object>();
			}
			return list;
		}

		/// <summary>
		/// 行データ生成: clears the dictionary, then makes one TValue per row and adds it under
		/// its key. A repeated key keeps the first row.
		/// </summary>
		protected void CreateParamData<TKey, TValue>( Dictionary<TKey, TValue> _dic, List<object> _listJson ) where TValue : ParamDataBase2<TKey>, new()
		{
			_dic.Clear();
			foreach( object obj in _listJson )
			{
				TValue param = new TValue();
				param.SetByObject( CastJsonDic( obj ) );
				_dic.SafeAdd( param.GetKey(), param );
			}
		}

		/// <summary>
		/// A row that is not an object gives an empty dictionary.
		/// </summary>
		protected static Dictionary<string, object> CastJsonDic( object _obj )
		{
			Dictionary<string, object> dic = _obj as Dictionary<string, object>;
			return ( null != dic ) ? dic : new Dictionary<string, object>();
		}
	}
}
