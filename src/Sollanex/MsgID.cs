namespace Sollanex {
	/// <summary>
	/// メッセージID (MSG_TYPE_SYSTEM) used by more than one file.
	/// </summary>
	public static class MsgID {
		public static class CONST {
			public const string MSG_ID_SYS_ERROR_COST_NOT_ENOUGH		= "MSG_ID_SYS_ERROR_COST_NOT_ENOUGH";		//コスト不足.
			public const string MSG_ID_SYS_BAG_OVER_CANNOT_ADD_CARD		= "MSG_ID_SYS_BAG_OVER_CANNOT_ADD_CARD";	//バッグが一杯.
		}
	}
}
