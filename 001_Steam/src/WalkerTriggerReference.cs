/*
 * MonoBehaviour, also run in edit mode, holding walker trigger settings.
 */
using MSLib;
using Quantum;
using UnityEngine;

[ExecuteInEditMode]
public class WalkerTriggerReference : MonoBehaviour
{
  public WalkerTrigger Settings;
}
