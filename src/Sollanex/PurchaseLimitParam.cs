using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
	/// <summary>
	/// 年齢別課金上限金額パラメータ
	/// </summary>
	public class PurchaseLimitParam : ParamDataBase2<string>
	{
		#region プロパティ
		/// <summary>
		/// 上限金額ID
		/// </summary>
		public string purchaseLimitID { get; private set; }


		/// <summary>
		/// 対象年齢（下限）
		/// </summary>
		public int ageMin { get; private set; }


		/// <summary>
		/// 対象年齢（上限）
		/// </summary>
		public int ageMax { get; private set; }


		/// <summary>
		/// 日本円上限金額
		/// </summary>
		public float purchaseLimitJPY { get; private set; }


		/// <summary>
		/// USドル上限金額
		/// </summary>
		public float purchaseLimitUSD { get; private set; }
		#endregion // プロパティ


		#region 関数
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PurchaseLimitParam() : base()
		{
			Init();
		}


		/// <summary>
		/// 初期値セット
		/// </summary>
		public override void Init()
		{
			purchaseLimitID  = string.Empty;
			ageMin           = 0;
			ageMax           = 0;
			purchaseLimitJPY = 0;
			purchaseLimitUSD = 0;
		}


		/// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">JSONで格納された辞書</param>
		public override void SetByObject( Dictionary<string, object> _obj )
		{
			// Reset first so fields absent from this row do not keep older values.
			Init();
			purchaseLimitID  = (string)_obj.SafeGetObjectValue( "purchaseLimitID"  );
			// The unboxing casts need the JSON values to already be boxed int and float; any other
			// boxed type throws.
			ageMin           = (int)   _obj.SafeGetObjectValue( "ageMin"           );
			ageMax           = (int)   _obj.SafeGetObjectValue( "ageMax"           );
			purchaseLimitJPY = (float) _obj.SafeGetObjectValue( "purchaseLimitJPY" );
			purchaseLimitUSD = (float) _obj.SafeGetObjectValue( "purchaseLimitUSD" );
		}


		/// <summary>
		/// ハッシュの鍵
		/// </summary>
		public override string GetKey() { return purchaseLimitID; }


		/// <summary>
		/// ヌルかどうか
		/// </summary>
		/// <returns>  ヌルかどうか</returns>
		public override bool IsNull() { return string.IsNullOrEmpty( purchaseLimitID ); }
		#endregion // 関数
	}
}
