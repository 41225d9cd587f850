/*
 * Local data for the enemy spawner entity type, holding only its references.
 */
using Quantum;
using UnityEngine;

[LocalComponent(type: EntityTypes.EnemySpawner, generateInitializer: true)]
public class LocalEnemySpawner
{
  public EnemySpawnerReferences References;
}
