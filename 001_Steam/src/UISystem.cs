using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Systems;
using System.Collections.Generic;
using UnityEngine;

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

  /// <summary>
  /// A local player's top action button opens the wheel on its category: ActionTop1 the first QuickChats.Length
  /// chat types, ActionTop2 the next ones up to PlayerLeft (the game's own entries stay off the wheel). The aim
  /// picks an entry (the first to the right, then counter-clockwise) and a new confirm press sends it.
  /// </summary>
  public static unsafe void UpdateQuickChat(QuantumGame game, Frame f, int[] localPlayerIndices, LocalComponents localComponents)
  {
    foreach (var index in localPlayerIndices)
    {
      var player = FrameUtil.GetPlayerByPlayerRef(f, index);
      if (player == null)
      {
        continue;
      }

      var chat = localComponents.GetLocalQuickChat(player->EntityRef);
      var input = InputSystem.GetLocalInput(f, index);
      var category = input.ActionTop1.IsDown ? 0 : input.ActionTop2.IsDown ? 1 : -1;
      if (category < 0 && !chat.IsActive)
      {
        chat.Reset();
      }
      else if (category >= 0 && category != chat.AppliedCategory)
      {
        // A confirm button already held does not confirm the new wheel.
        chat.ActivationTime = Time.unscaledTime;
        chat.ActionConfirmed = false;
        chat.AppliedCategory = category;
        chat.ConfirmButtonPressed = input.Confirm.IsDown;
      }

      var active = chat.IsActive;
      if (active)
      {
        var first = chat.AppliedCategory * chat.QuickChats.Length;
        var count = Mathf.Min(chat.QuickChats.Length, (int) ChatType.PlayerLeft - first);
        var picked = ((Mathf.RoundToInt(input.AimingAngle.AsFloat * count / 360) % count) + count) % count;
        for (int i = 0; i < chat.QuickChats.Length; i++)
        {
          chat.QuickChats[i].Root.SetActive(i < count);
          if (i < count)
          {
            chat.QuickChats[i].Text = I2.Loc.LocalizationManager.GetTranslation("QuickChat/" + (ChatType) (first + i));
            chat.QuickChats[i].Color = i == picked ? Color.white : Color.gray;
          }
        }

        if (input.Confirm.IsDown && !chat.ConfirmButtonPressed)
        {
          game.Session.SendCommand(index, new QuickChatCommand((ChatType) (first + picked)));
          chat.ActionConfirmed = true;
        }
      }

      // The press that confirmed stays marked until its release (QuantumWorld keeps it from shooting).
      chat.ConfirmButtonPressed = input.Confirm.IsDown && (active || chat.ConfirmButtonPressed);
    }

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
