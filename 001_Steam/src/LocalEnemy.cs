using Quantum;

/// <summary>
/// Local view for an enemy.
/// </summary>
[LocalComponent(componentTypes: ComponentTypes.Enemy, persistent: true)]
public class LocalEnemy
{
  public EnemyReferences Instance;
  
  public int AssetObjectID;
  
  public float SpeedVelocity;
  
  public float PreviousSpeed;
}
