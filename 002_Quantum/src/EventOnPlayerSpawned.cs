/*
 * Event carrying the EntityRef of a spawned player. It is synced, has Id 3, and is raised to the
 * static OnRaised and OnRaisedFromGame subscribers.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnPlayerSpawned : EventBase {
    public static System.Action<EventOnPlayerSpawned> OnRaised;
    public static System.Action<EventOnPlayerSpawned, IDeterministicGame> OnRaisedFromGame;
    internal EntityRef _Player;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 3;
      }
    }
    public EntityRef Player {
      get {
        return _Player;
      }
    }
    /// <summary>
    /// Handlers see the event only after base.Raise has run, and a null delegate is skipped.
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
      EventPool<EventOnPlayerSpawned>.Free(this);
    }
    /// <summary>
    /// Seed 47 times 31 is 1457, to which the Player hash is added.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 47;
        hash_ = hash_ * 31 + _Player.GetHashCode();
        return hash_;
      }
    }
  }
}
