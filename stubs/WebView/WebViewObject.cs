// Stand-in for the web-view plug-in's WebViewObject: keeps the URL it was given; nothing is shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url { get; private set; }
	public bool visible { get; private set; }

	public void Init() { }
	public void LoadURL( string _url ) { url = _url; Debug.Log( "WebView: " + _url ); }
	public void SetMargins( int _left, int _top, int _right, int _bottom ) { }
	public void SetVisibility( bool _visible ) { visible = _visible; }
}
