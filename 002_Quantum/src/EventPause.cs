/*
 * Event carrying a PauseType, synced with Id 11. Raise fans it out to the static handlers, and
 * Release pools it.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventPause : EventBase {
    public static System.Action<EventPause> OnRaised;
    public static System.Action<EventPause, IDeterministicGame> OnRaisedFromGame;
    internal PauseType _Type;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 11;
      }
    }
    public PauseType Type {
      get {
        return _Type;
      }
    }
    /// <summary>
    /// The game-less OnRaised runs first. OnRaisedFromGame runs second and also receives the
    /// IDeterministicGame.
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
    /// <summary>
    /// Hands the instance back to EventPool&lt;EventPause&gt; for reuse.
    /// </summary>
    internal override void Release() {
      EventPool<EventPause>.Free(this);
    }
    /// <summary>
    /// 83*31 = 2573, plus the Type hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 83;
        hash_ = hash_ * 31 + _Type.GetHashCode();
        return hash_;
      }
    }
  }
}
