/*
 * Event reporting a success flag and a room id. It is raised through the usual pair of static
 * handlers and recycled through EventPool on Release.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnCharacterSelelectedFinished : EventBase {
    public static System.Action<EventOnCharacterSelelectedFinished> OnRaised;
    public static System.Action<EventOnCharacterSelelectedFinished, IDeterministicGame> OnRaisedFromGame;
    internal bool _Success;
    internal int _RoomID;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 12;
      }
    }
    public bool Success {
      get {
        return _Success;
      }
    }
    public int RoomID {
      get {
        return _RoomID;
      }
    }
    /// <summary>
    /// base.Raise runs before either handler, and each delegate is null-checked, so no subscriber
    /// is required.
    /// </summary>
    protected override void Raise(IDeterministicGame game) {
      base.Raise(game);
      if (OnRaised != null) {
        OnRaised(this);
      }
      if (OnRaisedFromGame != null) {
        OnRaisedFromGame(this, game);
      }
    }
    internal override void Release() {
      EventPool<EventOnCharacterSelelectedFinished>.Free(this);
    }
    /// <summary>
    /// Success true (hash 1) and RoomID 3 give 89*31+1 = 2760, then 2760*31+3 = 85563.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 89;
        hash_ = hash_ * 31 + _Success.GetHashCode();
        hash_ = hash_ * 31 + _RoomID.GetHashCode();
        return hash_;
      }
    }
  }
}
