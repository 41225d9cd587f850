/*
 * Unity asset base that exposes one Quantum AssetObject, with three hooks that do nothing by
 * default.
 */
using Quantum;
using UnityEngine;

public abstract class AssetBase : ScriptableObject {
  public abstract AssetObject AssetObject { get; }
  public virtual void Loaded() { }
  public virtual void Disposed() { }
  public virtual void Reset() { }
}
