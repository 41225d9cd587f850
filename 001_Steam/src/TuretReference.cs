/*
 * MonoBehaviour holding a turret's start delay and its shot interval, which defaults to 1.
 */
using Quantum;
using UnityEngine;

public class TuretReference : MonoBehaviour
{
  public float StartDelay;
  public float ShotInterval = 1;
}
