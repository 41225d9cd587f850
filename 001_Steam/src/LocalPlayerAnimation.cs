/*
 * Local player animation data: the applied animation type and direction, the land duration and
 * land time as fixed-point values, and a ghost count cap of 30.
 */
using Photon.Deterministic;
using Quantum;

[LocalComponent(type: ComponentTypes.PlayerAnimation, generateInitializer: true)]
public class LocalPlayerAnimation
{
  public const int MAX_GHOST_COUNT = 30;
  
  public CharacterAnimationType AppliedAnimation;
  public bool AppliedDirection;
  
  public FP landDuration;
  public FP landTime;
}
