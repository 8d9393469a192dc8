/*
 * Shows a damage number as an effect with no asset to load. Init builds the label object with its
 * tween and movement components, hands its DmgEffect to DmgEffectSetter with the strategy, and
 * jumps straight to play. From then on the effect follows that DmgEffect: it ends when DmgEffect
 * reports complete or is gone, and isPlaying mirrors its playing flag.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// ダメージ数値
    /// ラベルを作ってDmgStrategyで動きを決め、DmgEffectが終わったら消える
    /// </summary>
    public class EffectDamageLabel : EffectBase
    {
        // 数値の動き
        private DmgEffect dmgEffect_ = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(GameObject _goRoot, Transform _transParent, DmgStrategy _strategy)
        {
            // The base reset runs first, so the values set below are not overwritten; empty url
            // and clip mean there is nothing to load.
            base.Init(_goRoot, _transParent, string.Empty, string.Empty, false, true);

            // ラベル(DmgEffectは同じオブジェクトのラベル・移動・トゥイーンを操作する)
            GameObject go = new GameObject("DamageLabel");
            go.layer = LayerName.UI;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.AddComponent<UILabel>();
            go.AddComponent<TweenAlpha>();
            go.AddComponent<TweenScale>();
            go.AddComponent<TweenPosition>();
            go.AddComponent<DmgMovement>();
            dmgEffect_ = go.AddComponent<DmgEffect>();

            // 属性アイコン(DmgMovementが子から探す)
            GameObject goIcon = new GameObject("icon");
            goIcon.layer = LayerName.UI;
            goIcon.transform.parent = go.transform;
            goIcon.transform.localScale = Vector3.one;
            goIcon.AddComponent<UISpritePj>();

            goFx_ = go;

            // 動きを設定して再生
            DmgEffectSetter.Request(dmgEffect_, _strategy);

            isLoaded_ = true;
            isInitComplete_ = true;
            step_.step = 2;
        }

        /// <summary>
        /// 再生：数値の演出が終わったら消す
        /// </summary>
        protected override void UpdatePlay()
        {
            // Unlike the base, there is no time or maxTime check and no isAutoDestroy test: the
            // label is always marked for destroy once its animation completes.
            if (null == dmgEffect_ || dmgEffect_.isComplete)
            {
                isDestroy_ = true;
                step_.step = 3;
            }
        }

        /// <summary>
        /// 再生中か
        /// </summary>
        public override bool isPlaying
        {
            get { return null != dmgEffect_ && dmgEffect_.isPlaying && !isDestroy_; }
        }
    }
}
