using Quantum;
using UnityEngine;

/// <summary>
/// The simulation's PlayerSystem with its view part: each player's view object follows its entity, faces
/// its direction and plays the Spine animation of its animation state at its local time scale.
/// </summary>
public class PlayerSystem : Quantum.Retimed.Systems.PlayerSystem
{
  public static unsafe void UpdatePlayers(Frame f, Frame verified, int[] localPlayerIndices, Quantum.Player[,] playerData, LocalComponents localComponents)
  {
    var players = f.GetAllPlayers();
    while (players.Next())
    {
      var player = players.Current;
      var instance = localComponents.GetPlayerInstance(player->EntityRef);
      if (instance.Player == null)
      {
        continue;
      }

      instance.Player.transform.position = player->Transform2D.Position.ToUnityVector3();
      var scale = instance.Character.transform.localScale;
      scale.x = Mathf.Abs(scale.x) * (player->PlayerAnimation.Direction ? 1 : -1);
      instance.Character.transform.localScale = scale;

      var animation = localComponents.GetLocalPlayerAnimation(player->EntityRef);
      var type = player->PlayerAnimation.Current.Type;
      var skeleton = instance.Character.SkeletonAnimation;
      skeleton.timeScale = player->LocalTime.Scale.AsFloat;
      if (animation.AppliedAnimation != type || skeleton.AnimationState.GetCurrent(0) == null)
      {
        var settings = Game.Assets.CharacterSkins[player->PlayerSkin.BaseSkinID].AnimationSettings;
        SpineUtil.SetNewAnimation(skeleton, settings.Animations[(int) type]);
        animation.AppliedAnimation = type;
      }
    }
  }
}
