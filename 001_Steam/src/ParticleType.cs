/// <summary>
/// What a particle effect is for; the view treats muzzle flashes apart.
/// </summary>
public enum ParticleType
{
  Default,
  MuzzleFlash,
}
