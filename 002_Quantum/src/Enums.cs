/*
 * Plain enums for game screens, in-game messages, pause phases, tracked statistics and the time
 * source a simulation step uses. Each member has an explicit integer, so a stored or compared
 * number keeps its meaning if members are reordered.
 */
namespace Quantum {
  public enum EGameState {
    /// <summary>
    /// Invalid is -1 so it stays apart from MainMenu, which is 0 and so is the value a zeroed
    /// EGameState holds.
    /// </summary>
    Invalid = -1,
    MainMenu = 0,
    CharacterSelection = 1,
    LevelSelection = 2,
    Play = 3,

    AttractionScreen = 4,
    Replay = 5,
    OnlineLobby = 6,
    TeamModeSelection = 7,
    ReplaySelection = 8,

    Settings = 9,
    GraphicsSettings = 10,
    AudioSettings = 11,
    LanguageSelection = 12,
    PauseMenu = 13,
    PauseResume = 14,
    GameplaySettings = 15,

    BOxSelection = 16,
    RoundModeSelection = 17,

    StartScreen = 18,
    Credits = 19,

    HowToPlay = 20,

    IngameSettings = 21,
    IngameGraphicsSettings = 22,
    IngameAudioSettings = 23,
    IngameLanguageSelection = 24,

    IngameHowToPlay = 25,
    LevelSelectionPause = 26,
    QuickPlay = 27,
    OnlineModeSelection = 28,
  }

  public enum EIngameMessage {
    NewWave = 0,
    PointForTeam = 1,
  }

  public enum PauseType {
    Pause = 0,
    ResumeStart = 1,
    ResumeEnd = 2,
  }

  public enum StatType {
    EnemyKilled = 0,
    DuckBombDestroyed = 1,
    DashCount = 2,
    AmmunitionCollected = 3,
    KillCount = 4,
    TotalSlowmotionDuration = 5,
    DeathCount = 6,
  }

  public enum SimulationUpdateTime {
    Default = 0,
    EngineDeltaTime = 1,
    EngineUnscaledDeltaTime = 2,
  }
}
