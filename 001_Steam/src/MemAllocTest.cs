/*
 * Holds a float boxed in an object field; Update and TestMethod have empty bodies.
 */
using UnityEngine;

public class MemAllocTest : MonoBehaviour
{
  public object value = 0.5f;

  void Update()
  {
    
  }

  void TestMethod(string name)
  {
    
  }
}
