using UnityEngine;

namespace DepricatedRetimed.References
{
  /// <summary>
  /// The slow-motion bubble prefab: its circle and its start and loop sounds.
  /// </summary>
  public class SlowmotionReferences : MonoBehaviour
  {
    public GameObject Circle;
    public AudioSource SlomotionStart;
    public AudioSource SlomotionLoop;
  }
}
