using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's pools of view objects: one prefab pool each for audio sources, bullets and bullet ripples,
/// one per asset for enemies, decoils and particle effects (the asset names its prefab), and fresh local
/// ECS components.
/// </summary>
public class GamePool
{
  public PrefabPool<AudioSource> AudioSources;
  public PrefabPool<BulletReference> BulletReferencePool;
  public PrefabPool<MeshRenderer> BulletRipplePool;
  public AssetPool<EnemyReferences> EnemyPools;
  public AssetPool<DecoilReferences> DecoilReferencePools;
  public AssetPool<ParticleSystems> ParticlePools;

  public GamePool(AssetsReferences assets, Transform parent)
  {
    AudioSources = new PrefabPool<AudioSource>(assets.AudioSourcePrefab, parent, 0, null);
    BulletReferencePool = new PrefabPool<BulletReference>(assets.Bullet, parent, 0, null);
    BulletRipplePool = new PrefabPool<MeshRenderer>(assets.BulletRipple, parent, 0, null);
    EnemyPools = new AssetPool<EnemyReferences>(parent);
    DecoilReferencePools = new AssetPool<DecoilReferences>(parent);
    ParticlePools = new AssetPool<ParticleSystems>(parent);
  }

  public T GetComponent<T>() where T : IComponent, new()
  {
    var component = new T();
    component.Reset();
    return component;
  }

  public class AssetPool<T> where T : Component
  {
    readonly Transform _parent;
    readonly Dictionary<int, PrefabPool<T>> _pools = new Dictionary<int, PrefabPool<T>>();

    public AssetPool(Transform parent)
    {
      _parent = parent;
    }

    public T Obtain(int assetID)
    {
      if (!_pools.TryGetValue(assetID, out var pool))
      {
        var asset = UnityDB.FindAsset<AssetBase>(assetID) as EnemyReferences.ISettingsPrefab<T>;
        _pools[assetID] = pool = new PrefabPool<T>(asset.GetPrefab, _parent, 0, null);
      }
      return pool.Obtain();
    }

    public void Return(T item, int assetID)
    {
      _pools[assetID].Return(item);
    }
  }
}
