/*
 * Event telling subscribers that a chat entry of some ChatType came from a player. It is synced,
 * has Id 17, and flows through Raise to the two static delegates.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnNewChatEntry : EventBase {
    public static System.Action<EventOnNewChatEntry> OnRaised;
    public static System.Action<EventOnNewChatEntry, IDeterministicGame> OnRaisedFromGame;
    internal ChatType _Type;
    internal PlayerRef _Player;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    /// <summary>
    /// 17 is the highest Id among these event classes, and each of Ids 0 through 17 is used exactly
    /// once.
    /// </summary>
    protected sealed override int Id {
      get {
        return 17;
      }
    }
    public ChatType Type {
      get {
        return _Type;
      }
    }
    public PlayerRef Player {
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
      EventPool<EventOnNewChatEntry>.Free(this);
    }
    /// <summary>
    /// Starts from seed 109, then folds in Type and Player with multiplier 31.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 109;
        hash_ = hash_ * 31 + _Type.GetHashCode();
        hash_ = hash_ * 31 + _Player.GetHashCode();
        return hash_;
      }
    }
  }
}
