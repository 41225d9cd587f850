using UnityEngine;

/// <summary>
/// Compares three ways of moving a 2D body at a constant speed toward Endposition, starting after
/// one second of play.
/// </summary>
public class Rigidbody2DMovementTest : MonoBehaviour
{
  public float Duration;
  public Vector3 Endposition;
  public bool UseFullKinematicContacts;
  public EMovementType MovementType;
  
  private Rigidbody2D myRigidbody;
  private Vector3 velocity;
  /// <summary>
  /// Looked up as a 3D SphereCollider, although the body is 2D.
  /// </summary>
  private SphereCollider col;

  void Update()
  {
    if (Time.time > 1)
    {
      MyUpdate();
    }
  }

  void Start()
  {
    // This gives a constant speed over Duration seconds; a Duration of 0 yields an infinite or NaN
    // velocity.
    velocity = (Endposition - transform.position) / Duration;
    col = GetComponent<SphereCollider>();
    myRigidbody = gameObject.GetComponent<Rigidbody2D>();
    // Lets a kinematic body report contacts with other kinematic or static bodies.
    myRigidbody.useFullKinematicContacts = UseFullKinematicContacts;
    velocity = (Endposition - transform.position) / Duration;
  }

  void MyUpdate()
  {
    // Set immediately to position, collisions might go through colliders
    if(MovementType == EMovementType.Set)
    {
      transform.position += velocity * Time.deltaTime;
    }
    // Apply Velocit every frame, additional Collision resolution for speedy movement
    else if(MovementType == EMovementType.Velocity)
    {
      myRigidbody.velocity = velocity;
    }
    // Use Rigidbody to move. Resolve Collisions for fast movement
    else if(MovementType == EMovementType.MovePosition)
    {
      myRigidbody.MovePosition(transform.position + velocity * Time.deltaTime);
    }
  }
  
  public enum EMovementType {
    Velocity,
    Set,
    MovePosition
  };
}
