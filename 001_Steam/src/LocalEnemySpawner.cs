using Quantum;
using UnityEngine;

/// <summary>
/// Local view for an enemy spawner.
/// </summary>
[LocalComponent(entityTypes: EntityTypes.EnemySpawner, persistent:true)]
public class LocalEnemySpawner
{
  public EnemySpawnerReferences References;
}
