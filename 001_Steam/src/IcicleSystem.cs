using Quantum;

/// <summary>
/// The simulation's IcicleSystem with its view part: each icicle's droppable part follows its entity, and its
/// broken parts show while it lies broken; it takes the icicle art of its colour when that changes.
/// </summary>
public class IcicleSystem : Quantum.Retimed.Systems.IcicleSystem
{
  public static unsafe void ApplyIcicleStates(Frame f, LocalComponents localComponents)
  {
    var icicles = f.GetAllIcicles();
    while (icicles.Next())
    {
      var icicle = icicles.Current;
      var local = localComponents.GetLocalIcicle(icicle->EntityRef);
      if (local.Reference == null)
      {
        continue;
      }

      local.Reference.Droppable.position = icicle->Transform2D.Position.ToUnityVector3();
      if (local.StateApplyed != icicle->Fields.State)
      {
        local.StateApplyed = icicle->Fields.State;
        local.Reference.BrokenRoot.SetActive(local.StateApplyed == IcicleState.Laying);
      }
      if (local.AppliedColorID != icicle->Fields.ColorID)
      {
        local.AppliedColorID = icicle->Fields.ColorID;
        var skin = Game.Assets.ColorSkins[local.AppliedColorID];
        local.Reference.Renderer.sprite = skin.Icicle;
        for (int i = 0; i < local.Reference.BrokenRenderers.Length; i++) local.Reference.BrokenRenderers[i].sprite = skin.BrokenIciclePieces[i];
      }
    }
  }
}
