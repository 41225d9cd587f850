using UnityEngine;

/// <summary>
/// The music stops while the game is paused and plays on when it resumes.
/// </summary>
public static class MusicSystem {
  public static void Pause(AudioSource music) {
    if (music != null) music.Pause();
  }

  public static void UnPause(AudioSource music, bool isReplay) {
    if (music != null) music.UnPause();
  }
}
