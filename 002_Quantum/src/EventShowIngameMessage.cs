/*
 * Event carrying an EIngameMessage and an int TeamID. It is synced with Id 4 and raised to the
 * static handlers.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventShowIngameMessage : EventBase {
    public static System.Action<EventShowIngameMessage> OnRaised;
    public static System.Action<EventShowIngameMessage, IDeterministicGame> OnRaisedFromGame;
    internal EIngameMessage _Message;
    internal int _TeamID;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 4;
      }
    }
    public EIngameMessage Message {
      get {
        return _Message;
      }
    }
    /// <summary>
    /// TeamID is a plain int, so its hash below is the value itself.
    /// </summary>
    public int TeamID {
      get {
        return _TeamID;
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
      EventPool<EventShowIngameMessage>.Free(this);
    }
    /// <summary>
    /// With a Message hash m and TeamID 2, the result is (53*31 + m)*31 + 2, that is (1643 + m)*31
    /// + 2.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 53;
        hash_ = hash_ * 31 + _Message.GetHashCode();
        hash_ = hash_ * 31 + _TeamID.GetHashCode();
        return hash_;
      }
    }
  }
}
