/*
 * Serialized table pairing path strings with entity prefab roots, loaded from Resources.
 */
using Photon.Deterministic;
using System;
using UnityEngine;

public class EntityPrefabsListAsset : ScriptableObject {
  public EntityPrefabItem[] Prefabs;

  [Serializable]
  public class EntityPrefabItem {
    public string           Path;
    public EntityPrefabRoot Prefab;
  }

  public static EntityPrefabsListAsset Instance {
    // Loads again on each access and yields null when no EntityPrefabsList asset exists.
    get => Resources.Load<EntityPrefabsListAsset>("EntityPrefabsList");
  }
}
