/*
 * Creates effect objects in the scene, keeps each one it creates in a single tracking list, and
 * destroys them in bulk or by layer. Every static entry point first checks for the singleton
 * instance. The ID-based CreateEffect looks up parameter data and uses its type to pick EffectSS
 * or EffectUA. The generic overload builds the root GameObject, attaches the component, calls Init
 * and registers it. Damage labels are built the same way, but under a named scene panel. Update
 * drops entries whose effect has set isDestroy, and Clear and Remove let callers drop entries
 * early, so OnInitialize must run first to create the list.
 */
using UnityEngine;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
    /// <summary>
    /// エフェクトマネージャー
    /// </summary>
    public class EffectManager : SingletonMonoBehaviour<EffectManager>
    {
        // 生成したエフェクト一覧
        List<EffectBase> listFx_;

        // データ
        List<string> listFxUrl_;

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name='_transParent'>親Transform</param>
        /// <param name='_effectID'>エフェクトID</param>
        /// <returns>生成したエフェクト</returns>
        public static EffectBase CreateEffect(Transform _transParent, string _effectID) { return CreateEffect(_transParent, _effectID, _transParent, false); }
        /// <summary>
        /// The shorter overloads fill in defaults: no looping, and when no root is given the parent
        /// also serves as the root, so the effect stays attached directly to the parent.
        /// </summary>
        public static EffectBase CreateEffect(Transform _transParent, string _effectID, Transform _transRoot) { return CreateEffect(_transParent, _effectID, _transRoot, false); }
        public static EffectBase CreateEffect(Transform _transParent, string _effectID, Transform _transRoot, bool _isLoop)
        {
            EffectManager effectMng = EffectManager.instance;
            // Returns null when no manager instance exists, so callers of every CreateEffect
            // overload must handle a null result.
            if (null == effectMng) { return null; }

            // パラメータ
            EffectParamData paramData = EffectDataManager.GetEffectParam(_effectID);
            // An ID with no parameter data, as reported by IsNull, yields null and creates
            // nothing.
            if (paramData.IsNull()) { return null; }

            // 生成
            EffectBase effect = null;
            // paramData.type is an int compared against the EffectType.ID values; any type other
            // than SS or UA falls through to the final return null.
            if ((int)EffectType.ID.SS == paramData.type)
            {
                // File and clip names come from the parameter data, and SetParam is applied only
                // after the component has been built, initialised and registered by the generic
                // overload.
                effect = CreateEffect<EffectSS>(_transRoot, _transParent, paramData.GetFileName(), paramData.clsName, _isLoop);
                effect.SetParam(paramData);
                return effect;
            }
            else if ((int)EffectType.ID.UA == paramData.type)
            {
                effect = CreateEffect<EffectUA>(_transRoot, _transParent, paramData.GetFileName(), paramData.clsName, _isLoop);
                effect.SetParam(paramData);
                return effect;
            }

            return null;
        }
        /// <summary>
        /// エフェクトを生成(素材はエフェクトのクラスが決める)
        /// </summary>
        public static T CreateEffect<T>(Transform _transRoot, Transform _transParent) where T : EffectBase { return CreateEffect<T>(_transRoot, _transParent, null, null, false); }
        /// <summary>
        /// エフェクトを生成
        /// </summary>
        public static T CreateEffect<T>(Transform _transRoot, Transform _transParent, string _url, string _clipName, bool _isLoop) where T : EffectBase
        {
            EffectManager effectMng = EffectManager.instance;
            if (null == effectMng) { return null; }

            // An empty GameObject becomes the effect root, and the component added below builds
            // its visual content underneath it.
            GameObject goFx = new GameObject();
            goFx.name = "fxRoot";
            // Attaching to the parent first with a local scale of one gives the object the
            // parent's world scale. Unity's parent setter keeps world transform, so if the object
            // is then moved under a different root it keeps that scale while living under the
            // root.
            goFx.transform.parent = _transParent;
            goFx.transform.localScale = Vector3.one;
            if (_transParent != _transRoot)
            {
                goFx.transform.parent = _transRoot;
            }
            // Local position and rotation are reset against whichever transform is now the parent,
            // then the world position is snapped to _transParent. The effect therefore appears at
            // the parent's spot but takes its rotation from the root, and _transParent must be
            // non-null.
            goFx.transform.localPosition = Vector3.zero;
            goFx.transform.localRotation = Quaternion.identity;
            goFx.transform.position = _transParent.position;

            // エフェクトのスクリプト追加
            T fx = goFx.AddComponent<T>();
            // Init runs before the effect is registered, so the component is set up by the time
            // Update or Clear can see it.
            fx.Init(goFx, _transParent, _url, _clipName, _isLoop);

            // Registration here is what lets Update, Clear and Remove find the effect later;
            // effects not created through these methods are never tracked.
            effectMng.listFx_.Add(fx);

            return fx;
        }

        /// <summary>
        /// ダメージラベルエフェクトを生成
        /// </summary>
        public static EffectBase CreateEffectDamageLabel(Transform _transParent, DmgStrategy _concreteDmg)
        {
            // A zero offset places the label exactly at the target's world position.
            return CreateEffectDamageLabel(_transParent, _concreteDmg, Vector3.zero);
        }
        public static EffectBase CreateEffectDamageLabel(Transform _transParent, DmgStrategy _concreteDmg, Vector3 _offSetPos)
        {
            EffectManager effectMng = EffectManager.instance;
            if (null == effectMng) { return null; }

            // Labels go under the scene object named panel40_GameEffect, looked up by name on each
            // call; if it is absent nothing is created and null is returned.
            GameObject goFxRoot = GameObject.Find("panel40_GameEffect");
            if (null == goFxRoot) { return null; }
            
            GameObject goFx = new GameObject();
            goFx.name = "fxDmgRoot";
            goFx.transform.parent = goFxRoot.transform;
            goFx.transform.localScale = new Vector3(1f, 1f, 1f);
            goFx.transform.localRotation = Quaternion.identity;
            // The world position comes from the target first, and the offset is then added in the
            // panel's local space. For example, an offset of (0, 20, 0) lifts the label 20 local
            // units above the target, measured under the panel's transform.
            goFx.transform.position = _transParent.position;
            goFx.transform.localPosition += _offSetPos;

            // エフェクトのスクリプト追加
            EffectDamageLabel fx = goFx.AddComponent<EffectDamageLabel>();
            // The damage strategy is handed to the label's own Init. Because the label joins the
            // same tracking list as other effects, Clear and Update treat it like any other
            // effect.
            fx.Init(goFx, _transParent, _concreteDmg);

            effectMng.listFx_.Add(fx);

            return fx;
        }


        /// <summary>
        /// 継承
        /// </summary>
        public override void OnInitialize()
        {
            // Both lists are created only here, so Update and every static entry point that
            // touches listFx_ depend on OnInitialize having run.
            listFx_ = new List<EffectBase>();
            listFxUrl_ = new List<string>();

            listFxUrl_.Add("Prefab/effect/card/skill/skill_0005_eff_ssa"); // 爆裂の矢
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0006_eff_ssa"); // グリッド把握
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0007_eff_ssa"); // マイニング
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0008_eff_ssa"); // 颯爆のマント
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0009_eff_ssa"); // 白昼の迷路
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0010_eff_ssa"); // ジェム・プローブ
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0011_eff_ssa"); // 怪元素探知
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0015_eff_ssa"); // 霊宿りの石
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0016_eff_ssa"); // 斥力障壁
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0020_eff_ssa"); // ヒドゥン・ローズ
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0021_eff_ssa"); // 斥力放譜
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0040_eff_ssa"); // トライデント
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0045_eff_ssa"); // フォース・ワード
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0046_eff_ssa"); // フリーズ・ワード
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0047_eff_ssa"); // ポイズン・ワード
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0048_eff_ssa"); // V.E.A.バスター
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0050_eff_ssa"); // ソニックスマッシュ
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0055_eff_ssa"); // ディストーション
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0056_eff_ssa"); // 重撃
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0057_eff_ssa"); // 重撃真なる波動
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0058_eff_ssa"); // 重撃インパルス
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0090_eff_ssa"); // 焔の霊石
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0095_eff_ssa"); // フレイム・オーラ
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0096_1_eff_ssa"); // フレイム・フォース・オン・Easy
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0096_2_eff_ssa"); // フレイム・フォース・オン・Normal
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0100_eff_ssa"); // インパルスVer.3
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0120_eff_ssa"); // サバットの防御
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0121_eff_ssa"); // 守護の風
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0130_eff_ssa"); // 輝くロッド
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0140_eff_ssa"); // 警告星
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0145_eff_ssa"); // ビーコン・リング
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0146_eff_ssa"); // カオス・タイフーン
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0147_eff_ssa"); // 無属性防壁
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0148_eff_ssa"); // シャドーヘイズ
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0149_eff_ssa"); // 光と花
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0150_eff_ssa"); // 魔光の盾
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0151_eff_ssa"); // 桜吹雪
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0170_eff_ssa"); // 怪傑！覆面魔道士
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0180_eff_ssa"); // 天魔黒爪衣
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0190_eff_ssa"); // カテパト流格闘法
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0200_eff_ssa"); // ファランクスマグナム
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0205_eff_ssa"); // 楓斬り
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0230_eff_ssa"); // 魔眼「狼への道」
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0240_eff_ssa"); // G-スペリオール
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0241_eff_ssa"); // 竜王の眼
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0260_eff_ssa"); // フォース・オブ・ネイチャー
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0261_eff_ssa"); // アース破壊
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0350_eff_ssa"); // ボルテックス
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0500_eff_ssa"); // ライト&ピース
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0510_eff_ssa"); // カッコいい全力疾走
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0540_eff_ssa"); // インパルスRUN
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0560_eff_ssa"); // カッコいい鉞爆弾
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0601_eff_ssa"); // 荒崩
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0610_eff_ssa"); // G-インパクト
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0650_eff_ssa"); // ディノレイドショット
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0670_eff_ssa"); // まなぶサン流格闘術
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0700_eff_ssa"); // 魔眼「狂い酔い」
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0710_eff_ssa"); // G-コンタクト
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0750_eff_ssa"); // 月花繚乱
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0800_eff_ssa"); // 少年の長居
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0810_eff_ssa"); // G-アナザー
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0850_eff_ssa"); // G-インパルス
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0900_eff_ssa"); // 先読み
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0910_eff_ssa"); // G-レコーディング
            listFxUrl_.Add("Prefab/effect/card/skill/skill_0950_eff_ssa"); // ブロークンクイック
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1000_eff_ssa"); // 非日常の天秤
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1001_eff_ssa"); // 天秤・リピート
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1100_eff_ssa"); // 桜華一閃
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1101_eff_ssa"); // 朧月夜
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1200_eff_ssa"); // 間隔を尊ぶ少女
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1201_eff_ssa"); // 刃を尊ぶ少女
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1300_eff_ssa"); // パレットスフィア
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1400_eff_ssa"); // 魔炎
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1401_eff_ssa"); // ディフェンド・オーラ（時限隣接）
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1500_eff_ssa"); // G-シンクロ
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1600_eff_ssa"); // ファランクスフレア
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1601_eff_ssa"); // 一閃
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1700_eff_ssa"); // アイアン＃１
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1701_eff_ssa"); // アイアン＃２
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1800_eff_ssa"); // コイ刃魔
            listFxUrl_.Add("Prefab/effect/card/skill/skill_1900_eff_ssa"); // 結界
        }

        /// <summary>
        /// 継承
        /// </summary>
        public override void OnFinalize()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            // エフェクト削除
            int num = listFx_.Count;
            if (0 < num)
            {
                // Walking from the end lets RemoveAt drop an entry without shifting the entries
                // still to be visited. For example, with three entries, removing index 2 leaves
                // indices 0 and 1 where they were.
                for (int index = (num - 1); 0 <= index; index--)
                {
                    if (null == listFx_[index] || listFx_[index].isDestroy)
                    {
                        if (listFx_[index].isDestroy)
                        {
                            // Unity performs Destroy after the current update, so the entry leaves
                            // the list at once while the component itself disappears later in the
                            // frame.
                            Destroy(listFx_[index]);
                        }

                        listFx_.RemoveAt(index);
                    }
                }
            }
        }


        //------------------------------------------------------------------//
        /// <summary>
        /// 破棄（一括）
        /// </summary>
        /// <param name="_layId">-1:すべて削除、n>=0 の時はレイヤーのみを削除</param>
        //------------------------------------------------------------------//
        public static void Clear(int _layId = -1)
        {
            EffectManager effectMng = EffectManager.instance;
            if (null == effectMng) { return; }

            // Clear() with no argument passes -1, which removes every tracked effect.
            effectMng.Clear_(_layId);
        }
        public void Clear_(int _layId)
        {
            int num = listFx_.Count;
            if (0 < num)
            {
                // Backward iteration again keeps the remaining indices valid while matching
                // entries are removed.
                for (int index = (num - 1); 0 <= index; index--)
                {
                    // Effects with a negative layerId are removed by every Clear call. With _layId
                    // = 2, an effect on layer 2 is removed and one on layer 1 stays; with the
                    // default -1, every effect goes.
                    if (_layId < 0 || listFx_[index].layerId < 0 || _layId == listFx_[index].layerId)
                    {
                        EffectBase fx = listFx_[index];

                        // Unlike Update, this destroys the component whether or not its isDestroy
                        // flag is set, and only then untracks it.
                        Destroy(fx);

                        listFx_.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// 破棄（一個）
        /// </summary>
        public static void Remove(EffectBase _effect)
        {
            EffectManager effectMng = EffectManager.instance;
            if (null == effectMng) { return; }

            effectMng.Remove_(_effect);
        }
        public void Remove_(EffectBase _effect)
        {
            // This only drops the effect from the tracking list: the component and its GameObject
            // are not destroyed here, and Update and Clear will no longer see it. An effect that
            // is not in the list is ignored.
            listFx_.Remove(_effect);
        }

    }
}
