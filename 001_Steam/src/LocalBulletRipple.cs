/*
 * Local data for the bullet ripple entity type, holding only its mesh renderer.
 */
using DG.Tweening;
using Quantum;
using Spine;
using Spine.Unity;
using UnityEngine;

[LocalComponent(type: EntityTypes.BulletRipple, generateInitializer: true)]
public class LocalBulletRipple
{
  public MeshRenderer Renderer;
}
