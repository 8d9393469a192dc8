/*
 * Runs the quest result screen's staged effects as Unity coroutines that advance once per frame.
 * The effects are evaluation stars, a rank medal and a gauge fill, then reward cards opening one
 * by one and a number counting up on a label; level-up labels for deck cards are placed without
 * waiting. Each routine ends by calling its callback when one is given, so callers can chain them.
 * While isSkipAnim is true the loops stop yielding, so whatever remains of a running animation
 * finishes within one coroutine step.
 */
using UnityEngine;
using System.Collections;
using SolviVik;
using System.Collections.Generic;

namespace Sollanex {

/********************************************************//**
 * クエスト結果画面演出クラス
***********************************************************/
public class QuestResultAnim  {

  public QuestResultAnim() {
    this.isSkipAnim = false;
  }

  /// <summary>
  /// Needs at least four evaluation entries, because stars go to items 0 to 3 and idx must reach 4
  /// before the medal step begins. totalPoint sums every entry and decides the medal rank.
  /// </summary>
  public IEnumerator EvalAnimation( UIBattleResult.UiRoot _uiRoot, UIBattleResult.PrefabBox _prefabs, List<EvaluateParamData> _eParamList, EventDelegate.Callback _callback ) {
    const int STEP_STAR_ANIM = 0;
    const int STEP_MEDAL_ANIM = 1;
    const int STEP_WAIT_SLIDER = 2;
    const int STAR_CREATE_INTERVAL = 6;
    const int MEDAL_CREATE_INTERVAL = 16;
    const int SLIDER_MOVE_SCALE = 8;
    const int END_WAIT_FRAME = 64;

    Step step = new Step( 0 );
    int count = 0;
    int idx = 0;
    int starCount = 0;

    int totalPoint = 0;
    int sliderPoint = 0;
    int sliderLimit = 0;

    List<int> pointList = new List<int>();
    for( int i = 0; i < _eParamList.Count; i++ ) {
      int pt = Work.quest.execData.Evaluate( _eParamList[i] ).evalPoint;
      totalPoint += pt;
      pointList.Add( pt );
    }
    // The gauge may only climb as far as the points of items whose stars have begun, so it trails
    // the stars; each item advance adds that item's points.
    sliderLimit += pointList[ idx ];

    while( true ) {

      if( step.IsStep(STEP_STAR_ANIM) ) {
        count++;

        // スター出現アニメーション
        if( count == STAR_CREATE_INTERVAL) {
          if( starCount == pointList[ idx ] ) {
            idx++;
            count = 0;
            starCount = 0;

            if( idx == 4 ) {
              step.step = STEP_MEDAL_ANIM;
            }
            else {
              sliderLimit += pointList[ idx ];
            }
          }
          else {
            GameSound.PlaySE(SoundID.ID.SE_QUEST_SELECT_FX_QUEST_ACHIEVE_03);
            NGUITools.AddChild( _uiRoot.evalItems[idx].starLocators[ starCount ], _prefabs.star.star );

            count = 0;
            starCount++;
          }
        }
      }

      // メダルアニメーション
      if(  step.IsStep( STEP_MEDAL_ANIM ) ) {
        // Waits 16 frames, then shows the medal for the summed points. A rank outside the four
        // cases shows no medal but still moves on to the end wait.
        if( count >= MEDAL_CREATE_INTERVAL ) {
          count = 0;

          GameObject medalPrafab = null;
          StageDataManager.EVAL_RANK rank = StageDataManager.PointToRank( totalPoint );

          switch( rank ) {
          case StageDataManager.EVAL_RANK.BRONZE:   medalPrafab = _prefabs.medal.bronze;    break;
          case StageDataManager.EVAL_RANK.SILVER:   medalPrafab = _prefabs.medal.silver;    break;
          case StageDataManager.EVAL_RANK.GOLD:     medalPrafab = _prefabs.medal.gold;      break;
          case StageDataManager.EVAL_RANK.PLATINUM: medalPrafab = _prefabs.medal.platinum;  break;
          }

          if( medalPrafab != null ) {
            GameSound.PlaySE(SoundID.ID.SE_QUEST_SELECT_FX_QUEST_ACHIEVE_03);
            NGUITools.AddChild( _uiRoot.battleResult.effMedalLoc, medalPrafab );
          }

          step.step = STEP_WAIT_SLIDER;
        }
        else {
          count++;
        }
      }

      // インディケータ更新
      if( sliderPoint < ( totalPoint * SLIDER_MOVE_SCALE ) ) {
        if( sliderPoint < ( sliderLimit * SLIDER_MOVE_SCALE ) ) {
          sliderPoint++;
          if( sliderPoint >= ( 12 * SLIDER_MOVE_SCALE ) )  _uiRoot.battleResult.gauge.value = 1.0f;
          else                                            _uiRoot.battleResult.gauge.value = sliderPoint / ( 12.0f * SLIDER_MOVE_SCALE );
        }
      }
      // 終了処理
      else if( step.IsStep( STEP_WAIT_SLIDER ) ) {
        if( count >= END_WAIT_FRAME ) {
          break;
        }
        count++;
      }

      if( !this.isSkipAnim ) {
        yield return 0;
      }
    }

    if( _callback != null )
      _callback();
  }

  /// <summary>
  /// Opens one card every third frame: count climbs 0, 1, 2 and a card plays when it reaches 2.
  /// Every object needs a UIPlayAnimationPj. After the last card one more three-frame gap passes,
  /// and an empty list ends on the third step.
  /// </summary>
  public IEnumerator RewardAnimation( List<GameObject> _goList, EventDelegate.Callback _callback ) {
    const int STEP_REAWRD_ANIM = 0;

    const int CARD_OPEN_INTERVAL = 2;

    Step step = new Step( 0 );
    int count = 0;

    int idx = 0;
    UIPlayAnimationPj uiAnim = null;

    while( true ) {

      if( step.IsStep( STEP_REAWRD_ANIM ) ) {

        // カード開放
        if( count >= CARD_OPEN_INTERVAL ) {

          if( idx >= _goList.Count ) {
            break;
          }

          uiAnim = _goList[ idx ].GetComponent<UIPlayAnimationPj>();
          uiAnim.Play( 0, 0.0f );
          GameSound.PlaySE( SoundID.ID.SE_QUEST_CLEAR_GET_CARD_01 );
          idx++;

          count = 0;
        }
        else {
          count++;
        }
      }

      if( !this.isSkipAnim ) {
        yield return 0;
      }
    }

    if( _callback != null )
      _callback();
  }

  /// <summary>
  /// Shows total / (16 - count) with integer division over 16 steps, so the label ends on the full
  /// value; for example, 100 shows 6, 6, 7 … 50, 100. A zero total ends at once without touching
  /// the label, and the sound plays only for a positive total.
  /// </summary>
  public IEnumerator CountUpAnimation( int _totalValue, UILabel _label, EventDelegate.Callback _callback ) {
    const int STEP_NUM_COUNTUP_ANIM = 0;

    const int COUNTUP_FRAME = 16;

    Step step = new Step( 0 );
    int count = 0;

    if( _totalValue > 0 ) {
      GameSound.PlaySE( SoundID.ID.SE_CARD_GAUGE_UP );
    }

    while( true ) {

      if( step.IsStep( STEP_NUM_COUNTUP_ANIM ) ) {
        if( _totalValue != 0 ) {
          _label.text = "+" + _totalValue / (COUNTUP_FRAME  - count);
          count++;

          if( count == COUNTUP_FRAME) {
            break;
          }
        }
        else {
          break;
        }
      }

      if( !this.isSkipAnim ) {
        yield return 0;
      }
    }

    if( _totalValue > 0 ) {
      GameSound.StopSE( SoundID.ID.SE_CARD_GAUGE_UP, 0 );
    }

    if( _callback != null )
      _callback();
  }

  /// <summary>
  /// Runs synchronously. Walks the selected bag deck, skipping empty slots, and matches each card
  /// by innerID in the deck held by the quest execution data; a differing level spawns a label. idx
  /// counts only non-empty cards, so locators are filled in that compact order.
  /// </summary>
  public void LvUpAnimation( UIBattleResult.UiRoot _uiRoot, UIBattleResult.PrefabBox _prefabs, EventDelegate.Callback _callback ) {
    int idx = 0;
    foreach( var d in Work.bag.GetDeck( Work.quest.execData.selectDeckNo ).listCard ) {
      if( d.isNull ) continue;

      // レベルアップ検出
      foreach( var p in Work.quest.execData.deckData.listCard ) {
        if( d.innerID == p.innerID ) {
          if( d.lv != p.lv ) {
            NGUITools.AddChild( _uiRoot.totalReward.phantomLocators[ idx ], _prefabs.label.lvup );
          }
          break;
        }
      }
      idx++;
    }

    if( _callback != null )
      _callback();
  }

  public bool isSkipAnim { get; set; }
}
}
