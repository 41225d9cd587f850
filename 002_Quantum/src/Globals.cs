namespace Quantum {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;

  /// <summary>
  /// The frame's global state, in one block of native memory next to the entities.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct _globals_ {
    [InlineArray(Constants.MAX_PLAYER_COUNT)]
    public struct _InputArray_ {
      Input _element0;
    }

    [InlineArray(Constants.MAX_PLAYER_COUNT)]
    public struct _LocalInputArray_ {
      LocalInput _element0;
    }

    public FP DeltaTime;
    public AssetRefMap Map;
    public RNGSession RngSession;
    public GlobalTime Time;
    public Round Round;
    public TeamTournament TeamTournament;
    public LevelSelection LevelSelection;
    public CharacterSelection CharacterSelection;
    public ActiveWave ActiveWave;
    public AchievementData Achievements;
    public CameraMovement CameraMovement;
    /// <summary>One bit per system (by RuntimeIndex): set while the system is enabled.</summary>
    internal UInt64 _systemsEnabled;
    _InputArray_ _input;
    _LocalInputArray_ _LocalInputs;

    public Int32 inputSize { get { return Constants.MAX_PLAYER_COUNT; } }

    public Input* input(Int32 index) {
      return (Input*)Unsafe.AsPointer(ref _input) + index;
    }

    public Int32 LocalInputsSize { get { return Constants.MAX_PLAYER_COUNT; } }

    public LocalInput* LocalInputs(Int32 index) {
      return (LocalInput*)Unsafe.AsPointer(ref _LocalInputs) + index;
    }

    /// <summary>
    /// The block is written and read back as raw bytes, so both sides must share the layout.
    /// </summary>
    public static void Serialize(_globals_* ptr, BitStream stream) {
      FrameBlock.Serialize(ptr, sizeof(_globals_), stream);
    }
  }

  static unsafe class FrameBlock {
    public static void Serialize(void* ptr, Int32 size, BitStream stream) {
      if (stream.Writing) {
        var bytes = new byte[size];
        fixed (byte* b = bytes) {
          Native.Copy(b, ptr, (UInt64)size);
        }
        stream.WriteByteArrayLengthPrefixed(bytes);
      } else {
        var bytes = stream.ReadByteArrayLengthPrefixed();
        fixed (byte* b = bytes) {
          Native.Copy(ptr, b, (UInt64)Math.Min(size, bytes.Length));
        }
      }
    }
  }

  public struct GlobalTime {
    public FP Time;
    public FP PreviousTime;
    public FP UnscaledTime;
    public FP PreviousUnscaledTime;
    public FP DeltaTime;
    public FP TimeScale;
  }

  /// <summary>
  /// StateStart is unscaled time; Scores are by team ID (in free-for-all each player has its own).
  /// </summary>
  public unsafe struct Round {
    [InlineArray(Constants.MAX_PLAYABLE_TEAM_ID)]
    public struct _ScoresArray_ {
      Int32 _element0;
    }

    public RoundState State;
    public Boolean LevelSelection;
    public FP StateStart;
    public FP PlayTime;
    public Int32 CountdownStep;
    public Int32 KillCount;
    public RoundEndData EndData;
    _ScoresArray_ _Scores;

    public Int32* Scores(Int32 index) {
      return (Int32*)Unsafe.AsPointer(ref _Scores) + index;
    }
  }

  /// <summary>
  /// WinnerTeamID is -1 for a draw.
  /// </summary>
  public struct RoundEndData {
    public Int32 WinnerTeamID;
    public ScoreType ScoreType;
    public Int32 RoundIndex;
    public Int32 KillCount;
    public Boolean MatchFinished;
  }

  /// <summary>
  /// StateTime is the unscaled play time since the state began; PointTeamID is -1 when both teams
  /// fell together.
  /// </summary>
  public struct TeamTournament {
    public TeamTournamentState State;
    public FP StateTime;
    public Int32 PointTeamID;
  }

  public struct LevelSelection {
    public CursorState Cursor;
    public Int32 CursorIndex;
    public FP CursorTime;
    /// <summary>Input is ignored until this time (activation and selection swap delays).</summary>
    public FP InputTime;
    public Boolean DifficultySelection;
  }

  public unsafe struct PlayerName {
    public fixed Char Name[Constants.MAX_NAME_LENGTH];
    public Int32 NameLength;
  }

  public struct CharacterSelectionRoom {
    public CharacterSelectionState State;
    public PipeState PipeState;
    public FP PipeStateTime;
    public Int32 PlayerID;
    public PlayerName PlayerName;
    public Int32 BaseSkinID;
    public Int32 SubskinID;
    public Int32 TeamID;
  }

  public unsafe struct CharacterSelection {
    [InlineArray(Constants.MAX_ROOM_COUNT)]
    public struct _RoomsArray_ {
      CharacterSelectionRoom _element0;
    }

    public SelectionState State;
    public FP StateTime;
    public BannerState Banner;
    _RoomsArray_ _Rooms;

    public CharacterSelectionRoom* Rooms(Int32 index) {
      return (CharacterSelectionRoom*)Unsafe.AsPointer(ref _Rooms) + index;
    }
  }

  /// <summary>WaveIndex is the wave in the phase; -1 while the next phase is announced.</summary>
  public struct ActiveWave {
    public Int32 PhaseIndex;
    public Int32 WaveIndex;
    public Int32 SpawnPatternIndex;
    public Int32 EnemySpawnIndex;
    public FP WaveStart;
  }

  public struct PlayerAchievementData {
    public Int32 CurrentCrateHitCount;
    public FP AirborneStart;
    public FP BulletStart;
    public FP SlowmotionStart;
  }

  public unsafe struct AchievementData {
    [InlineArray(Constants.MAX_PLAYER_COUNT)]
    public struct _PlayersArray_ {
      PlayerAchievementData _element0;
    }

    public Boolean HasMissedAShot;
    _PlayersArray_ _Players;

    public PlayerAchievementData* Players(Int32 index) {
      return (PlayerAchievementData*)Unsafe.AsPointer(ref _Players) + index;
    }
  }

  /// <summary>
  /// The camera's position (X, Y) and orthographic half-height, also readable as one vector so a
  /// single smoothing step eases all three.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential)]
  public struct CameraPosition {
    public FPVector2 Position;
    public FP OrthographicSize;
  }

  [StructLayout(LayoutKind.Explicit)]
  public struct CameraPositionUnion {
    [FieldOffset(0)] public CameraPosition CameraPosition;
    [FieldOffset(0)] public FPVector3 Vector;
  }

  public struct CameraMovement {
    public CameraPositionUnion DefaultPosition;
    public CameraPositionUnion CurrentPosition;
    public CameraPositionUnion Smoothness;
    public CameraPositionUnion SmoothnessVelocity;
    public CameraPositionUnion Velocity;

    /// <summary>Back at the default position, at rest.</summary>
    public void Reset() {
      CurrentPosition = DefaultPosition;
      Smoothness = default;
      SmoothnessVelocity = default;
      Velocity = default;
    }
  }

  // Named by the generated defaults and events.
  public struct DynamicCollisionInfo { }
}
