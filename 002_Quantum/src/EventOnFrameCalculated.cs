/*
 * Event carrying a ulong EventID, with Synced false. Raise dispatches it to the static
 * subscribers, and Release pools it again.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnFrameCalculated : EventBase {
    public static System.Action<EventOnFrameCalculated> OnRaised;
    public static System.Action<EventOnFrameCalculated, IDeterministicGame> OnRaisedFromGame;
    internal ulong _EventID;
    protected sealed override bool Synced {
      get {
        return false;
      }
    }
    protected sealed override int Id {
      get {
        return 13;
      }
    }
    public ulong EventID {
      get {
        return _EventID;
      }
    }
    /// <summary>
    /// Plain OnRaised handlers run before OnRaisedFromGame ones, and both run after base.Raise.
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
      EventPool<EventOnFrameCalculated>.Free(this);
    }
    /// <summary>
    /// For EventID 5, whose ulong hash is 5, the result is 97*31+5 = 3012.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 97;
        hash_ = hash_ * 31 + _EventID.GetHashCode();
        return hash_;
      }
    }
  }
}
