/*
 * JsonData parses a JSON text with MiniJSON and expects its top level to be an array. Each array
 * element is stored in jsonDic under its position; elements that are not JSON objects are stored
 * as null. GetData then reads one field of one row, either as a loosely typed ImpOperator or as an
 * enum.
 */
using System.Collections.Generic;

namespace SolviVik
{
	public class JsonData
	{
		public List<object> jsonList { get; private set; }
		public Dictionary<int,object> jsonDic { get; private set; }

		public JsonData( string _string )
		{
			jsonDic = new Dictionary<int, object>();

			jsonList = MiniJSON.Json.Deserialize( _string ) as List<object>;
			int i = 0;
			foreach( object obj in jsonList )
			{
				jsonDic.Add( i, obj as Dictionary<string, object> );
				i++;
			}
		}

		/// <summary>
		/// If the row is null or lacks _key, an empty-string wrapper comes back, which converts to
		/// 0, false or "". A _cnt with no entry throws outside the try block.
		/// </summary>
		public ImpOperator GetData( int _cnt, string _key )
		{
			Dictionary<string, object> dic = jsonDic[_cnt] as Dictionary<string, object>;
			try
			{
				if( dic.ContainsKey( _key ) )
				{
					return ImpOperator.Cast( dic [_key] );
				}
			}
			catch( System.NullReferenceException e )
			{
				string _err = e.Message;
			}
			return ImpOperator.Cast( string.Empty );
		}

		/// <summary>
		/// The stored value is parsed by Enum.Parse as T, by member name or number text. If T is
		/// not an enum or the text does not match, the exception is caught and _default is
		/// returned.
		/// </summary>
		public T GetData<T>( int _cnt, string _key, object _default )
		{
			Dictionary<string, object> dic = jsonDic[_cnt] as Dictionary<string, object>;
			T _result = (T)_default;
			try
			{
				if( dic.ContainsKey( _key ) )
				{
					object _tmp = System.Enum.Parse( typeof(T), dic[_key].ToString() );
					if( _tmp != null )
					{
						_result = (T)_tmp;
					}
					else
					{
						_result = (T)_default;
					}
				}
			}
			catch( System.Exception e )
			{
				string _err = e.Message;
			}
			return _result;
		}

		public int Count
		{
			get
			{
				return jsonDic.Count;
			}
		}
	}
}
