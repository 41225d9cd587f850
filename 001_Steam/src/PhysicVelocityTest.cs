/*
 * A component whose Start and Update have empty bodies, so it does nothing at runtime.
 */
using UnityEngine;

public class PhysicVelocityTest : MonoBehaviour
{
  void Start()
  {
    
  }

  void Update()
  {
    
  }
}
