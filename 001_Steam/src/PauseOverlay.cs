using UnityEngine;

/// <summary>
/// The overlay that stops a local round when a controller disconnects or the Steam overlay opens; while it
/// shows, the players' input is not read.
/// </summary>
public static class PauseOverlay {
  public static void OnControllerDisconnected(Rewired.Player device, string playerName) {
    Show("Controller disconnected: " + playerName);
  }

  public static void OnSteamOverlayOpened() {
    Show("Steam overlay");
  }

  public static void ResetOverlayState() {
    Game.Current.PauseOverlayActive = false;
  }

  static void Show(string message) {
    Game.Current.PauseOverlayActive = true;
    Debug.Log(message);
  }
}
