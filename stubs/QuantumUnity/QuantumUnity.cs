// Stand-in for Photon Quantum's Unity side: the replay file, the online communicator (never
// connected here), the room's user id and the stopwatches of the simulation statistics.
using System;
using System.Diagnostics;
using Photon.Deterministic;
using Quantum;

[Serializable]
public class ReplayFile {
  public DeterministicSessionConfig DeterministicConfig;
  public RuntimeConfig RuntimeConfig;
  public DeterministicTickInputSet[] InputHistory;
}

public class QuantumNetworkCommunicator : ICommunicator {
  public QuantumNetworkCommunicator(NetworkingPeer peer) { }
}

public class QuantumRoom : UnityEngine.MonoBehaviour {
  public static String UserID = "local";
}

public static class QuantumStats {
  public static readonly Stopwatch SimulationDurationSW = new Stopwatch();
  public static readonly Stopwatch UpdateViewDurationSW = new Stopwatch();
}
