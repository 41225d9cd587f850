// Stand-in for the Photon Quantum engine's asset kinds that the project only wraps (entity prefabs, nav meshes,
// nav mesh agents, 3D terrain colliders): plain assets with no data read by the game.
namespace Quantum {
  [System.Serializable] public class EntityPrefab : AssetObject { }
  [System.Serializable] public class NavMesh : AssetObject { }
  [System.Serializable] public class NavMeshAgentConfig : AssetObject { }
  [System.Serializable] public class TerrainCollider : AssetObject { }
}
