/*
 * Synced counterpart of EventPlaySoundEffect, with the same sound reference and position payload
 * and Id 2. It is dispatched through its own static handler pair.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventPlaySoundEffectSynced : EventBase {
    /// <summary>
    /// These delegates are separate from EventPlaySoundEffect's, so a listener that wants both
    /// variants has to subscribe to each.
    /// </summary>
    public static System.Action<EventPlaySoundEffectSynced> OnRaised;
    public static System.Action<EventPlaySoundEffectSynced, IDeterministicGame> OnRaisedFromGame;
    internal AssetRefSoundEffect _SoundEffect;
    internal FPVector2 _Position;
    protected sealed override bool Synced {
      get {
        return true;
      }
    }
    protected sealed override int Id {
      get {
        return 2;
      }
    }
    public AssetRefSoundEffect SoundEffect {
      get {
        return _SoundEffect;
      }
    }
    public FPVector2 Position {
      get {
        return _Position;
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
      EventPool<EventPlaySoundEffectSynced>.Free(this);
    }
    /// <summary>
    /// 43*31 = 1333, then the SoundEffect hash is added, then the total is multiplied by 31 again
    /// and the Position hash is added.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 43;
        hash_ = hash_ * 31 + _SoundEffect.GetHashCode();
        hash_ = hash_ * 31 + _Position.GetHashCode();
        return hash_;
      }
    }
  }
}
