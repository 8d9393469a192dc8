namespace Sollanex
{
	/// <summary>
	/// 実績演出UI.
	/// </summary>
	public abstract class UIAchievement_Base : UIBase
	{
		/// <summary>
		/// UIが作成された時に呼ばれる処理.
		/// </summary>
		public abstract void Create();

		/// <summary>
		/// UIが閉じられる時に呼ばれる処理.
		/// </summary>
		/// <param name="_callback"> 閉じた時に呼びたい処理 </param>
		public abstract void Close(EventDelegate.Callback _callback);

		/// <summary>
		/// UIがツイーン完了後破棄時に呼ばれる処理.
		/// </summary>
		/// <param name="_callback"> 破棄完了後に呼びたい処理 </param>
		public abstract void Destroy(EventDelegate.Callback _callback);
	};
}
