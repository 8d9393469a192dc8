/*
 * Spawns a floating damage label from a prefab under the "UI Root" object and tints the top of its
 * text gradient by attribute. It hands the damage numbers to the prefab's DmgMovement component
 * and aims its TweenPosition at a random nearby point.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollanex;

public class DmgLb : MonoBehaviour
{
  /// <summary>
  /// Holds only the most recently created label; each Create overwrites it.
  /// </summary>
  private static GameObject dmgLabel = null;
  /// <summary>
  /// Attribute-to-colour table read by Create; an ID with no entry makes the indexer throw.
  /// </summary>
  private static Dictionary<AttrType.ID , Color> myDic = new Dictionary<AttrType.ID, Color>()
  {
   {AttrType.ID.ATTR_NULL  ,new Color( 1.0f , 1.0f , 1.0f)}
  ,{AttrType.ID.ATTR_FIRE  ,new Color( 1.0f , 0.0f , 0.0f)}
  ,{AttrType.ID.ATTR_WATER ,new Color( 0.0f , 0.0f , 1.0f)}
  ,{AttrType.ID.ATTR_WOOD  ,new Color( 0.0f , 1.0f , 0.0f)}
  ,{AttrType.ID.ATTR_LIGHT ,new Color( 1.0f , 1.0f , 0.5f)}
  ,{AttrType.ID.ATTR_DARK  ,new Color( 0.5f , 0.0f , 1.0f)}
  ,{AttrType.ID.ATTR_MAX   ,new Color( 0.0f , 0.0f , 0.0f)}
  };

  private static string Path = "Prefab/SampleDamage/DamageLabel";

  public static void Create( int _dmg , int _depth , AttrType.ID _color , Vector3 _pos , Vector3 _scale)
  {
    // The shorter overload passes 0 as the count and the given damage as the maximum.
    Create( 0 , _dmg , _depth , _color , _pos , _scale );
  }

  public static void Create( int _dmg , int _dmgMax , int _depth , AttrType.ID _color , Vector3 _pos , Vector3 _scale)
  {
    GameObject prefab = Resources.Load<GameObject>(Path);
    dmgLabel = NGUITools.AddChild(GameObject.Find("UI Root") , prefab);
    dmgLabel.transform.localScale = _scale;

    dmgLabel.name = "Damage";

    DmgMovement dScr = dmgLabel.GetComponent<DmgMovement>();
    dScr.dmgCnt = _dmg;
    dScr.dmgMax = _dmgMax;

    UILabel label = dmgLabel.GetComponent<UILabel>();
    label.text = "0";
    label.fontSize = 100;
    label.effectStyle = UILabel.Effect.Outline;
    label.fontStyle = FontStyle.Bold;
    label.gradientTop = myDic[_color];
    label.gradientBottom = Color.white;

    label.depth = _depth;

    TweenPosition pos = dmgLabel.GetComponent<TweenPosition>();
    pos.to = RandomTarget();
  }

  private static Vector3 RandomTarget()
  {
    System.Random rnd = new System.Random();
    // Next(360) gives whole degrees 0 to 359, converted here to radians; the distance step is 0 to
    // 5.
    float ang = (rnd.Next(360) / 180.0f) * Mathf.PI;
    float rng = rnd.Next(6);

    // The radius is 100 minus ten per step, so 50 to 100; for example, 90 degrees with step 2
    // gives (0, 80, 1).
    float posX = Mathf.Cos(ang) * (100 - (rng * 10));
    float posY = Mathf.Sin(ang) * (100 - (rng * 10));

    return new Vector3(posX , posY , 1);
  }
}
