/*
 * Unity asset for the simulation config. Unlike the other settings assets, its Reset rebuilds
 * everything unconditionally. Instance loads the config from a Resources DB folder.
 */
using UnityEngine;
using Quantum;
using System;

[CreateAssetMenu(menuName = "Quantum/Configurations/SimulationConfig", order = 13, fileName = "SimulationConfig")]
public class SimulationConfigAsset : AssetBase {
  public SimulationConfig Settings;
  
  public override AssetObject AssetObject => Settings;
  
  /// <summary>
  /// Loads every SimulationConfigAsset under Resources/DB on each access and returns the first;
  /// when none is found, indexing [0] throws.
  /// </summary>
  public static SimulationConfigAsset Instance => Resources.LoadAll<SimulationConfigAsset>("DB")[0];
  public override void Reset() {
    // Replaces any existing settings, so earlier values and the old GUID are discarded.
    Settings = new SimulationConfig();
    Settings.Physics = new SimulationConfig.SimulationConfigPhysics();
    Settings.NavMeshAgent = new SimulationConfig.SimulationConfigNavMeshAgent();
    // AssetObject returns Settings, so this sets Settings.Guid and must come after Settings is
    // assigned.
    AssetObject.Guid = System.Guid.NewGuid().ToString().ToLowerInvariant();
    Settings.Physics.DefaultPhysicsMaterial.Guid = "$DEFAULT_PHYSICS_MATERIAL";
    Settings.NavMeshAgent.DefaultNavMeshAgent.Guid = "$DEFAULT_NAVMESH_AGENT";
    // Runs last so the layer import works on the freshly built settings.
    SimulationConfigAssetHelper.ImportLayersFromUnity(this, false);
  }
}

public static class SimulationConfigAssetExts {
  public static SimulationConfigAsset GetUnityAsset(this SimulationConfig data) {
    if (data != null) {
      return UnityDB.FindAsset<SimulationConfigAsset>(data.Id);
    }
    return null;
  }
}
