// レイヤー名
public static class LayerName
{
	/// <summary>
	/// Layer indices in Unity's 0–31 range, with 3, 6 and 7 not listed; they are static readonly
	/// rather than const, so they cannot be used as switch case labels or attribute arguments.
	/// </summary>
	public static readonly int Default       = 0;
	public static readonly int TransparentFX = 1;
	public static readonly int IgnoreRaycast = 2;		// 常にレイが透過する
	public static readonly int Water         = 4;
	public static readonly int UI            = 5;		// レイヤーは空白 参照する時用に定義しておく
	public static readonly int Gray          = 8;		// グレイスケール化を行うレイヤー


	// 論理和を算出しておく
	public static readonly int DefaultMask       = 1 << Default;
	public static readonly int TransparentFXMask = 1 << TransparentFX;
	public static readonly int IgnoreRaycastMask = 1 << IgnoreRaycast;
	public static readonly int WaterMask         = 1 << Water;
	public static readonly int UIMask            = 1 << UI;
	public static readonly int GrayMask          = 1 << Gray;
}		

// シーン名
// 論理ソートされている順番
public static class SceneName 
{
	/// <summary>
	/// Each value equals its field name; like the layer values these are static readonly, so they
	/// cannot be switch case labels.
	/// </summary>
	public static readonly string StartUp       = "StartUp";			// Databaseモードの初期化.
	public static readonly string Title         = "Title";			// タイトル画面.
	public static readonly string Home          = "Home";			// ホーム画面.
	public static readonly string CardEdit      = "CardEdit";		// カードの編集.
	public static readonly string Summon        = "Summon"; 		// ガチャ.
	public static readonly string Shop          = "Shop";			// 物を買うシーン. 
	public static readonly string Menu          = "Menu";			// メニュー.
	public static readonly string Quest         = "Quest";			// クエスト選択.
	public static readonly string BattleNormal  = "BattleNormal";	// バトル.
	public static readonly string QuestResult   = "QuestResult";	// クエストシーン終了後のリザルト.
	public static readonly string Achievement   = "Achievement";	// トロフィー.
	public static readonly string Message       = "Message";		// メッセージ
	public static readonly string Friend        = "Friend";			// フレンド.
	public static readonly string OpeningDemo   = "OpeningDemo";	// オープニングデモ
	public static readonly string PrologueDemo  = "PrologueDemo";	// プロローグデモ
	public static readonly string DebugMenu     = "DebugMenu";		// デバッグメニューシーン
	public static readonly string TestFenronia     = "TestFenronia";
}
