using Quantum;

/// <summary>
/// The simulation's EnemySystem with its view part: each enemy's view object follows its entity.
/// </summary>
public class EnemySystem : Quantum.Retimed.EnemySystem
{
  public static unsafe void UpdateEnemies(Frame f, LocalComponents localComponents)
  {
    using var enemies = f.GetAllEnemies();
    for (int i = 0; i < enemies.Count; i++)
    {
      var entity = enemies[i].Entity;
      var local = localComponents.GetLocalEnemy(entity->EntityRef);
      if (local?.Instance != null)
      {
        local.Instance.transform.position = entity->GetTransform2DPositionOrDefault().ToUnityVector3();
      }
    }
  }
}
