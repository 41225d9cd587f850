using UnityEngine;

namespace DepricatedRetimed.References
{
  /// <summary>
  /// How many objects the game's pools make ready in advance.
  /// </summary>
  public class PoolSizes : ScriptableObject
  {
  }
}
