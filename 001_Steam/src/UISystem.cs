using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using System.Collections.Generic;

/// <summary>
/// The HUD's part in the view update: score displays, each player's shown bullets and quick chat.
/// </summary>
public static class UISystem
{
  public static LocalScoreDisplay CreateScoreDisplay(Frame f, IngameUI ui, int teamID)
  {
    var team = f.RuntimeConfig.RoundSettings.TeamMode == TeamMode.Team;
    var display = new LocalScoreDisplay
    {
      Type = team ? LocalScoreDisplay.ScoreType.Team : LocalScoreDisplay.ScoreType.Single,
      DisplayedScore = -1,
      Reference = ui.ClaimScore(team ? 2 : Game.Current.LocalPlayers.Count),
      TeamID = teamID,
      Players = new List<EntityRef>(),
    };
    display.Reference.gameObject.SetActive(true);
    return display;
  }

  public static unsafe void AddHaeadToTeamScoreDisplay(LocalScoreDisplay display, IngameUI ui, Player* player, int teamID)
  {
    display.Players.Add(player->EntityRef);
    var heads = display.Reference.Heads;
    if (display.Players.Count <= heads.Length)
    {
      heads[display.Players.Count - 1].enabled = true;
    }
  }

  public static unsafe void DisplayBulletCounts(Frame f, LocalComponents localComponents)
  {
    var players = f.GetAllPlayers();
    while (players.Next())
    {
      var player = players.Current;
      var local = localComponents.GetLocalShots(player->EntityRef);
      var count = player->Shots.Count;
      if (local.Bullets != null && local.ShotsDisplayed != count)
      {
        for (int i = 0; i < local.Bullets.Count; i++)
        {
          local.Bullets[i].enabled = i < count;
        }
        local.ShotsDisplayed = count;
      }
    }
  }

  public static unsafe void DisplayOverlayUI(Frame f, IngameUI ui, LocalComponents localComponents)
  {
    if (ui == null)
    {
      return;
    }

    foreach (var display in localComponents.ScoreDisplays.Displays)
    {
      var score = *f.Global->Round.Scores(display.TeamID);
      if (display.DisplayedScore != score)
      {
        display.Reference.ScoreText.text = score.ToString();
        display.DisplayedScore = score;
      }
    }
  }

  public static unsafe void UpdateQuickChat(QuantumGame game, Frame f, int[] localPlayerIndices, LocalComponents localComponents)
  {
    var players = f.GetAllPlayers();
    while (players.Next())
    {
      var player = players.Current;
      var chat = localComponents.GetLocalQuickChat(player->EntityRef);
      if (chat.Root != null)
      {
        chat.Root.position = player->Transform2D.Position.ToUnityVector3();
        chat.Root.gameObject.SetActive(chat.IsActive);
      }
    }
  }
}
