using System;
using System.Security.Cryptography;
using System.Text;

namespace SolviVik
{
	/// <summary>
	/// 暗号化マネージャ. The one scheme used for requests, replies and the save file (the server
	/// stand-in uses this class too):
	///   key bytes  = SHA-256( UTF-8( window + HASH_KEY ) ), window = the KEY_WINDOW_LENGTH
	///                characters of the key text starting at keyIndex (the rest of the text if
	///                it is shorter); no key text means DEFAULT_KEY.
	///   cipher     = AES-256-CBC with PKCS7 padding and a fresh random 16-byte IV.
	///   text form  = Base64( IV + cipher bytes of the UTF-8 text ).
	///   binary     = IV + cipher bytes, keyed with SAVE_KEY at index 0.
	/// Requests: keyIndex travels in clear as the form field "version"; the key is the user's
	/// "hash" (UserManager.key), or DEFAULT_KEY for new login and transfer, whose replies are
	/// keyed with the GUID the request sends as "userID". Decryption of text that is not in this
	/// form gives null.
	/// </summary>
	public static class CipherManager
	{
		//	既定のキー長 (a 32-character key gives key indexes 0..11).
		public static readonly int DEFAULT_KEY_LENGTH = 32;
		//	キーの使用範囲.
		public static readonly int KEY_WINDOW_LENGTH = 20;
		//	通信用ハッシュキー.
		public static readonly string HASH_KEY = "SolviVikCipherHashKey_0001";

		//	キーなしの通信用キー (32文字).
		private static readonly string DEFAULT_KEY = "0f3a9c1e7b2d4f6a8c0e1b3d5f7a9c2e";
		//	セーブデータ用キー (32文字).
		private static readonly string SAVE_KEY = "5e8b1d4a7c0f2e9b6d3a8c1f4e7b0d2a";

		private static readonly int IV_LENGTH = 16;

		/// <summary>
		/// 32 hex digits, new each call.
		/// </summary>
		public static string GUID()
		{
			return Guid.NewGuid().ToString( "N" );
		}

		/// <summary>
		/// SHA-256 of the UTF-8 text as 64 lower-case hex digits.
		/// </summary>
		public static string GetHashStr( string _str )
		{
			byte[] hash;
			using( SHA256 sha = SHA256.Create() )
			{
				hash = sha.ComputeHash( Encoding.UTF8.GetBytes( null != _str ? _str : string.Empty ) );
			}
			StringBuilder sb = new StringBuilder( hash.Length * 2 );
			foreach( byte b in hash )
			{
				sb.Append( b.ToString( "x2" ) );
			}
			return sb.ToString();
		}

		public static string Encrypt( string _text )
		{
			return Encrypt( _text, DEFAULT_KEY, 0 );
		}

		public static string Encrypt( string _text, int _keyIndex )
		{
			return Encrypt( _text, DEFAULT_KEY, _keyIndex );
		}

		public static string Encrypt( string _text, string _key, int _keyIndex )
		{
			byte[] plain = Encoding.UTF8.GetBytes( null != _text ? _text : string.Empty );
			return Convert.ToBase64String( EncryptBytes( plain, _key, _keyIndex ) );
		}

		public static string Decrypt( string _text, int _keyIndex )
		{
			return Decrypt( _text, DEFAULT_KEY, _keyIndex );
		}

		public static string Decrypt( string _text, string _key, int _keyIndex )
		{
			if( string.IsNullOrEmpty( _text ) )
			{
				return null;
			}
			byte[] data;
			try
			{
				data = Convert.FromBase64String( _text );
			}
			catch( FormatException )
			{
				return null;
			}
			byte[] plain = DecryptBytes( data, _key, _keyIndex );
			return ( null != plain ) ? Encoding.UTF8.GetString( plain ) : null;
		}

		/// <summary>
		/// セーブデータ暗号化.
		/// </summary>
		public static byte[] EncryptBinary( byte[] _binary )
		{
			return EncryptBytes( null != _binary ? _binary : new byte[0], SAVE_KEY, 0 );
		}

		/// <summary>
		/// セーブデータ復号. A file not written by EncryptBinary gives null.
		/// </summary>
		public static byte[] DecryptBinary( byte[] _binary )
		{
			return DecryptBytes( _binary, SAVE_KEY, 0 );
		}

		private static byte[] CreateKey( string _key, int _keyIndex )
		{
			string key = string.IsNullOrEmpty( _key ) ? DEFAULT_KEY : _key;
			int index = Math.Max( 0, Math.Min( _keyIndex, key.Length - 1 ) );
			int length = Math.Min( KEY_WINDOW_LENGTH, key.Length - index );
			string window = key.Substring( index, length );
			using( SHA256 sha = SHA256.Create() )
			{
				return sha.ComputeHash( Encoding.UTF8.GetBytes( window + HASH_KEY ) );
			}
		}

		private static byte[] EncryptBytes( byte[] _plain, string _key, int _keyIndex )
		{
			using( Aes aes = Aes.Create() )
			{
				aes.Key = CreateKey( _key, _keyIndex );
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc( _plain, aes.IV, PaddingMode.PKCS7 );
				byte[] ret = new byte[IV_LENGTH + cipher.Length];
				Buffer.BlockCopy( aes.IV, 0, ret, 0, IV_LENGTH );
				Buffer.BlockCopy( cipher, 0, ret, IV_LENGTH, cipher.Length );
				return ret;
			}
		}

		private static byte[] DecryptBytes( byte[] _data, string _key, int _keyIndex )
		{
			if( null == _data || _data.Length < IV_LENGTH * 2 || 0 != ( _data.Length % IV_LENGTH ) )
			{
				return null;
			}
			byte[] iv = new byte[IV_LENGTH];
			byte[] cipher = new byte[_data.Length - IV_LENGTH];
			Buffer.BlockCopy( _data, 0, iv, 0, IV_LENGTH );
			Buffer.BlockCopy( _data, IV_LENGTH, cipher, 0, cipher.Length );
			try
			{
				using( Aes aes = Aes.Create() )
				{
					aes.Key = CreateKey( _key, _keyIndex );
					return aes.DecryptCbc( cipher, iv, PaddingMode.PKCS7 );
				}
			}
			catch( CryptographicException )
			{
				return null;
			}
		}
	}
}
