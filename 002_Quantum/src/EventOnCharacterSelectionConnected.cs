/*
 * Event carrying a room id, a player id and a PlayerName, with Synced returning false. Handlers
 * registered on the static delegates receive it when Raise runs.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventOnCharacterSelectionConnected : EventBase {
    public static System.Action<EventOnCharacterSelectionConnected> OnRaised;
    public static System.Action<EventOnCharacterSelectionConnected, IDeterministicGame> OnRaisedFromGame;
    internal int _RoomID;
    internal int _PlayerID;
    internal PlayerName _PlayerName;
    protected sealed override bool Synced {
      get {
        return false;
      }
    }
    protected sealed override int Id {
      get {
        return 14;
      }
    }
    public int RoomID {
      get {
        return _RoomID;
      }
    }
    public int PlayerID {
      get {
        return _PlayerID;
      }
    }
    public PlayerName PlayerName {
      get {
        return _PlayerName;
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
    /// Returns this instance to EventPool, so a handler that keeps the object after its callback
    /// may later find it reused for another raise.
    /// </summary>
    internal override void Release() {
      EventPool<EventOnCharacterSelectionConnected>.Free(this);
    }
    /// <summary>
    /// With RoomID 2 and PlayerID 5, the hash runs 101*31+2 = 3133, then 3133*31+5 = 97128, before
    /// the PlayerName hash is folded in the same way.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 101;
        hash_ = hash_ * 31 + _RoomID.GetHashCode();
        hash_ = hash_ * 31 + _PlayerID.GetHashCode();
        hash_ = hash_ * 31 + _PlayerName.GetHashCode();
        return hash_;
      }
    }
  }
}
