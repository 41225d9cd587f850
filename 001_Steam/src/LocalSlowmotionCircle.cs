/*
 * Local slow motion circle data: a root, a circle object, start and loop sounds, an expanding flag
 * and a scale tween. The tween starts stopped and runs from 0 to SCALE (12). Release shrinks the
 * circle to zero scale and deactivates it.
 */
using DG.Tweening;
using Quantum;
using UnityEngine;
using Color = UnityEngine.Color;

[LocalComponent(type: ComponentTypes.SlowmotionCircle, generateInitializer: true)]
public class LocalSlowmotionCircle
{
  public const  float SCALE          = 12;
  public const float RADIUS_SQR       = 36;
  public bool        TweenExpanding;
  
  public Transform            Root;
  public GameObject           Circle;
  public AudioSource SoundStart;
  public AudioSource          SoundLoop;

  public void Release()
  {
    TransformUtil.SetLocalScale(Circle.transform, 0);
    Circle.SetActive(false);
  }

  [ResetExpression("ScaleTween.Reset();")]
  public MSLib.Tween ScaleTween = MSLib.Tween.CreateStopedTween(Game.Assets.AnimationsSettings.SlomotionSphere, 0, SCALE);

}
