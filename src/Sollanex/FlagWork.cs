/*
 * Keeps two fixed-size sets of on/off game flags, user and local, each 1024 bits, addressed by
 * enum IDs that FlagDataManager maps to bit positions. Init allocates both sets cleared and then
 * marks the three battle tutorial user flags as set. The list methods convert each set to and from
 * a packed byte list so it can be stored or restored, and restoring replaces the whole bit array.
 */
using System.Collections;
using System.Collections.Generic;


//----------------------------------------------------------------------------------------------------
//  @brief  フラグワーク
//----------------------------------------------------------------------------------------------------
namespace Sollanex
{
	public class FlagWork
	{
		//	ユーザーフラグ数.
		public static readonly int USER_FLAG_NUM = 1024;
		//	ローカルフラグ数.
		public static readonly int LOCAL_FLAG_NUM = 1024;

		//	フラグ管理用ビット配列.
		private BitArray user_;
		private BitArray local_;

		//========== ========== ========== ========== ==========
		//	コンストラクタ.
		public FlagWork()
		{
			Init();
		}

		//	初期化処理.
		public void Init()
		{
			user_ = new BitArray( USER_FLAG_NUM );
			local_ = new BitArray( LOCAL_FLAG_NUM );

			SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_1, true );
			SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_2, true );
			SetFlag( UserFlagID.ID.USER_FLAG_TUTORIAL_BATTLE_3, true );
		}

		//========== ========== ========== ========== ==========
		//	ユーザーフラグ設定.
		public void SetFlag( UserFlagID.ID _flagID, bool _flag )
		{
			user_.Set( FlagDataManager.GetFlagBit(_flagID), _flag );
		}

		//	ローカルフラグ設定.
		public void SetFlag( LocalFlagID.ID _flagID, bool _flag )
		{
			local_.Set( FlagDataManager.GetFlagBit(_flagID), _flag );
		}

		//	ユーザーフラグ取得.
		public bool GetFlag( UserFlagID.ID _flagID )
		{
			return user_.Get( FlagDataManager.GetFlagBit(_flagID) );
		}

		//	ローカルフラグ取得.
		public bool GetFlag( LocalFlagID.ID _flagID )
		{
			return local_.Get( FlagDataManager.GetFlagBit(_flagID) );
		}

		//========== ========== ========== ========== ==========
		//	ユーザーフラグ一覧取得.
		public List<byte> GetUserFlagList()
		{
			return GetFlagList( user_ );
		}

		//	ユーザーフラグ一覧設定.
		public void SetUserFlagList( List<byte> _list )
		{
			user_ = SetFlagList( _list );
		}

		//	ローカルフラグ一覧取得.
		public List<byte> GetLocalFlagList()
		{
			return GetFlagList( local_ );
		}

		//	ローカルフラグ一覧設定.
		public void SetLocalFlagList( List<byte> _list )
		{
			local_ = SetFlagList( _list );
		}

		//	フラグ一覧取得.
		private List<byte> GetFlagList( BitArray _ba )
		{
			if ( null != _ba && 0 < _ba.Length )
			{
				// Rounds up to whole bytes: 1024 bits gives (1023/8)+1 = 128 bytes, and 9 bits
				// would give 2.
				int byteSize = ((_ba.Length-1) / 8) + 1;
				byte[] byteAry = new byte[ byteSize ];
				_ba.CopyTo( byteAry, 0 );

				return new List<byte>( byteAry );
			}
			return new List<byte>();
		}

		//	フラグ一覧設定.
		private BitArray SetFlagList( List<byte> _list )
		{
			// The new array holds eight bits per byte in the list, so a list shorter than 128
			// bytes yields fewer than 1024 flags; a null list throws.
			return new BitArray( _list.ToArray() );
		}
	}
}
