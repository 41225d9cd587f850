using UnityEngine;

namespace DepricatedRetimed.References
{
  /// <summary>
  /// A team's backdrop on the end screen.
  /// </summary>
  public class EndScreenTeamBackground : MonoBehaviour
  {
  }
}
