// Type:M_Home.
namespace Sollanex {
	/// <summary>
	/// When a home banner is shown (homeParam "condType"); UIHomeTop tests it.
	/// </summary>
	public static class BannerCondType {
		//定義データ.
		public enum ID {
			TYPE_NULL,				//常に表示.
			TYPE_TUTORIAL_END,		//ホームのチュートリアルが終わってから表示.
			TYPE_TUTORIAL_NOT_END,	//ホームのチュートリアルが終わるまで表示.
		}
	}
}
