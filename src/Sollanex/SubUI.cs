using System.Collections.Generic;

using UnityEngine;

using SolviVik;

namespace Sollanex
{
/// <summary>
/// UISummon が保持するサブ UI のベースクラスです。
/// </summary>
public abstract class SubUISummon : MonoBehaviour
{
    /// <summary>
    /// オープンアニメに使用するトゥイーングループの ID。
    /// </summary>
    private const int OPEN_ANIME_TWEEN_GROUP = 2;

    /// <summary>
    /// サブ UI のタイプです。
    /// ui_summon_sub_tbl の情報と対応しています。
    /// </summary>
    public enum SubUI
    {
        TOP         = 0,
        WINDOW      = 1,
        DEMO        = 2,
        RESULT      = 3,
        RESULT_ALL  = 4,
        DETAIL      = 5,
    }

    /// <summary>
    /// この UI が削除される際に一緒に削除されるオブジェクトのリスト。
    /// </summary>
    protected List< Object > addedObjects { get; private set; }

    /// <inheritdoc />
    protected virtual void Awake()
    {
        addedObjects    = new List< Object >();
    }

    /// <inheritdoc />
    /// <remarks>
    /// 継承先の派生先では、これを呼んでください。
    /// オープンアニメが存在した場合は、派生先の
    /// OnOpenAnimeFinished をオーバーライドして
    /// open anime 完了後の処理を記述してください。
    /// </remarks>
    protected virtual void OnEnable()
    {
        // オープンアニメの実行
        {
            UITweener[]     tweeners    = gameObject.GetComponentsInChildren< UITweener >();
            bool	        hasProcess  = false;

            foreach ( UITweener tweener in tweeners ) {
                // Only tweens of group 2 count as open tweens; other groups finish the open at
                // once.
                if ( tweener.tweenGroup == OPEN_ANIME_TWEEN_GROUP ) {
                    hasProcess  = true;
                    break;
                }
            }

            if ( hasProcess ) {

                // アニメ終了検知用の play tween を追加する

                UIPlayTween   playTween = gameObject.AddComponent< UIPlayTween >();

                playTween.includeChildren   = true;
                // resetOnPlay rewinds the tweens so each enable plays from the start.
                playTween.resetOnPlay       = true;
                playTween.tweenGroup        = OPEN_ANIME_TWEEN_GROUP;

                // 一回再生したら破棄する
                EventDelegate.Add(
                    playTween.onFinished,
                    () => {
                        OnOpenAnimeFinished();
                        // The play tween is added on every enable and removed after one play, so
                        // none build up.
                        Destroy( playTween );
                    } );

                playTween.Play( true );
                
            }
            else {
                OnOpenAnimeFinished();
            }
        }
    }

    /// <summary>
    /// サブ UI が保持しているオープンアニメの完了を契機に行うべき
    /// 処理をここに記述します。
    /// </summary>
    /// <remarks>
    /// サブ UI の挙動をオーバーライドする派生先 MonoBehaviour では、
    /// base.OnOpenAnimeFinished は呼んではいけません。
    /// </remarks>
    protected virtual void OnOpenAnimeFinished()
    {
        // By default the summon UI buttons become active only once the open tween is over.
        SingletonMonoBehaviour< UISummon >.instance.ActivateButtons();
    }

    /// <inheritdoc />
    /// <remarks>
    /// 継承先の派生先では、これを呼んでください。
    /// </remarks>
    protected virtual void OnDisable()
    {
        // UI に連結するオブジェクトを Destroy する
        foreach ( Object addedObject in addedObjects ) {
            // Objects added here are destroyed when the sub UI is disabled, not only when it is
            // deleted.
            Destroy( addedObject );
        }

        addedObjects.Clear();
    }
}
}
