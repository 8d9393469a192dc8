/*
 * Base for parameter records stored in a string-keyed dictionary that subclasses fill through
 * SetByObject. GetData(string) wraps a value, or an empty string when the key is missing, in
 * ImpOperator. GetData<T> and ConvertData<T> parse enum names from a dictionary entry or a raw
 * string, and return the caller's default on a missing key or any parse failure. langType forces
 * one language in offline mode and gives the default language otherwise.
 */
using System;
using System.Collections.Generic;

namespace Sollanex
{
	//==================================================
	/// <summary>
	/// パラメータデータ基本クラス
	/// </summary>
	//==================================================
	public abstract class ParamDataBase
	{
		/// <summary>
		/// 非同期の時に使うデリゲート
		/// </summary>
		public delegate void AsyncCaller( string _cardId );

		// CSV辞書データ用
		public Dictionary<string, object> dic;

		//読み込まれているか
		private bool loadedFlg = true;

		//==================================================
		/// <summary>
		/// 読み込み済みならTRUEを返す
		/// </summary>
		//==================================================
		public bool IsLoaded()
		{
			// Returns loadedFlg, which starts as true.
			return loadedFlg; 
		}

		//---------------------------------------------------
		/// <summary>
		/// object配列からDictionaryに変換し、格納
		/// </summary>
		//---------------------------------------------------
		public virtual void SetByObject(Dictionary<string, object> _obj)
		{
		}

		//---------------------------------------------------
		public bool IsValidKey( string _key )
		{
			return dic.ContainsKey(_key);
		}

		//---------------------------------------------------
		/// <summary>
		/// ゲットデータ
		/// </summary>
		//---------------------------------------------------
		public SolviVik.ImpOperator GetData(string _key)
		{
			try
			{
				// A missing key, or a null dic that throws the caught NullReferenceException,
				// falls through to an empty-string result.
				if( dic.ContainsKey( _key ) )
				{
					object obj = dic[_key];
					return SolviVik.ImpOperator.Cast( obj );
				}
			}
			catch( NullReferenceException _e )
			{
				string message = _e.Message;
			}

			return SolviVik.ImpOperator.Cast( string.Empty );
		}

		public bool SafeAddDictionary<T1, T2>( Dictionary<T1, T2> _dic, T1 _key, T2 _value)
		{
			// A duplicate key is not replaced. The call returns false and the stored value stays.
			if (false == _dic.ContainsKey (_key)) {
				_dic.Add (_key, _value);
				return true;
			} else {
				return false;
			}
		}

		public T GetData<T>( string _key, object _default )
		{
			// _default must be a boxed T. This cast runs outside the try, so a mismatch is not
			// caught.
			T data = (T)_default;
			try
			{
				if( true == dic.ContainsKey( _key ) ) {
					// Enum.Parse takes a member name or a numeric string. An unknown name, a
					// non-enum T or a null entry throws, the catch swallows it, and data keeps the
					// default.
					object flg = Enum.Parse( typeof( T ), dic[_key].ToString() );
					if (null != flg) {
						data = (T)flg;
					} else {
						data = (T)_default;
					}
				}
			}
			catch( Exception _e )
			{
				string message = _e.Message;
			}

			return data;
		}
		
		public T ConvertData<T>( string _data, object _default ) {
			T arg = (T)_default;
			try
			{
				// A null or unparsable _data throws inside the try, so the default is returned.
				object flg = Enum.Parse( typeof( T ), _data);
				if (null != flg) {
					arg = (T)flg;
				} else {
					arg = (T)_default;
				}
			}
			catch( Exception _e )
			{
				string message = _e.Message;
			}
			
			return arg;
		}

		//---------------------------------------------------
		/// <summary>
		/// 言語取得
		/// </summary>
		//---------------------------------------------------
		public static LangType.ID langType
		{
			// The offline language is returned whenever networking is disabled, whatever the
			// default setting.
			get
			{
				// 通信モードフラグの取得
				if (GameConfig.NET_MODE == GameConfig.NET_MODE_DISABLE) {
					// オフラインモード時強制
					return GameConfig.LANG_TYPE_NET_MODE_DISABLE;
				}

				return GameConfig.LANG_TYPE_DEFAULT;
			}
		}
	}
}
