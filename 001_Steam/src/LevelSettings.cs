/*
 * Level catalogue: the first story level, all LevelInfo entries and a ShowDown level, each
 * carrying its scene, map, display data, mode flags, story chaining and missions.
 */
using Quantum;
using Sirenix.OdinInspector;
using UnityEngine;

public class LevelSettings : ScriptableObject {

  public int FirstStoryLevel;
  public LevelInfo[] Levels;

  public LevelInfo ShowDown;

}


[System.Serializable]
public class LevelInfo {

  /// <summary>
  /// SceneName offers a scene picker in the inspector.
  /// </summary>
  [SceneName(1, true, true)] public string ScenePath;

  /// <summary>
  /// Disable makes GUID, LevelName and Active read-only in the inspector, so they are not entered
  /// by hand there.
  /// </summary>
  [Disable]
  public string GUID;

  [Disable]
  public string LevelName;

  public MapLink Map;

  public UnityEngine.Texture2D PreviewImage;

  /// <summary>
  /// TermsPopup picks I2 localization terms, so these fields hold term keys rather than display
  /// text.
  /// </summary>
  [I2.Loc.TermsPopup] public string DisplayName;
  [I2.Loc.TermsPopup] public string Description;

  public Sprite[] Icons;

  public Color Color;

  public bool StationaryCam;

  public bool RestartOnKill;

  public bool ExcludInTournamentRules;

  public bool DemoMap;

  public bool StoryModeMap;

  /// <summary>
  /// Defaults to -1 for any level where no next story level is set.
  /// </summary>
  public int NextStoryLevel = -1;

  public string AchievementKey;

  public MissionAsset[] Missions;

  [Disable]
  public bool Active;

}
