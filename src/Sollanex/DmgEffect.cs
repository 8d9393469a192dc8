/*
 * Configures and runs one floating damage-number effect by setting up the UILabel, DmgMovement,
 * TweenAlpha, TweenScale and TweenPosition components on the same GameObject. The Set methods
 * configure each component first, then Play enables them together and Stop disables the moving
 * parts. Progress is tracked in stateFlg, which starts at NO_SETUP, becomes PLAYING in Play, and
 * becomes END only when the alpha tween's onFinished callback, registered in SetTweenAlpha, runs
 * SetComplete.
 */
using UnityEngine;


namespace Sollanex
{
  public class DmgEffect : MonoBehaviour
  {
    enum STATE
    {
      NO_SETUP,
      PLAYING,
      END,
    }

    public bool isPlaying
    {
      get { return stateFlg == STATE.PLAYING; }
    }

    public bool isComplete
    {
      get { return stateFlg == STATE.END; }
    }

    /// <summary>
    /// Defaults to NO_SETUP, the enum's first member, so both isPlaying and isComplete are false
    /// before Play is called.
    /// </summary>
    STATE stateFlg;
    float speed = 1.0f;



    public void Play()
    {
      // エフェクト開始

      stateFlg = STATE.PLAYING;

      gameObject.GetComponent<UILabel>().enabled           = true;
      gameObject.GetComponent<DmgMovement>().enabled       = true;
      gameObject.GetComponent<TweenAlpha>().enabled        = true;
      gameObject.GetComponent<TweenScale>().enabled        = true;
      gameObject.GetComponent<TweenPosition>().enabled     = true;
    }



    /// <summary>
    /// Leaves the label enabled and stateFlg unchanged, so the number stays visible and isPlaying
    /// still reads true after stopping.
    /// </summary>
    public void Stop()
    {
      // エフェクト停止

      gameObject.GetComponent<DmgMovement>().enabled       = false;
      gameObject.GetComponent<TweenAlpha>().enabled        = false;
      gameObject.GetComponent<TweenScale>().enabled        = false;
      gameObject.GetComponent<TweenPosition>().enabled     = false;
    }



    public void SetTweenAlpha( float _to, float _duration, float _delay )
    {
      // 透明度変更のセット
      TweenAlpha t = gameObject.GetComponent<TweenAlpha>();
      t.to         = _to;
      t.duration   = _duration;
      t.delay      = _delay;

      // Set replaces any earlier handlers on onFinished, so calling this setter again does not
      // stack extra SetComplete callbacks.
      EventDelegate.Set( t.onFinished, SetComplete );
    }



    public void SetTweenScale( Vector3 _startScal, Vector3 _endScal, float _duration, float _delay )
    {
      TweenScale t = gameObject.GetComponent<TweenScale>();
      t.from       = _startScal;
      t.to         = _endScal;
      t.duration   = _duration;
      t.delay      = _delay;
      // Rewinds the tween so the new from value takes effect from the start; the alpha and
      // position setters do not rewind their tweens.
      t.ResetToBeginning();
    }



    public void SetTweenPosition( float _angle, float _distance, float _duration, float _delay )
    {
      TweenPosition t = gameObject.GetComponent<TweenPosition>();
      // Converts degrees to radians; for example, angle 90 and distance 50 give rad ≈ 1.571 and a
      // target of about (0, 50) in local space, keeping the current z.
      float rad       = _angle / 180.0f * Mathf.PI;
      float toX       = Mathf.Cos( rad ) * _distance;
      float toY       = Mathf.Sin( rad ) * _distance;
      t.to            = new Vector3( toX, toY, transform.localPosition.z );
      t.duration      = _duration;
      t.delay         = _delay;
    }



    public void SetLabel( int _numStart, int _fontSize, UILabel.Effect _effStyle, FontStyle _fontStyle, Color _gradTop, Color _gradBottom, Color _outLine, int _depth )
    {
      // ダメージ値のラベルオブジェクトを取得
      UILabel target = gameObject.GetComponent<UILabel>();

      target.text          = _numStart.ToString();
      target.fontSize      = _fontSize;
      target.effectStyle   = _effStyle;
      target.fontStyle     = _fontStyle;
      target.gradientTop   = _gradTop;
      target.gradientBottom = _gradBottom;
      target.depth         = _depth;


      // アウトラインセット
      target.effectStyle   = UILabel.Effect.Outline;
      target.effectColor   = _outLine;
    }



    /// <summary>
    /// Shared by the frame and time variants below; each one passes -1 for the pair of values it
    /// does not use.
    /// </summary>
    void SetDmgMovement( int _dmgStart, int _dmgMax, int _limitFrame, float _limitTime, int _delayFrame, float _delayTime, bool _isAutoDestroy, bool _isDispIcon )
    {
      // ダメージの値に関するセット
      DmgMovement move   = gameObject.GetComponent<DmgMovement>();
      move.dmgMin        = _dmgStart;
      move.dmgMax        = _dmgMax;
      move.limitTime     = _limitTime;
      move.limitFrame    = _limitFrame;
      move.delayTime     = _delayTime;
      move.delayFrame    = _delayFrame;
      move.isAutoDestroy = _isAutoDestroy;
      move.isDispIcon    = _isDispIcon;
    }



    public void SetDmgMovementByFrame( int _dmgStart, int _dmgMax, int _limitFrame, int _delayFrame, bool _isAutoDestroy, bool _isDispIcon )
    {
      // 移動量の設定 ( frame指定 )
      SetDmgMovement( _dmgStart, _dmgMax, _limitFrame, -1.0f, _delayFrame, -1.0f, _isAutoDestroy, _isDispIcon );
    }



    public void SetDmgMovementByTime( int _dmgStart, int _dmgMax, float _limitTime, float _delayTime, bool _isAutoDestroy, bool _isDispIcon )
    {
      // 移動量の設定 ( time指定 )
      SetDmgMovement( _dmgStart, _dmgMax, -1, _limitTime, -1, _delayTime, _isAutoDestroy, _isDispIcon );
    }



    public void ChangeSpeed( float _speed )
    {
      // DmgMovementの移動速度を変更
      speed        = _speed;
      // Forwards the new speed to DmgMovement, which is what actually changes how fast the number
      // moves.
      gameObject.GetComponent<DmgMovement>().SetSpeed( _speed );
    }



    /// <summary>
    /// Runs from the alpha tween's onFinished, so the effect counts as complete once the fade ends.
    /// </summary>
    public void SetComplete()
    {
      // エフェクト完了
      stateFlg = STATE.END;
    }
  }
}
