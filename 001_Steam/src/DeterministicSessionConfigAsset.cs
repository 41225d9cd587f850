/*
 * Unity asset holding a deterministic session config, reached through a static accessor.
 */
using Photon.Deterministic;
using Quantum;
using UnityEngine;

[CreateAssetMenu(menuName = "Quantum/Configurations/Deterministic", order = 4)]
public class DeterministicSessionConfigAsset : ScriptableObject {
  public DeterministicSessionConfig Config;

  public static DeterministicSessionConfigAsset Instance {
    // Loads the asset named DeterministicConfig from a Resources folder on every access. It yields
    // null when no such asset exists.
    get => Resources.Load<DeterministicSessionConfigAsset>("DeterministicConfig");
  }
}
