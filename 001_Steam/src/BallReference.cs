/*
 * Exposes a ball's rigidbody, its solid collider and a separate trigger collider.
 */
using UnityEngine;

public class BallReference : MonoBehaviour {

  public Rigidbody2D RigidBody;
  public Collider2D Collider;
  public Collider2D Trigger;

}
