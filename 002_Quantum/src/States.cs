/*
 * Enums for icicle, jumper and walker behavior, enemy spawn spots, level colliders, player
 * movement and ducking, enemy shooting, selection screens, tournaments, wall behaviors, rounds and
 * end-screen choices.
 */
namespace Quantum {
  using System;
  using Core;
  using Physics2D;

  public enum ScoreType {
    Single,
    Team
  }

  public enum IcicleState {
    Start,
    Hanging,
    Falling,
    Laying,
    Respawning,
    /// <summary>
    /// EnumCount is not a state: it equals the number of members before it, 5 here.
    /// </summary>
    EnumCount
  }

  public enum JumperState {
    Waiting,
    Jumping,
    DelayingJump,
    EnumCount
  }

  /// <summary>
  /// The values are distinct bits 1, 2 and 4, yet the enum has no [Flags], and 0 names no state.
  /// </summary>
  public enum WalkerState {
    Walk = 1,
    Jump = 2,
    Charge = 4,
  }

  public enum EnemySpawnLocation {
    /// <summary>
    /// Values run row by row across a 3x3 grid, so value = row * 3 + column; BottomMiddle is 2 * 3
    /// + 1 = 7.
    /// </summary>
    TopLeft      = 0,
    TopMiddle    = 1,
    TopRight     = 2,
    CenterLeft   = 3,
    CenterMiddle = 4,
    CenterRight  = 5,
    BottomLeft   = 6,
    BottomMiddle = 7,
    BottomRight  = 8
  }

  public enum LevelColliderType {
    Gate,
    Windmill
  }

  public enum DuckState {
    None,
    Ducking,
    Sliding
  }

  public enum MovementMode {
    Ground,
    Air,
    Wall,
    Ledge,
    Dash
  }

  public enum EnemyShootingState {
    InitialReload,
    Reloading,
    Searching,
    Shooting,
    Stunned
  }

  public enum PipeState {
    Disabled,
    ButtonHidden,
    ButtonVisible,
    ButtonHighlight
  }

  public enum SelectionState {
    Selection,
    Ready,
    PipeBlocked,
    Committed
  }

  public enum TeamTournamentState {
    Play,
    WaitForPlayerRespawn,
    TransitionFinish
  }

  [Flags]
  public enum WallType {
    Destroy = 2,
    Bounce = 4,
    Pass = 8,
    NonClimable = 16,
    FinalWall = 32,
  }

    public enum RoundState
    {
        Countdown,
        Play,
        Pause,
        PauseResume,
        ScoreDisplay,
        WaitForEndscreenAction,
        Finished
    }

    public enum EndScreenAction {
        None,
        AutoContinue,
        Continue,
        MainMenu,
        PrivateLobby,
        LevelSelection,
        NewRound,
        NewSearch,
        Search,
        Reload,
        CreateLobby = 10
    }
}
