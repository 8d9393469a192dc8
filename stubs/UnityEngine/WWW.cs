// Stand-in for the engine's WWW and WWWForm: real HTTP through HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client_ = new HttpClient( new HttpClientHandler { UseProxy = false } ) { Timeout = Timeout.InfiniteTimeSpan };
		internal static int pending_;

		readonly CancellationTokenSource cancel_ = new CancellationTokenSource();
		readonly Task task_;
		byte[] bytes_ = new byte[0];
		string error_;
		volatile bool isDone_;

		public WWW( string _url ) : this( _url, null, null ) { }
		/// <summary>
		/// Passes no headers, so a multipart form goes out as application/x-www-form-urlencoded and
		/// without its boundary; Unity's WWW(url, form) sends the form's headers too.
		/// </summary>
		public WWW( string _url, WWWForm _form ) : this( _url, _form.data, null ) { }

		public WWW( string _url, byte[] _postData, Dictionary<string, string> _headers )
		{
			url = _url;
			HttpRequestMessage _request = new HttpRequestMessage( _postData == null ? HttpMethod.Get : HttpMethod.Post, _url );
			string _contentType = "application/x-www-form-urlencoded";
			if( _headers != null )
			{
				foreach( KeyValuePair<string, string> _h in _headers )
				{
					if( string.Equals( _h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase ) ) _contentType = _h.Value;
					else _request.Headers.TryAddWithoutValidation( _h.Key, _h.Value );
				}
			}
			if( _postData != null )
			{
				_request.Content = new ByteArrayContent( _postData );
				_request.Content.Headers.TryAddWithoutValidation( "Content-Type", _contentType );
			}
			Interlocked.Increment( ref pending_ );
			task_ = Send( _request );
		}

		async Task Send( HttpRequestMessage _request )
		{
			try
			{
				using( HttpResponseMessage _response = await client_.SendAsync( _request, cancel_.Token ) )
				{
					bytes_ = await _response.Content.ReadAsByteArrayAsync();
					if( !_response.IsSuccessStatusCode ) error_ = (int)_response.StatusCode + " " + _response.ReasonPhrase;
				}
			}
			catch( Exception _e )
			{
				error_ = _e is OperationCanceledException ? "Aborted" : _e.Message;
			}
			finally
			{
				Interlocked.Decrement( ref pending_ );
				isDone_ = true;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return isDone_; } }
		/// <summary>
		/// Jumps straight from 0 to 1 on completion, unlike Unity, whose progress rises through the
		/// download.
		/// </summary>
		public float progress { get { return isDone_ ? 1f : 0f; } }
		public string error { get { return isDone_ ? error_ : null; } }
		public byte[] bytes { get { return isDone_ ? bytes_ : new byte[0]; } }
		public string text { get { return isDone_ ? new UTF8Encoding( false ).GetString( bytes_ ) : ""; } }

		public void Dispose()
		{
			if( !isDone_ ) cancel_.Cancel();
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> fields_ = new List<KeyValuePair<string, byte[]>>();
		readonly List<string[]> files_ = new List<string[]>();
		readonly List<byte[]> fileData_ = new List<byte[]>();
		readonly string boundary_ = "----form" + Guid.NewGuid().ToString( "N" );

		public void AddField( string _fieldName, string _value ) { fields_.Add( new KeyValuePair<string, byte[]>( _fieldName, Encoding.UTF8.GetBytes( _value ?? "" ) ) ); }
		public void AddField( string _fieldName, int _i ) { AddField( _fieldName, _i.ToString() ); }

		public void AddBinaryData( string _fieldName, byte[] _contents ) { AddBinaryData( _fieldName, _contents, null, null ); }
		public void AddBinaryData( string _fieldName, byte[] _contents, string _fileName ) { AddBinaryData( _fieldName, _contents, _fileName, null ); }
		public void AddBinaryData( string _fieldName, byte[] _contents, string _fileName, string _mimeType )
		{
			files_.Add( new string[] { _fieldName, _fileName ?? _fieldName + ".dat", _mimeType ?? "application/octet-stream" } );
			fileData_.Add( _contents ?? new byte[0] );
		}

		bool isMultipart { get { return files_.Count > 0; } }

		public Hashtable headers
		{
			get
			{
				Hashtable _h = new Hashtable();
				_h["Content-Type"] = isMultipart ? "multipart/form-data; boundary=\"" + boundary_ + "\"" : "application/x-www-form-urlencoded";
				return _h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream _ms = new MemoryStream();
				if( !isMultipart )
				{
					StringBuilder _sb = new StringBuilder();
					foreach( KeyValuePair<string, byte[]> _f in fields_ )
					{
						if( _sb.Length > 0 ) _sb.Append( '&' );
						_sb.Append( Uri.EscapeDataString( _f.Key ) ).Append( '=' ).Append( Uri.EscapeDataString( Encoding.UTF8.GetString( _f.Value ) ) );
					}
					return Encoding.UTF8.GetBytes( _sb.ToString() );
				}
				foreach( KeyValuePair<string, byte[]> _f in fields_ )
				{
					Write( _ms, "--" + boundary_ + "\r\nContent-Disposition: form-data; name=\"" + _f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" );
					_ms.Write( _f.Value, 0, _f.Value.Length );
					Write( _ms, "\r\n" );
				}
				for( int i = 0; i < files_.Count; i++ )
				{
					Write( _ms, "--" + boundary_ + "\r\nContent-Disposition: form-data; name=\"" + files_[i][0] + "\"; filename=\"" + files_[i][1] + "\"\r\nContent-Type: " + files_[i][2] + "\r\n\r\n" );
					_ms.Write( fileData_[i], 0, fileData_[i].Length );
					Write( _ms, "\r\n" );
				}
				Write( _ms, "--" + boundary_ + "--\r\n" );
				return _ms.ToArray();
			}
		}

		static void Write( MemoryStream _ms, string _s ) { byte[] _b = Encoding.UTF8.GetBytes( _s ); _ms.Write( _b, 0, _b.Length ); }
	}
}
