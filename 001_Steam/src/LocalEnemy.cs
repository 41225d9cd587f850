/*
 * Local enemy data: its instance references, an asset object ID and two speed floats.
 */
using Quantum;

[LocalComponent(type: ComponentTypes.Enemy, generateInitializer: true)]
public class LocalEnemy
{
  public EnemyReferences Instance;
  
  public int AssetObjectID;
  
  public float SpeedVelocity;
  
  public float PreviousSpeed;
}
