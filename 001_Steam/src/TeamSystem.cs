using Quantum;

/// <summary>
/// Dresses each player's view in its skin: the character's Spine skin (prefix_postfix of its base skin and
/// subskin) and its colour on the bullets it shows.
/// </summary>
public static class TeamSystem
{
  public static unsafe void ApplyPlayerSkins(Frame f, LocalComponents localComponents)
  {
    var players = f.GetAllPlayers();
    while (players.Next())
    {
      var player = players.Current;
      var skin = player->PlayerSkin;
      var local = localComponents.GetLocalPlayerSkin(player->EntityRef);
      var instance = localComponents.GetPlayerInstance(player->EntityRef);
      if (instance.Character == null || (local.AppliedSubSkinID == skin.SubSkinID && local.AppliedColorSkinID == skin.ColorID))
      {
        continue;
      }

      var baseSkin = Game.Assets.CharacterSkins[skin.BaseSkinID];
      SpineUtil.SetSkin(instance.Character.SkeletonAnimation, baseSkin.SkinPrefix + "_" + baseSkin.Subskins[skin.SubSkinID].SkinPostfix);
      var color = Game.Assets.ColorSkins[skin.ColorID].Color;
      foreach (var bullet in instance.Player.Bullets)
      {
        bullet.color = color;
      }
      local.AppliedSubSkinID = skin.SubSkinID;
      local.AppliedColorSkinID = skin.ColorID;
    }
  }
}
