// Stand-in for the MiniJSON plug-in (MiniJSON.Json): hands on to System.Text.Json and gives MiniJSON's types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Parses JSON into Dictionary&lt;string,object&gt;, List&lt;object&gt;, string, long, double,
		/// bool or null; null for text that is not JSON.
		/// </summary>
		public static object Deserialize( string json )
		{
			if( json == null ) return null;
			try
			{
				using( JsonDocument doc = JsonDocument.Parse( json ) )
				{
					return ToObject( doc.RootElement );
				}
			}
			catch( JsonException )
			{
				return null;
			}
		}

		static object ToObject( JsonElement e )
		{
			switch( e.ValueKind )
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach( JsonProperty p in e.EnumerateObject() ) dict[p.Name] = ToObject( p.Value );
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach( JsonElement item in e.EnumerateArray() ) list.Add( ToObject( item ) );
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if( e.TryGetInt64( out l ) ) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		/// <summary>
		/// Writes dictionaries, lists, strings, numbers, booleans and null as JSON; any other value
		/// (an enum, say) as its string.
		/// </summary>
		public static string Serialize( object obj )
		{
			using( MemoryStream ms = new MemoryStream() )
			{
				using( Utf8JsonWriter w = new Utf8JsonWriter( ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping } ) )
				{
					Write( w, obj );
				}
				return System.Text.Encoding.UTF8.GetString( ms.ToArray() );
			}
		}

		static void Write( Utf8JsonWriter w, object value )
		{
			if( value == null ) { w.WriteNullValue(); return; }
			if( value is string ) { w.WriteStringValue( (string)value ); return; }
			if( value is bool ) { w.WriteBooleanValue( (bool)value ); return; }
			if( value is char ) { w.WriteStringValue( value.ToString() ); return; }
			IDictionary dict = value as IDictionary;
			if( dict != null )
			{
				w.WriteStartObject();
				foreach( DictionaryEntry entry in dict )
				{
					w.WritePropertyName( entry.Key.ToString() );
					Write( w, entry.Value );
				}
				w.WriteEndObject();
				return;
			}
			IList list = value as IList;
			if( list != null )
			{
				w.WriteStartArray();
				foreach( object item in list ) Write( w, item );
				w.WriteEndArray();
				return;
			}
			if( value is float ) { w.WriteNumberValue( (float)value ); return; }
			if( value is double || value is decimal ) { w.WriteNumberValue( Convert.ToDouble( value ) ); return; }
			if( value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort )
			{
				w.WriteNumberValue( Convert.ToInt64( value ) );
				return;
			}
			if( value is ulong ) { w.WriteNumberValue( (ulong)value ); return; }
			w.WriteStringValue( value.ToString() );
		}
	}
}
