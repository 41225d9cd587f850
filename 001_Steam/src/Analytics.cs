using System;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using VSMode = Quantum.Retimed.Assets.TeamMode;
#if UNITY_ANALYTICS
using UnityEngine.Analytics;
#endif

public class Analytics {
  private float roundStartTime;
  private float roundEndTime;

  private float totalPlaytime;
  private int roundCount;

  private Dictionary<int, int> playerCounts = new Dictionary<int, int>();
  private Dictionary<VSMode, int> versusModeCounts = new Dictionary<VSMode, int>();

  private static Analytics _instance;
  public static Analytics Instance {
    get {
      if(_instance == null) {
        _instance = new Analytics();
      }
      return _instance;
    }
  }

  public void RoundStart() {
    roundStartTime = UnityEngine.Time.time;
  }

  [Conditional("UNITY_ANALYTICS")]
  public void RoundEnd(int playerCount, VSMode vsMode) {
#if UNITY_ANALYTICS
    roundEndTime = UnityEngine.Time.time;
    totalPlaytime += roundEndTime - roundStartTime;
    roundCount++;

    float roundDuration = roundEndTime - roundStartTime;
    UnityEngine.Analytics.Analytics.CustomEvent("round_end", new Dictionary<string, object>() { 
      { "player_count", playerCount },
      { "duration", CreateRoundSecondString(roundDuration) },
      { "vs_mode", vsMode }
    });

    IncrementDictionary(playerCounts, playerCount);
    IncrementDictionary(versusModeCounts, vsMode);
#endif
  }

  [Conditional("UNITY_ANALYTICS")]
  public void SessionEnd() {
#if UNITY_ANALYTICS
    string duration = CreateSeessionMinuteString(totalPlaytime);
    string rounds = CreateSessionRoundCountString(roundCount);

    UnityEngine.Analytics.Analytics.CustomEvent("session_end", new Dictionary<string, object>() {
      { "duration", duration },
      { "rounds", rounds },
      { "most_common_player_count", GetMaxDictionaryEntry(playerCounts) },
      { "most_common_vs_mode", GetMaxDictionaryEntry(versusModeCounts) }
    });
#endif
  }

  private string CreateRoundMinuteString(float seconds) {
    int minutes = Mathf.FloorToInt(seconds / 60f);
    if(minutes > 4) {
      return "5+ min";
    }

    return minutes + " min";
  }

  private string CreateRoundSecondString(float seconds) {
    int seconds20er = Mathf.FloorToInt(seconds / 20f) * 20;
    if(seconds20er >= 300) {
      return "300+ s";
    }

    return seconds20er + "s";
  }

  private string CreateSeessionMinuteString(float seconds) {
    int minutes = Mathf.FloorToInt(seconds / 60f);
    if(minutes < 30) {
      return (Mathf.FloorToInt(minutes / 5) * 5) + " min";
    } else if(minutes < 60) {
      return (Mathf.FloorToInt(minutes / 10) * 10) + " min";
    } else if(minutes < 180) {
      return (Mathf.FloorToInt(minutes / 30) * 30) + " min";
    } else {
      return "180+ min";
    }
  }

  private string CreateSessionRoundCountString(int roundCount) {
    if(roundCount >= 50) {
      return "50+ rounds";
    } else if(roundCount >= 10) {
      return (Mathf.FloorToInt(roundCount / 5) * 5) + " rounds";
    } else {
      return roundCount + " rounds";
    }
  }

  private T GetMaxDictionaryEntry<T>(Dictionary<T, int> dictinary) {
    T max = default(T);
    int maxValue = Int32.MinValue;

    foreach(var entry in dictinary) {
      if(entry.Value > maxValue) {
        maxValue = entry.Value;
        max = entry.Key;
      }
    }

    return max;
  }

  private void IncrementDictionary<T>(Dictionary<T, int> dictionary, T key) {
    if(!dictionary.ContainsKey(key)) {
      dictionary.Add(key, 0);
    }

    dictionary[key]++;
  }

}
