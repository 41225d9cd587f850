using Quantum;

/// <summary>
/// The view of the effects: each decoil's view follows its entity.
/// </summary>
public static class EffectSystem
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
