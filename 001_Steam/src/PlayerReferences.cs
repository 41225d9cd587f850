/*
 * MonoBehaviour holding a player's scene references: the root, rigidbody, arrow and mouse cross
 * transforms, the left and right sliding particle objects, a slide sound, and the bullet, arrow
 * and mouse cross sprite renderers.
 */
using System.Collections.Generic;
using UnityEngine;
using Quantum;

public class PlayerReferences : MonoBehaviour
{
  public Transform Root;
  public Rigidbody2D RigidBody;
  public Transform Arrow;
  
  public Transform MouseCross;

  [Header("Particles")]
  public GameObject SlidingRight;
  public GameObject SlidingLeft;

  [Header("Sounds")]
  public AudioSource Slide;
  
  [Header("Materials")]
  public List<SpriteRenderer> Bullets;
  public SpriteRenderer ArrowSprite;
  public SpriteRenderer MouseCrossSprite;
}
