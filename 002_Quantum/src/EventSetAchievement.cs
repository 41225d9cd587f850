/*
 * Event naming an AchievementType and the PlayerRef it applies to. It is synced, has Id 16, and is
 * dispatched through the static OnRaised and OnRaisedFromGame delegates.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventSetAchievement : EventBase {
    public static System.Action<EventSetAchievement> OnRaised;
    public static System.Action<EventSetAchievement, IDeterministicGame> OnRaisedFromGame;
    internal AchievementType _Type;
    internal PlayerRef _Player;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    /// <summary>
    /// Id 16 sits between EventIncreaseStat's 15 and EventOnNewChatEntry's 17.
    /// </summary>
    protected sealed override int Id {
      get {
        return 16;
      }
    }
    public AchievementType Type {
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
      EventPool<EventSetAchievement>.Free(this);
    }
    /// <summary>
    /// Starts from seed 107, then folds in Type and Player in that order; swapping the order would
    /// change every hash.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 107;
        hash_ = hash_ * 31 + _Type.GetHashCode();
        hash_ = hash_ * 31 + _Player.GetHashCode();
        return hash_;
      }
    }
  }
}
