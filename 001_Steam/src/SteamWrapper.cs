// Stands in for the Steamworks wrapper (Steam achievements, stats and overlay): a plain stand-in among the game's
// classes; the values are kept in memory and logged.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steam's achievements and stats. Without Steam they are kept in memory and logged; the overlay never opens.
/// </summary>
public static class SteamWrapper {
  public static readonly HashSet<string> Achievements = new HashSet<string>();
  public static readonly Dictionary<string, float> Stats = new Dictionary<string, float>();
  public static bool OverlayActivated;

  public static void SetAchievement(string name) {
    if (Achievements.Add(name)) {
      Debug.Log("Achievement " + name);
    }
  }

  public static void IncrementStat(string name, int value) {
    IncrementStat(name, (float) value);
  }

  public static void IncrementStat(string name, float value) {
    Stats.TryGetValue(name, out var current);
    Stats[name] = current + value;
    // A duration grows every tick: it is logged as it passes each whole number.
    if (Mathf.FloorToInt(current) != Mathf.FloorToInt(Stats[name])) Debug.Log("Stat " + name + " " + Stats[name]);
  }

  public static void ApplyStats() {
    Debug.Log("Stats: " + string.Join(", ", Stats));
  }
}
