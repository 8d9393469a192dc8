namespace SolviVik
{
	/// <summary>
	/// Facebookマネージャ. Starts the Facebook SDK once at boot (GameMain.InitSystem); the
	/// account link itself is done by UIMenuAccount, which waits for FB.IsInitialized.
	/// </summary>
	public static class FacebookManager
	{
		public static void Init()
		{
			if( FB.IsInitialized )
			{
				return;
			}
			FB.Init( OnInitComplete );
		}

		private static void OnInitComplete()
		{
		}
	}
}
