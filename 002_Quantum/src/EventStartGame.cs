/*
 * Payload-free event marking a game start. It is synced with Id 7, raised to the static handlers,
 * and pooled on Release.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventStartGame : EventBase {
    public static System.Action<EventStartGame> OnRaised;
    public static System.Action<EventStartGame, IDeterministicGame> OnRaisedFromGame;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 7;
      }
    }
    /// <summary>
    /// Handlers receive only the event itself, plus the game for OnRaisedFromGame.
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
      EventPool<EventStartGame>.Free(this);
    }
    /// <summary>
    /// With no fields, the hash is the constant 67, so every EventStartGame hashes alike.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 67;
        return hash_;
      }
    }
  }
}
