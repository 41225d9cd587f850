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
    public LevelSelection LevelSelection;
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

  public struct Round {
    public RoundState State;
    public Boolean LevelSelection;
  }

  public struct LevelSelection {
    public CursorState Cursor;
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
    public CameraPositionUnion CurrentPosition;
    public CameraPositionUnion Smoothness;
    public CameraPositionUnion SmoothnessVelocity;
    public CameraPositionUnion Velocity;
  }

  // Named by the generated defaults and events; their systems fill them in.
  public struct RoundEndData { }
  public struct PlayerName { }
  public struct CharacterSelectionRoom { }
  public struct CharacterSelection { }
  public struct TeamTournament { }
  public struct DynamicCollisionInfo { }
}
