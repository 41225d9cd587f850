/*
 * Event carrying a stat, a player and an FP increment. Raise forwards it to the static OnRaised
 * and OnRaisedFromGame handlers, and Release returns it to its pool.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventIncreaseStat : EventBase {
    public static System.Action<EventIncreaseStat> OnRaised;
    public static System.Action<EventIncreaseStat, IDeterministicGame> OnRaisedFromGame;
    internal StatType _Stat;
    internal PlayerRef _Player;
    internal FP _Increment;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 15;
      }
    }
    public StatType Stat {
      get {
        return _Stat;
      }
    }
    public PlayerRef Player {
      get {
        return _Player;
      }
    }
    public FP Increment {
      get {
        return _Increment;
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
      EventPool<EventIncreaseStat>.Free(this);
    }
    /// <summary>
    /// Folds the fields in declaration order starting from seed 103, multiplying by 31 with
    /// unchecked wrap-around instead of overflow exceptions. The first step gives 103*31 = 3193
    /// before the Stat hash is added.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 103;
        hash_ = hash_ * 31 + _Stat.GetHashCode();
        hash_ = hash_ * 31 + _Player.GetHashCode();
        hash_ = hash_ * 31 + _Increment.GetHashCode();
        return hash_;
      }
    }
  }
}
