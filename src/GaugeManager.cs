/*
 * Animates an HP bar and an SP bar, each with a "now/max" label, toward values in a GAUGE_DATA
 * record taken from a GaugeCheckMain component on the "GaugeWork" object. Update searches for that
 * object every frame until InitSet runs. Three records take part: baseData is the target, and
 * workData is the last target seen, whose change restarts that bar's timer. gaugeData holds the
 * shown values, which LerpValue pulls toward workData. varyFlg stays true while either bar is
 * still moving.
 */
using UnityEngine;

[System.Serializable]
public class GaugeManager : MonoBehaviour
{
  private enum BAR_ID
  {
    HP = 0,
    SP,

    MAX
  }

  public bool varyFlg{get;private set;}

  public bool flashSetFlg{get;private set;}

  private const string BASE_DATA_PATH = "GaugeWork";

  private bool setFlg;

  private GAUGE_DATA baseData;

  private UILabel hplabel;
  private UILabel splabel;

  private UIProgressBar hpBar;
  private UIProgressBar spBar;
  
  public float animationTime = 1.0f;

  /// <summary>
  /// One start time per bar, indexed by BAR_ID; MAX gives the length.
  /// </summary>
  private float[] startTime = new float[(int)BAR_ID.MAX];

  private GAUGE_DATA workData = new GAUGE_DATA();
  private GAUGE_DATA gaugeData = new GAUGE_DATA();

  private void SetData( GAUGE_DATA _src , ref GAUGE_DATA _dst )
  {
    _dst.hp_max = _src.hp_max;
    _dst.hp_now = _src.hp_now;
    _dst.sp_max = _src.sp_max;
    _dst.sp_now = _src.sp_now;
  }

  private float GetValue( int _now , int _max )
  {
    return (float)_now / (float)_max;
  }

  private void InitSet( ref GAUGE_DATA _gData )
  {
    // baseData must be set before FlashGaugeUpdate, which reads it; setFlg goes true last, so
    // GaugeUpdate stays idle until the bars are ready.
    baseData = _gData;
    SetData( baseData , ref workData );
    SetData( baseData , ref gaugeData );
    FlashGaugeUpdate();
    setFlg = true;
  }

  private void BaseChangeCheck( ref int _workNow , int _baseNow , ref int _workMax , int _baseMax , BAR_ID _id )
  {
    if( _workNow != _baseNow || _workMax != _baseMax )
    {
      varyFlg = true;
      _workNow = _baseNow;
      _workMax = _baseMax;
      startTime[(int)_id] = Time.time;
    }
  }

  private bool LerpValue( ref int _gaugeNow , int _workNow , ref int _gaugeMax , int _workMax , BAR_ID _id , UIProgressBar _bar , UILabel _label )
  {
    bool finished = true;
    if (_gaugeNow != _workNow || _gaugeMax != _workMax) {
      // Lerps from the already-moved shown value, so each frame covers a growing share of what
      // remains. With animationTime 1, going from 100 toward 0 shows 75 at 0.5 s (factor 0.25) and
      // then 45 at 0.8 s (factor 0.4).
      float f = Time.time - startTime[(int)_id];
      if( f <= animationTime * 2.0f )
      {
        finished = false;
        _gaugeNow = Mathf.RoundToInt(NGUIMath.Lerp( _gaugeNow , _workNow , f / (animationTime * 2.0f) ));
        _gaugeMax = Mathf.RoundToInt(NGUIMath.Lerp( _gaugeMax , _workMax , f / (animationTime * 2.0f) ));
      }
      else
      {
        // Once twice animationTime has passed, the values snap to the target.
        _gaugeNow = _workNow;
        _gaugeMax = _workMax;
      }
      // A current value of zero or less draws an empty bar.
      if( _gaugeNow > 0 )
      {
        _bar.value = (float)_gaugeNow / (float)_gaugeMax;
      }
      else
      {
        _bar.value = 0;
      }
      _label.text = _gaugeNow + "/" + _gaugeMax;
    }
    return finished;
  }

  public void FlashGaugeUpdate()
  {
    varyFlg = false;
    SetData( baseData , ref workData );
    SetData( baseData , ref gaugeData );

    hpBar.value = GetValue( baseData.hp_now , baseData.hp_max );
    hplabel.text = gaugeData.hp_now + "/" + gaugeData.hp_max;

    spBar.value = GetValue( baseData.sp_now , baseData.sp_max );
    splabel.text = gaugeData.sp_now + "/" + gaugeData.sp_max;
  }

  public void GaugeUpdate()
  {
    if( setFlg )
    {
      // Very short animation times skip the tween and copy the target straight to the display.
      if( flashSetFlg || animationTime < 0.01f )
      {
        FlashGaugeUpdate();
      }
      else
      {
        BaseChangeCheck(ref workData.hp_now , baseData.hp_now , ref workData.hp_max , baseData.hp_max , BAR_ID.HP );
        BaseChangeCheck(ref workData.sp_now , baseData.sp_now , ref workData.sp_max , baseData.sp_max , BAR_ID.SP );

        bool hpEnd = LerpValue( ref gaugeData.hp_now , workData.hp_now , ref gaugeData.hp_max , workData.hp_max , BAR_ID.HP , hpBar , hplabel );
        bool spEnd = LerpValue( ref gaugeData.sp_now , workData.sp_now , ref gaugeData.sp_max , workData.sp_max , BAR_ID.SP , spBar , splabel );
        
        if( hpEnd && spEnd )
        {
          varyFlg = false;
        }
      }
    }
  }

  private void Start ()
  {
    varyFlg = false;
    flashSetFlg = false;
    startTime[(int)BAR_ID.HP] = 0.0f;
    startTime[(int)BAR_ID.SP] = 0.0f;
  }

  // Update is called once per frame
  void Update ()
  {
    // This runs before the search, so on the frame setup finishes the bars first update on the
    // next frame.
    GaugeUpdate();
    if( !setFlg)
    {
      GameObject g = GameObject.Find( BASE_DATA_PATH );
      if (g != null)
      {
        GaugeCheckMain scr = g.GetComponent<GaugeCheckMain>();

        if (scr != null)
        {
          // These four children must exist under this object; otherwise FindChild returns null and
          // the GetComponent call throws.
          hpBar = gameObject.transform.FindChild( "gauge_hp" ).GetComponent<UIProgressBar>();
          hplabel = gameObject.transform.FindChild( "label_gauge_hp" ).GetComponent<UILabel>();
          spBar = gameObject.transform.FindChild( "gauge_skill" ).GetComponent<UIProgressBar>();
          splabel = gameObject.transform.FindChild( "label_gauge_skill" ).GetComponent<UILabel>();
          InitSet( ref scr.gData );
        }
      }
    }
  }

}
