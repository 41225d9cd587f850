/*
 * Local quick chat data for player entities: a root transform, text entries, the activation and
 * confirmation state, and the applied category.
 */
using Quantum;
using UnityEngine;

[LocalComponent(type: EntityTypes.Player, generateInitializer: true)]
public class LocalQuickChat
{
  public Transform Root;
  public MultiText[] QuickChats;

  public float ActivationTime;
  public bool  ActionConfirmed;
  public bool ConfirmButtonPressed;

  public int AppliedCategory;

  /// <summary>
  /// Active for 3 unscaled seconds after activation unless the action is confirmed. Reset's
  /// float.MinValue start keeps it inactive.
  /// </summary>
  public bool IsActive => ActivationTime + 3f > Time.unscaledTime && !ActionConfirmed;

  public void Reset()
  {
    ActivationTime   = float.MinValue;
    AppliedCategory  = -1;
    ActionConfirmed = false;
  }
}
