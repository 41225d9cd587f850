using Quantum;

/// <summary>
/// The player's saved progress: each level's unlock status (negative is locked).
/// </summary>
public static class SaveData {
  public static int[] UnlockStatus = new int[Constants.MAX_LEVEL_COUNT];
}
