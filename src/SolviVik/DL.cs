namespace SolviVik
{
	/// <summary>
	/// 通信データのラベル: keys of server replies read by more than one side (the receivers and
	/// the offline dummies). Each value is a JSON string inside the reply unless noted.
	/// </summary>
	public static class DL
	{
		public static class LabelName
		{
			public const string PURCHASED		= "purchased";			//課金結果 {added, current}.
			public const string PRODUCTID		= "productID";			//商品ID (string).
			public const string PURCHASEID		= "purchaseID";			//課金ID (string).
			public const string COMPOSERESULT	= "composeResult";		//合成結果 (item info).
			public const string COMPOSEBONUSNUM	= "composeBonusNum";	//合成ボーナス回数 (number).
			public const string COMPOSEBONUSMAG	= "composeBonusMag";	//合成ボーナス倍率 (number).
			public const string REWARDS			= "rewards";			//クエスト報酬.
			public const string QUESTDATAID		= "questDataID";		//クエスト実行ID (string).
			public const string RESULT			= "result";				//結果.
			public const string COSTDATA		= "costData";			//クエスト開始コスト.
			public const string STEPDATA		= "stepData";			//クエストのステップ一覧.
			public const string GUESTS			= "guests";				//助っ人一覧.
		}
	}
}
