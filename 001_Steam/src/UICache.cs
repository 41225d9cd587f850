/*
 * Single-instance UI cache holding the applied kill cap, which starts at int.MinValue.
 */
using Quantum;
using UnityEngine;

[System.Serializable, LocalComponent(LocalComponent.TargetType.Single)]
public class UICache
{
  public int AppliedKillCap = int.MinValue; 
}
