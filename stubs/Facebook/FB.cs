// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod): logs in a local test user; no network.
using System;

namespace Facebook
{
	/// <summary>
	/// FB keeps static init and login state: Login sets the token that AccessToken returns, Logout
	/// clears it, and API answers according to that state.
	/// </summary>
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();
public delegate void FacebookDelegate( FBResult _result );

public class FBResult
{
	public FBResult( string _text, string _error ) { Text = _text; Error = _error; }

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	const string TEST_USER_ID = "100000000000001";
	static string accessToken_ = "";

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? TEST_USER_ID : ""; } }
	public static string AccessToken { get { return accessToken_; } }

	public static void Init( InitDelegate _onInitComplete )
	{
		IsInitialized = true;
		if( _onInitComplete != null ) _onInitComplete();
	}

	/// <summary>
	/// The real SDK opens a login dialog that can be cancelled; this stub always succeeds at once
	/// and ignores the scope.
	/// </summary>
	public static void Login( string _scope, FacebookDelegate _callback )
	{
		IsLoggedIn = true;
		accessToken_ = Guid.NewGuid().ToString( "N" );
		if( _callback != null ) _callback( new FBResult( "{\"access_token\":\"" + accessToken_ + "\"}", null ) );
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		accessToken_ = "";
	}

	// Answers the one query the game asks: the test user's token for business.
	public static void API( string _query, Facebook.HttpMethod _method, FacebookDelegate _callback )
	{
		string _text = IsLoggedIn
			? "{\"id\":\"" + TEST_USER_ID + "\",\"token_for_business\":\"biz_" + TEST_USER_ID + "\"}"
			: "{\"error\":{\"message\":\"An active access token must be used.\"}}";
		if( _callback != null ) _callback( new FBResult( _text, IsLoggedIn ? null : "400 Bad Request" ) );
	}
}
