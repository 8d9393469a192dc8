using UnityEngine;

/// <summary>
/// クラス: UI用クリアボーナスクラス
/// </summary>
public class UIClearBonus : MonoBehaviour 
{
    /// <summary>
    /// 名前ラベル.
    /// </summary>
    [SerializeField]
    private UILabel bonusNameLabel_;

    /// <summary>
    /// 名前ラベル.
    /// </summary>
    public UILabel bonusNameLabel { get { return bonusNameLabel_; } }

    /// <summary>
    /// 説明ラベル.
    /// </summary>
    [SerializeField]
    private UILabel bonusExplanationLabel_;

    /// <summary>
    /// 説明ラベル.
    /// </summary>
    public UILabel bonusExplanationLabel { get { return bonusExplanationLabel_; } }
}
