/*
 * Static helpers that exercise small pieces in isolation: casting an integer to an ErrorID enum,
 * invoking a delegate only when it is non-null, producing a new GUID string, encrypting a fixed
 * string through CipherManager, and decoding a byte array as UTF-8.
 */
using System;

using UnityEngine;

using Sollanex;
using SolviVik;

namespace pj030test {
	public class TestCode {
		public delegate void TestDelegate(string _text);

		public TestCode() {
		}

		public static void TestConditional() {
			
		}
	
		public static void TestEnumCast() {
			ErrorID.ID eid = (ErrorID.ID)1000;
			eid = ErrorID.ID.ERR_ID_SVR_HASH_DISCORD;
			if(eid == ErrorID.ID.ERR_ID_SVR_FAILED_CREATE_USER)
			{}	
		}

		public static void TestDelegateExecute(TestDelegate _test) {
			if( _test != null ) {
				_test("test delegate");
			}		
		}

		public static string TestGUID() {
			return Guid.NewGuid().ToString();
		}
		
		public static string TestCrypt() {
			return SolviVik.CipherManager.Encrypt("testtesttesttesttesttesttesttesttesttesttesttesttest");
		}

		public static void TestFilePath()
		{
		
		}

		public static string TestByteToString(byte[] _byteArray)
		{
			return System.Text.Encoding.UTF8.GetString(_byteArray);
		}
	}
}
