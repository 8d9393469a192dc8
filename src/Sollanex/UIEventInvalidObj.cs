/*
 * Turns its own object into a screen-sized NGUI overlay that can block input and fade its alpha.
 * Awake adds a BoxCollider, disabled at first, and a UITexture, both sized width by height, with a
 * plain white texture and a default shader when none is assigned. Callers set the overlay's depth,
 * switch the collider on or off to block or pass clicks, and can start a fade with SetFade. Update
 * then steps the alpha each frame and raises onFadeFinished when the fade ends, and a click on the
 * enabled collider runs onClick.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
  [System.Serializable]
  public class UIEventInvalidObj : MonoBehaviourPjBase
  {
    protected virtual int depth { get { return 0; } }

    protected virtual float x { get { return 0.0f; } }

    protected virtual float y { get { return 0.0f; } }

    protected virtual float width { get { return GameConfig.SCREEN_WIDTH_MAX; } }

    protected virtual float height { get { return GameConfig.SCREEN_HEIGHT; } }

    [SerializeField]
    private Shader fadeShader_ = null;

    [SerializeField]
    private Texture fadeTexture_ = null;

    [SerializeField]
    public List<EventDelegate> onFadeFinished = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private float startAlpha_;
    private float endAlpha_;
    private float addRate_;
    /// <summary>
    /// Remaining fade steps; -1 means no fade is running and Update does nothing.
    /// </summary>
    private int frameCount_ = -1;
    private float nowRate_ = 1.0f;

    private UITexture fadeUITexture_ = null;
    private BoxCollider eventBlocker_ = null;
    private GameObject eventBlockObject_ = null;



    protected virtual void Awake()
    {
      // UITExture作る
      if( null == eventBlockObject_ )
      {
        // デフォルト設定
        if( null == fadeShader_ )
        {
          fadeShader_ = Shader.Find( "Unlit/Transparent Colored" );
        }
        if( null == fadeTexture_ )
        {
          // Fallback texture of 2x2 white pixels, so the overlay color alone decides what is
          // drawn.
          Texture2D tx = new Texture2D( 2, 2, TextureFormat.ARGB32, false );
          tx.SetPixel( 0, 0, Color.white );
          tx.SetPixel( 1, 0, Color.white );
          tx.SetPixel( 0, 1, Color.white );
          tx.SetPixel( 1, 1, Color.white );
          tx.Apply();
          fadeTexture_ = tx;
        }

        // 作る
        eventBlockObject_ = gameObject;
        eventBlocker_ = eventBlockObject_.AddComponent<BoxCollider>();
        eventBlocker_.size = new Vector3( width, height, 1.0f );
        eventBlocker_.enabled = false; // 最初は使用不可にしておく
        fadeUITexture_ = eventBlockObject_.AddComponent<UITexture>();
        // Starts as black with alpha 0.005, almost invisible.
        SetUITexture( new Vector2( width, height ), new Color( 0, 0, 0, 0.005f ), fadeShader_, fadeTexture_ );
      }
    }

    private void Update()
    {
      if( frameCount_ >= 0 )
      {
        // A fade ends when start and end alpha are equal or the step count has run out; the final
        // alpha is written exactly, with the same 0.005 floor, before the callbacks run.
        if( Mathf.Abs( startAlpha_ - endAlpha_ ) < float.Epsilon || frameCount_ == 0 )
        {
          fadeUITexture_.color = new Color( fadeUITexture_.color.r, fadeUITexture_.color.g, fadeUITexture_.color.b, Mathf.Max( endAlpha_, 0.005f ) );
          frameCount_ = -1;

          EventDelegate.Execute( onFadeFinished );
          return;
        }

        // The advance is scaled by elapsed time against 0.0166 s. Example, SetFade(0.01, 0.8, 10):
        // addRate_ is 0.1, so at that frame time each Update adds 0.1 and alpha reaches 0.8 on the
        // tenth. At twice the frame time each Update adds 0.2 and the rate clamps at 1 after five,
        // but the eleventh Update still finishes, since frameCount_ counts Updates.
        nowRate_ += addRate_ * Time.deltaTime / 0.0166f;
        if( nowRate_ > 1.0f ){ nowRate_ = 1.0f; }
        float a = ( 1.0f - nowRate_ ) * startAlpha_ + nowRate_ * endAlpha_;
        fadeUITexture_.color = new Color( fadeUITexture_.color.r, fadeUITexture_.color.g, fadeUITexture_.color.b, Mathf.Max( a, 0.005f ) );

        --frameCount_;
      }
    }

    public void EventEnable( int _depth )
    {
      SetDepth( _depth );
      SetEventInvalid( false );
    }

    public void EventEnable( int _depth, float _startAlpha, float _endAlpha, int _frame )
    {
      SetDepth( _depth );
      SetEventInvalid( false );
      SetFade( _startAlpha, _endAlpha, _frame );
    }

    public void EventBlock( int _depth )
    {
      SetDepth( _depth );
      SetEventInvalid( true );
    }

    public void EventBlock( int _depth, float _startAlpha, float _endAlpha, int _frame )
    {
      SetDepth( _depth );
      SetEventInvalid( true );
      SetFade( _startAlpha, _endAlpha, _frame );
    }

    public void SetFade( float _startAlpha, float _endAlpha, int _frame )
    {
      startAlpha_ = _startAlpha;
      endAlpha_ = _endAlpha;
      // A count of 0 makes addRate_ infinite, but the next Update takes the finishing branch
      // before using it; a negative count leaves frameCount_ below 0, so no fade runs.
      addRate_ = 1.0f / _frame;
      nowRate_ = 0.0f;
      frameCount_ = _frame;
    }

    public void SetEventInvalid( bool _isActive )
    {
      // True enables the collider and so blocks clicks to widgets behind it; false lets them
      // through.
      eventBlocker_.enabled = _isActive;
    }

    public void SetColor( float _r, float _g, float _b )
    {
      // Keeps the current alpha, so a running fade is not disturbed.
      fadeUITexture_.color = new Color( _r, _g, _b, fadeUITexture_.color.a );
    }

    public void SetUITexture( UITexture _texture )
    {
      // Later depth, color and fade calls act on this texture instead of the one created in Awake.
      fadeUITexture_ = _texture;
    }

    public void SetUITexture( Shader _shader, Texture _texture )
    {
      fadeUITexture_.shader = _shader;
      fadeUITexture_.mainTexture = _texture;
    }

    public void SetUITexture( Vector2 _size, Color _color, Shader _shader, Texture _texture )
    {
      fadeUITexture_.width = (int)_size.x;
      fadeUITexture_.height = (int)_size.y;
      fadeUITexture_.color = _color;
      fadeUITexture_.shader = _shader;
      fadeUITexture_.mainTexture = _texture;
    }

    public virtual void SetDepth( int _depth )
    {
      fadeUITexture_.depth = _depth;
    }

    public virtual int GetDepth()
    {
      return fadeUITexture_.depth;
    }

    /// <summary>
    /// NGUI sends this message to the object whose collider was clicked, so it only fires while
    /// blocking is enabled.
    /// </summary>
    private void OnClick()
    {
      EventDelegate.Execute( onClick );
    }
  }
}
