// Stands in for the online community event lobby: a plain stand-in among the game's classes; never joined.
using UnityEngine;

/// <summary>
/// The online community event's lobby; online play is not available, so it is never joined.
/// </summary>
public class CommunityEvent : MonoBehaviour {
  public void Init() {
  }

  public bool IsInLobby() {
    return false;
  }
}
