/*
 * Event carrying two EndScreenAction values, Left and Right. It is synced with Id 10 and
 * dispatched by Raise to the static handlers.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventShowRoundExitActions : EventBase {
    public static System.Action<EventShowRoundExitActions> OnRaised;
    public static System.Action<EventShowRoundExitActions, IDeterministicGame> OnRaisedFromGame;
    internal EndScreenAction _Left;
    internal EndScreenAction _Right;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 10;
      }
    }
    /// <summary>
    /// Left and Right are independent fields, and nothing here stops both from holding the same
    /// action.
    /// </summary>
    public EndScreenAction Left {
      get {
        return _Left;
      }
    }
    public EndScreenAction Right {
      get {
        return _Right;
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
    internal override void Release() {
      EventPool<EventShowRoundExitActions>.Free(this);
    }
    /// <summary>
    /// Order matters: Left is folded in before Right, starting from 79*31 = 2449, so swapping the
    /// two actions generally changes the hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 79;
        hash_ = hash_ * 31 + _Left.GetHashCode();
        hash_ = hash_ * 31 + _Right.GetHashCode();
        return hash_;
      }
    }
  }
}
