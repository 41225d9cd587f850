// Stand-in for the Photon Quantum engine (Photon.Deterministic): the frame base, session config,
// input flags, command base and tuple that the simulation code names. The local session that uses
// them comes with the session issue.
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

  public interface IDeterministicGame {
  }

  public abstract class DeterministicCommand {
    public abstract void Serialize(BitStream stream);
  }

  public class DeterministicTickInput {
    public Boolean Sent;
  }

  public class DeterministicTickInputSet {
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
