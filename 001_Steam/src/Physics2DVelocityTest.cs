/*
 * Each frame logs whether the velocity set last frame still holds, then sets velocity from raw
 * horizontal input and checks the read-back at once. FixedUpdate logs where physics steps fall.
 */
using UnityEngine;

public class Physics2DVelocityTest : MonoBehaviour
{
  public Rigidbody2D Rigidbody;
  private Vector2 setVelocity;

  private void Update()
  {
    Debug.Log("AfterUpdate" + (setVelocity == Rigidbody.velocity).ToString());
    setVelocity = new Vector2(Input.GetAxisRaw("Horizontal"), 0);
    Rigidbody.velocity = setVelocity;
    Debug.Log("BeforeUpdate" + (setVelocity == Rigidbody.velocity).ToString());
  }

  private void FixedUpdate()
  {
    Debug.LogWarning("FixedUpdate");
  }
}
