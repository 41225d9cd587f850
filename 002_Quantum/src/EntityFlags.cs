/*
 * Single-bit entity status flags that combine with bitwise OR.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;

  [Flags]
  public enum EntityFlags {
    Active = 1 << 0,
    DestroyPending = 1 << 1,
    Culled = 1 << 2,
    NotCullable = 1 << 3
  }
}
