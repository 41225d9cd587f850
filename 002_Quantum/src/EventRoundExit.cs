/*
 * Event carrying an EndScreenAction for leaving a round. It is synced with Id 9 and uses the usual
 * Raise and pooled Release.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventRoundExit : EventBase {
    public static System.Action<EventRoundExit> OnRaised;
    public static System.Action<EventRoundExit, IDeterministicGame> OnRaisedFromGame;
    internal EndScreenAction _Action;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 9;
      }
    }
    public EndScreenAction Action {
      get {
        return _Action;
      }
    }
    /// <summary>
    /// Both handler slots are checked for null before they are invoked, after base.Raise.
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
    /// Hands the instance back to EventPool&lt;EventRoundExit&gt; for reuse.
    /// </summary>
    internal override void Release() {
      EventPool<EventRoundExit>.Free(this);
    }
    /// <summary>
    /// 73*31 = 2263, plus the Action hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 73;
        hash_ = hash_ * 31 + _Action.GetHashCode();
        return hash_;
      }
    }
  }
}
