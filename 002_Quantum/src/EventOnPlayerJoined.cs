/*
 * Event describing a joining player by room index, device index, base skin, subskin and team, all
 * plain ints. It is synced and dispatched to the static handlers by Raise.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnPlayerJoined : EventBase {
    public static System.Action<EventOnPlayerJoined> OnRaised;
    public static System.Action<EventOnPlayerJoined, IDeterministicGame> OnRaisedFromGame;
    internal int _RoomIndex;
    internal int _DeviceIndex;
    internal int _BaseSkinID;
    internal int _SubskinID;
    internal int _TeamID;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 5;
      }
    }
    public int RoomIndex {
      get {
        return _RoomIndex;
      }
    }
    public int DeviceIndex {
      get {
        return _DeviceIndex;
      }
    }
    public int BaseSkinID {
      get {
        return _BaseSkinID;
      }
    }
    public int SubskinID {
      get {
        return _SubskinID;
      }
    }
    public int TeamID {
      get {
        return _TeamID;
      }
    }
    protected override void Raise(IDeterministicGame game) {
      base.Raise(game);
      if (OnRaised != null) {
        OnRaised(this);
      }
      if (OnRaisedFromGame != null) {
        OnRaisedFromGame(this, game);
      }
    }
    /// <summary>
    /// Recycles the instance into EventPool&lt;EventOnPlayerJoined&gt;, so its five fields may be
    /// overwritten by a later join.
    /// </summary>
    internal override void Release() {
      EventPool<EventOnPlayerJoined>.Free(this);
    }
    /// <summary>
    /// Int hashes equal their values. So RoomIndex 1, DeviceIndex 0, BaseSkinID 2, SubskinID 0 and
    /// TeamID 1 give 1830, 56730, 1758632, 54517592 and finally 1690045353. Larger values wrap
    /// silently inside unchecked.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 59;
        hash_ = hash_ * 31 + _RoomIndex.GetHashCode();
        hash_ = hash_ * 31 + _DeviceIndex.GetHashCode();
        hash_ = hash_ * 31 + _BaseSkinID.GetHashCode();
        hash_ = hash_ * 31 + _SubskinID.GetHashCode();
        hash_ = hash_ * 31 + _TeamID.GetHashCode();
        return hash_;
      }
    }
  }
}
