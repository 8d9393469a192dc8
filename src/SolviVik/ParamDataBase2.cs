using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// パラメータデータ基底: one row of a master data table, keyed by GetKey.
	/// ParamDataManagerBase.CreateParamData makes one per row with the parameterless constructor
	/// and fills it through SetByObject.
	/// </summary>
	[System.Serializable]
	public abstract class ParamDataBase2<TKey>
	{
		//	初期化処理.
		public abstract void Init();

		//	Json要素セット.
		public abstract void SetByObject( Dictionary<string, object> _obj );

		//	キー取得.
		public abstract TKey GetKey();

		//	NULL判定.
		public abstract bool IsNull();
	}
}
