/*
 * Event carrying a RoundEndData value, synced with Id 8. Raise passes it to the static
 * subscribers, and Release returns it to its pool.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventRoundEnd : EventBase {
    public static System.Action<EventRoundEnd> OnRaised;
    public static System.Action<EventRoundEnd, IDeterministicGame> OnRaisedFromGame;
    internal RoundEndData _RoundEndData;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 8;
      }
    }
    public RoundEndData RoundEndData {
      get {
        return _RoundEndData;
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
    /// The instance is pooled, so handlers should not keep the event after handling it.
    /// </summary>
    internal override void Release() {
      EventPool<EventRoundEnd>.Free(this);
    }
    /// <summary>
    /// The hash is 71*31 = 2201 plus RoundEndData's own GetHashCode, so its spread depends on that
    /// type.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 71;
        hash_ = hash_ * 31 + _RoundEndData.GetHashCode();
        return hash_;
      }
    }
  }
}
