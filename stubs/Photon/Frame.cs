// Stand-in for the Photon Quantum engine (Quantum namespace): the frame base the generated Frame
// derives from, its context, events and their pool, filter buffers, the deterministic random
// session, the persistent map of player data and attributes.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Photon.Deterministic;
using Quantum.Core;

namespace Quantum {
  public abstract unsafe class FrameBase : DeterministicFrame {
    readonly Dictionary<Int32, DeterministicCommand> _commands = new Dictionary<Int32, DeterministicCommand>();
    readonly Dictionary<Int32, byte[]> _rawRpcs = new Dictionary<Int32, byte[]>();
    readonly Dictionary<Int32, DeterministicInputFlags> _inputFlags = new Dictionary<Int32, DeterministicInputFlags>();

    protected FrameBase(FrameContext context) {
      Context = context ?? new FrameContext();
    }

    public FrameContext Context { get; }
    public Boolean IsVerified { get; set; }
    /// <summary>The frame's random session; the generated frame points it into its globals.</summary>
    public RNGSession* RNG { get; protected set; }

    public abstract IEntityManifoldFilter EntityManifoldFilter { get; }
    public abstract void Reset();
    public abstract UInt64 CalculateChecksum();
    public abstract byte[] Serialize();
    public abstract void Deserialize(byte[] data);
    public abstract void CopyFrom(DeterministicFrame frame);
    public abstract void Free();

    /// <summary>The session hands each player's command, raw RPC and input flags of the tick in here.</summary>
    public void SetPlayerCommand(Int32 player, DeterministicCommand command) => _commands[player] = command;
    public void SetRawRpc(Int32 player, byte[] rpc) => _rawRpcs[player] = rpc;
    public void SetPlayerInputFlags(Int32 player, DeterministicInputFlags flags) => _inputFlags[player] = flags;
    public void ClearPlayerCommands() {
      _commands.Clear();
      _rawRpcs.Clear();
      _inputFlags.Clear();
    }

    public DeterministicCommand GetPlayerCommand(Int32 player) => _commands.TryGetValue(player, out var c) ? c : null;
    public byte[] GetRawRpc(Int32 player) => _rawRpcs.TryGetValue(player, out var r) ? r : null;
    public DeterministicInputFlags GetPlayerInputFlags(Int32 player) => _inputFlags.TryGetValue(player, out var f) ? f : 0;
  }

  public class FrameContext {
    public Boolean UseCullingArea;
    public FPVector3 PredictionAreaCenter;
    public FP PredictionAreaRadius;

    public void SetPredictionArea(FPVector3 center, FP radius) {
      PredictionAreaCenter = center;
      PredictionAreaRadius = radius;
      UseCullingArea = true;
    }

    public Boolean InPredictionArea(FrameBase frame, FPVector3 position) {
      if (!UseCullingArea || frame.IsVerified) return true;
      var dx = position.X - PredictionAreaCenter.X;
      var dy = position.Y - PredictionAreaCenter.Y;
      var dz = position.Z - PredictionAreaCenter.Z;
      return dx * dx + dy * dy + dz * dz <= PredictionAreaRadius * PredictionAreaRadius;
    }

    /// <summary>2D positions lie in the X/Z plane of the 3D centre (see Frame.SetPredictionArea).</summary>
    public Boolean InPredictionArea(FrameBase frame, FPVector2 position) => InPredictionArea(frame, new FPVector3(position.X, PredictionAreaCenter.Y, position.Y));
  }

  public interface IFrameInternal {
    EventBase EventHead { get; }
    void UpdatePlayerData();
  }

  public interface IEntityManifoldFilter {
    Boolean Filter(FrameBase frame, DynamicScene.Manifold manifold);
  }

  public abstract class EventBase {
    internal EventBase _tail;

    protected virtual Boolean Synced => false;
    protected virtual Int32 Id => -1;
    protected virtual void Raise(IDeterministicGame game) { }
    internal virtual void Release() { }

    /// <summary>
    /// Raises a frame's events (IFrameInternal.EventHead, newest first) in the order they were
    /// added.
    /// </summary>
    public static void RaiseAll(EventBase head, IDeterministicGame game) {
      var events = new List<EventBase>();
      for (var e = head; e != null; e = e._tail) events.Add(e);
      for (var i = events.Count - 1; i >= 0; --i) events[i].Raise(game);
    }
  }

  public static class EventPool<T> where T : EventBase, new() {
    static readonly Stack<T> _pool = new Stack<T>();

    public static T Alloc() {
      lock (_pool) {
        return _pool.Count > 0 ? _pool.Pop() : new T();
      }
    }

    public static void Free(T evnt) {
      evnt._tail = null;
      lock (_pool) {
        _pool.Push(evnt);
      }
    }
  }

  /// <summary>A pooled list of filter results; dispose returns it to the pool.</summary>
  public sealed class Buffer<T> : IDisposable where T : unmanaged {
    [ThreadStatic] static Stack<Buffer<T>> _pool;
    T[] _items = new T[16];

    public Int32 Count { get; private set; }
    public T this[Int32 index] => index < Count ? _items[index] : throw new IndexOutOfRangeException();

    public static Buffer<T> Alloc(Int32 capacity) {
      _pool ??= new Stack<Buffer<T>>();
      var buffer = _pool.Count > 0 ? _pool.Pop() : new Buffer<T>();
      if (buffer._items.Length < capacity) buffer._items = new T[capacity];
      buffer.Count = 0;
      return buffer;
    }

    public void Add(T item) {
      if (Count == _items.Length) Array.Resize(ref _items, Count * 2);
      _items[Count++] = item;
    }

    public void Dispose() {
      Count = 0;
      _pool ??= new Stack<Buffer<T>>();
      _pool.Push(this);
    }
  }

  /// <summary>Deterministic random numbers (splitmix64), stored in the frame's globals.</summary>
  public struct RNGSession {
    UInt64 _state;

    public RNGSession(Int32 seed) {
      _state = unchecked((UInt64)seed * 0x9E3779B97F4A7C15UL + 0x632BE59BD9B4E019UL);
    }

    UInt64 NextULong() {
      unchecked {
        var z = _state += 0x9E3779B97F4A7C15UL;
        z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
        z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
        return z ^ (z >> 31);
      }
    }

    /// <summary>A value in [0, 1).</summary>
    public FP Next() => new FP { RawValue = (Int64)(NextULong() >> 48) };

    /// <summary>A value in [min, max).</summary>
    public FP Next(FP min, FP max) => min + (max - min) * Next();

    /// <summary>An integer in [min, maxExclusive); min when the range is empty.</summary>
    public Int32 Next(Int32 min, Int32 maxExclusive) {
      if (maxExclusive <= min) return min;
      return min + (Int32)(NextULong() % (UInt64)((Int64)maxExclusive - min));
    }
  }

  /// <summary>An immutable map: Add and AddOrSet return a new map, so frames can share one.</summary>
  public struct PersistentMap<K, V> {
    ImmutableSortedDictionary<K, V> _map;

    ImmutableSortedDictionary<K, V> Map => _map ?? ImmutableSortedDictionary<K, V>.Empty;

    public Int32 Count => Map.Count;
    public Boolean TryFind(K key, out V value) => Map.TryGetValue(key, out value);
    public PersistentMap<K, V> Add(K key, V value) => new PersistentMap<K, V> { _map = Map.Add(key, value) };
    public PersistentMap<K, V> AddOrSet(K key, V value) => new PersistentMap<K, V> { _map = Map.SetItem(key, value) };
    public IEnumerable<KeyValuePair<K, V>> Iterator() => Map;
  }

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
  public class DebugBuildAttribute : Attribute { }

  [AttributeUsage(AttributeTargets.Struct)]
  public class AssetLinkAttribute : Attribute {
    public AssetLinkAttribute(Type type) {
      Type = type;
    }
    public Type Type { get; }
  }

  /// <summary>The engine's own component: position and rotation (radians) in 2D.</summary>
  [Serializable]
  public struct Transform2D {
    public FPVector2 Position;
    public FP Rotation;
  }

  // Engine components named in the generated filters; nothing here reads them.
  public struct Animator { }
  public struct Prefab { }
  public struct Transform3D { public FPVector3 Position; public FPQuaternion Rotation; }
  public struct Transform2DVertical { public FP Height; public FP Position; }
  public unsafe struct BitSet128 { public fixed UInt64 Bits[2]; }
  public unsafe struct BitSet256 { public fixed UInt64 Bits[4]; }
  public unsafe struct BitSet512 { public fixed UInt64 Bits[8]; }
  public unsafe struct BitSet1024 { public fixed UInt64 Bits[16]; }
  public unsafe struct BitSet2048 { public fixed UInt64 Bits[32]; }
  public unsafe struct BitSet4096 { public fixed UInt64 Bits[64]; }
}

namespace Quantum.Collections {
  // Imported by three systems; the engine's collections themselves are not used.
  internal static class CollectionsNamespace { }
}

namespace Quantum.Inspector {
  // Imported by the generated structs; the inspector attributes are not used.
  internal static class InspectorNamespace { }
}

namespace Quantum.Physics2D {
  // Imported by the generated files; nothing from it is used.
  internal static class Physics2DNamespace { }
}
