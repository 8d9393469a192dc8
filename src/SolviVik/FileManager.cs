/*
 * Reads, writes and deletes files under Unity's persistent data path. Binary methods encrypt with
 * CipherManager.EncryptBinary before writing and decrypt after reading; text methods use UTF-8
 * with no encryption. Each Save variant prefixes the path with the save directory and calls the
 * general method, and writers create a missing parent directory first.
 */
using System.IO;
using System.Text;
using UnityEngine;

namespace SolviVik {
	public class FileManager {
		static readonly string SAVE_DIRECTORY_NAME= "save";

		/// <summary>
		/// プレイヤーセーブデータ書き出し
		/// </summary>
		static public void OutputSaveBinary( string _filePath, byte[] _text ) {
			// For example, "a.bin" becomes the persistent data path followed by save/a.bin.
			OutputBinary( SAVE_DIRECTORY_NAME + "/" + _filePath, _text );
		}

		/// <summary>
		/// ファイル書き出し
		/// </summary>
		static public void OutputBinary( string _filePath, byte[] _binary ) {
			// GetPersistentDataPath ends in a slash, so _filePath is a relative path that may
			// include subfolders.
			string filePath= FileManager.GetPersistentDataPath( ) + _filePath;
			string directoryPath= Path.GetDirectoryName( filePath );
			// File.WriteAllBytes does not create folders, so the directory must exist first.
			bool isDirectory= Directory.Exists( directoryPath );
			if( !isDirectory ) {
				CreateDirectory( directoryPath );
			}

			// 暗号化
			byte[] encBinary= CipherManager.EncryptBinary( _binary );

			// Overwrites any existing file with the encrypted bytes.
			File.WriteAllBytes( filePath, encBinary );
		}

		/// <summary>
		/// プレイヤーセーブデータ読込
		/// </summary>
		static public byte[] ReadSaveBinary( string _filePath ) {
			return ReadBinary( SAVE_DIRECTORY_NAME + "/" + _filePath );
		}

		/// <summary>
		/// ファイル読込
		/// </summary>
		static public byte[] ReadBinary( string _filePath )  {
			string filePath= FileManager.GetPersistentDataPath( ) + _filePath;
			string directoryPath= Path.GetDirectoryName( filePath );
			bool isDirectory= Directory.Exists( directoryPath );
			// A missing directory or file yields null rather than an exception, and no decryption
			// is attempted.
			if( !isDirectory )  {
				return null;
			}

			if( !File.Exists( filePath ) )  {
				return null;
			}

			byte[] binary= File.ReadAllBytes( filePath );

			// 複合化
			return CipherManager.DecryptBinary( binary );
		}

		/// <summary>
		/// ファイル書き出し
		/// </summary>
		static public void OutputDataText( string _filePath, string _text ) {
			string filePath= FileManager.GetPersistentDataPath( ) + _filePath;
			string directoryPath= Path.GetDirectoryName( filePath );
			bool isDirectory= Directory.Exists( directoryPath );
			if( !isDirectory ) {
				CreateDirectory( directoryPath );
			}

			// false means overwrite; WriteLine adds a line terminator, so ReadText later returns
			// the text with a trailing newline.
			using( StreamWriter writer= new StreamWriter( filePath, false, Encoding.UTF8 ) ) {
				writer.WriteLine( _text );
			}
		}

		/// <summary>
		/// プログレスファイル書き込み
		/// </summary>
		static public void OutputSaveDataText( string _filePath, string _text ) {
			OutputDataText( SAVE_DIRECTORY_NAME + "/" + _filePath, _text );
		}

		/// <summary>
		/// ファイル(データ)追加
		/// </summary>
		static public void AppendText( string _filePath, string _text ) {
			string filePath= FileManager.GetPersistentDataPath( ) + _filePath;
			string directoryPath= Path.GetDirectoryName( filePath );
			bool isDirectory= Directory.Exists( directoryPath );
			if( !isDirectory ) {
				CreateDirectory( directoryPath );
			}

			FileInfo file= new FileInfo( filePath );

			// FileInfo.AppendText creates the file if needed and appends UTF-8 text.
			using( StreamWriter writer= file.AppendText() ) {
				writer.WriteLine( _text );
			}
		}

		/// <summary>
		/// プレイヤーセーブデータ読込
		/// </summary>
		static public string ReadSaveText( string _filePath ) {
			return ReadText( SAVE_DIRECTORY_NAME + "/" + _filePath );
		}

		/// <summary>
		/// ファイル読込
		/// </summary>
		static public string ReadText( string _filePath ) {
			// Unlike ReadBinary, no decryption happens here; a missing file returns null.
			FileInfo file= new FileInfo( FileManager.GetPersistentDataPath( ) + _filePath );
			if( !file.Exists ) {
				return null;
			}
			string result= null;
			using( StreamReader sr= new StreamReader( file.OpenRead( ), Encoding.UTF8 ) ) {
				result= sr.ReadToEnd( );
			}

			return result;
		}

		/// <summary>
		/// プレイヤーセーブデータ削除
		/// </summary>
		static public void DeleteSaveFile( string _filePath ) {
			DeleteFile( SAVE_DIRECTORY_NAME + "/" + _filePath );
		}

		/// <summary>
		/// ファイル削除
		/// </summary>
		static public void DeleteFile( string _filePath ) {
			// File.Delete raises no error when the file itself is missing.
			File.Delete( FileManager.GetPersistentDataPath( ) + _filePath );
		}

		/// <summary>
		/// ディレクトリ作成
		/// </summary>
		static private void CreateDirectory( string _directoryPath ) {
			// Directory.CreateDirectory also creates any missing intermediate folders.
			Directory.CreateDirectory( _directoryPath );
		}

		static public string GetDataPath() {
			return Application.dataPath;
		}

		static public string GetPersistentDataPath() {
			return Application.persistentDataPath + "/";
		}

		/// <summary>
		/// The same root the Save variants write into.
		/// </summary>
		static public string GetSaveDataRootPath() {
			return FileManager.GetPersistentDataPath() + SAVE_DIRECTORY_NAME + "/";
		}
	}
}
