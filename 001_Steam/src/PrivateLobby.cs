// Stands in for the online private lobby (Photon/Steam lobby): a plain stand-in among the game's classes; never joined.
using UnityEngine;

/// <summary>
/// The online private lobby; online play is not available, so it holds no local players.
/// </summary>
public class PrivateLobby : MonoBehaviour {
  public int LocalPlayerCount() {
    return 0;
  }
}
