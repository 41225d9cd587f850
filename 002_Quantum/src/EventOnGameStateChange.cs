/*
 * Event announcing a new EGameState value. Synced is true and Id is 6, and Raise hands it to
 * whichever static handlers are attached.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnGameStateChange : EventBase {
    public static System.Action<EventOnGameStateChange> OnRaised;
    public static System.Action<EventOnGameStateChange, IDeterministicGame> OnRaisedFromGame;
    internal EGameState _GameState;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 6;
      }
    }
    public EGameState GameState {
      get {
        return _GameState;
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
    /// Gives the instance back to EventPool&lt;EventOnGameStateChange&gt;, so subscribers should
    /// copy GameState rather than hold on to the event.
    /// </summary>
    internal override void Release() {
      EventPool<EventOnGameStateChange>.Free(this);
    }
    /// <summary>
    /// One step from seed 61: 61*31 = 1891, plus the GameState hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 61;
        hash_ = hash_ * 31 + _GameState.GetHashCode();
        return hash_;
      }
    }
  }
}
