/*
 * Event naming the EntityRef of a player who died. Raise calls base.Raise, then the static
 * OnRaised and OnRaisedFromGame handlers in that order.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnPlayerDied : EventBase {
    public static System.Action<EventOnPlayerDied> OnRaised;
    public static System.Action<EventOnPlayerDied, IDeterministicGame> OnRaisedFromGame;
    internal EntityRef _Player;
    /// <summary>
    /// Synced events are raised by Quantum only once their frame is verified.
    /// EventOnFrameCalculated, EventOnCharacterSelectionConnected and EventPlaySoundEffect return false.
    /// </summary>
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    /// <summary>
    /// Id 0. Every Id from 0 to 17 already belongs to one of these classes, so any other value in
    /// that range would duplicate one.
    /// </summary>
    protected sealed override int Id {
      get {
        return 0;
      }
    }
    public EntityRef Player {
      get {
        return _Player;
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
      EventPool<EventOnPlayerDied>.Free(this);
    }
    /// <summary>
    /// 37*31 = 1147, plus the Player hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 37;
        hash_ = hash_ * 31 + _Player.GetHashCode();
        return hash_;
      }
    }
  }
}
