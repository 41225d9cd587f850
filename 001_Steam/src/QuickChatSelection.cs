using UnityEngine;

namespace DepricatedRetimed.References
{
  /// <summary>
  /// The quick chat wheel shown above a player, one text per chat entry.
  /// </summary>
  public class QuickChatSelection : MonoBehaviour
  {
    public MultiText[] QuickChats;
  }
}
