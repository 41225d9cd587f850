/*
 * Event asking listeners to play a sound, given as an Id-keyed AssetRefSoundEffect at an FPVector2
 * position. It shares its payload with EventPlaySoundEffectSynced and differs from it in Synced,
 * Id and hash seed.
 */
namespace Quantum {
  using Photon.Deterministic;

  public class EventPlaySoundEffect : EventBase {
    public static System.Action<EventPlaySoundEffect> OnRaised;
    public static System.Action<EventPlaySoundEffect, IDeterministicGame> OnRaisedFromGame;
    internal AssetRefSoundEffect _SoundEffect;
    internal FPVector2 _Position;
    /// <summary>
    /// The unsynced twin of EventPlaySoundEffectSynced: raised as soon as its frame is simulated.
    /// </summary>
    protected sealed override bool Synced {
      get {
        return false;
      }
    }
    protected sealed override int Id {
      get {
        return 1;
      }
    }
    /// <summary>
    /// Only the Int32 reference is carried. A handler resolves the SoundEffect through
    /// SoundEffect.Instance, which performs a DB lookup.
    /// </summary>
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
      EventPool<EventPlaySoundEffect>.Free(this);
    }
    /// <summary>
    /// Seed 41 differs from the synced twin's 43, so equal payloads still hash differently across
    /// the two classes.
    /// </summary>
    public override int GetHashCode() {
      unchecked { 
        var hash_ = 41;
        hash_ = hash_ * 31 + _SoundEffect.GetHashCode();
        hash_ = hash_ * 31 + _Position.GetHashCode();
        return hash_;
      }
    }
  }
}
