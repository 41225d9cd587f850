/*
 * Gives an effect region an Order value and a link to its settings.
 */
using UnityEngine;
using Quantum;

public class EffectRegionReference : MonoBehaviour {

  public int Order;
  public EffectRegionSettingLink LinkSettings;

}
