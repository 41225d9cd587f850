// Stand-in for the Photon Quantum engine (Photon.Deterministic): the frame base, session config,
// input flags, command base, tick inputs, the game the session drives and tuple that the simulation
// code names. The local session that uses them is in Session.cs.
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("quantum.code")]

namespace Photon.Deterministic {
  public abstract class DeterministicFrame {
    public Int32 Number { get; set; }
  }

  [Serializable]
  public class DeterministicSessionConfig {
    public Int32 PlayerCount;
    public Int32 UpdateFPS = 60;
    public Boolean ChecksumCrossPlatformDeterminism;
  }

  [Flags]
  public enum DeterministicInputFlags : byte {
    Repeatable = 1 << 0,
    Command = 1 << 1,
  }

  /// <summary>The game a session drives: it creates the frame and steps it with each tick's inputs.</summary>
  public interface IDeterministicGame {
    void OnSessionStart(DeterministicSession session);
    void OnGameStart();
    /// <summary>A local player's input of the coming tick, as bytes, with its flags.</summary>
    Tuple<Byte[], DeterministicInputFlags> OnLocalInput(Int32 player);
    void OnSimulate(DeterministicTickInputSet inputs);
    void OnUpdateDone();
    void OnDestroy();
  }

  /// <summary>A network connection for online sessions; local sessions have none.</summary>
  public interface ICommunicator {
  }

  public abstract class DeterministicCommand {
    public abstract void Serialize(BitStream stream);
  }

  /// <summary>One player's part of a tick: input bytes, flags, and a command or player data.</summary>
  [Serializable]
  public class DeterministicTickInput {
    public Int32 Tick;
    public Int32 PlayerIndex;
    public Byte[] Data;
    public DeterministicInputFlags Flags;
    public DeterministicCommand Command;
    public Byte[] Rpc;
    public Boolean Sent;
  }

  [Serializable]
  public class DeterministicTickInputSet {
    public Int32 Tick;
    public DeterministicTickInput[] Inputs;
  }

  public struct Tuple<T0, T1> {
    public T0 Item0;
    public T1 Item1;
    public Tuple(T0 item0, T1 item1) {
      Item0 = item0;
      Item1 = item1;
    }
  }

  public static class Tuple {
    public static Tuple<T0, T1> Create<T0, T1>(T0 item0, T1 item1) => new Tuple<T0, T1>(item0, item1);
  }
}

namespace Photon.Deterministic.Protocol {
  // The namespace is imported by two systems; the engine's network protocol itself is not used.
  internal static class ProtocolNamespace {
  }
}
