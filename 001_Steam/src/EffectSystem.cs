using Quantum;

/// <summary>
/// The simulation's EffectSystem with its view part: each decoil's view follows its entity.
/// </summary>
public class EffectSystem : Quantum.Retimed.Systems.EffectSystem
{
  public static unsafe void UpdateDecoils(Frame f, LocalComponents localComponents)
  {
    var decoils = f.GetAllDecoils();
    while (decoils.Next())
    {
      var decoil = decoils.Current;
      var references = localComponents.GetLocalDecoil(decoil->EntityRef).References;
      if (references != null)
      {
        references.transform.SetPositionAndRotation(decoil->Transform2D.Position.ToUnityVector3(), decoil->Transform2D.Rotation.ToUnityQuaternion());
      }
    }
  }
}
