using UnityEngine;

/// <summary>
/// The online private lobby; online play is not available, so it holds no local players.
/// </summary>
public class PrivateLobby : MonoBehaviour {
  public int LocalPlayerCount() {
    return 0;
  }
}
