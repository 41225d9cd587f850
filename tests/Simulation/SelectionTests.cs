/*
 * Drives the character selection and level selection systems, and the return to character
 * selection, on bare frames through commands and pad input. The tests then read the frame's
 * selection globals and the raised events. Send applies commands for exactly one step and then
 * clears them. Press holds an input for one step and releases it for the next, so every Press is a
 * separate press. Each test enables the systems it needs itself and writes minimal skin, UI and
 * level settings into the shared GameSettings instance before stepping.
 */
using System.Collections.Generic;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Systems;
using Xunit;
using Assert = Xunit.Assert;
using Sim = Quantum.Retimed.Assets;

/// <summary>
/// Character selection, level selection and quick chat, driven by commands and input as a session does.
/// </summary>
public unsafe class SelectionTests {
  /// <summary>
  /// Several players' commands can go into the same step. Clearing afterwards keeps them from
  /// applying again on later steps.
  /// </summary>
  static void Send(Frame f, params (int Player, DeterministicCommand Command)[] commands) {
    foreach (var c in commands) f.SetPlayerCommand(c.Player, c.Command);
    Simulation.Step(f);
    f.ClearPlayerCommands();
  }

  /// <summary>A pad press (not the mouse) held for one frame.</summary>
  static void Press(Frame f, int player, UsableInput input) {
    input.ControllerMode = true;
    f.SetPlayerInput(player, new Input { GameData = input.EncodeGameData(), UIData = input.EncodeUIData() });
    Simulation.Step(f);
    f.SetPlayerInput(player, default);
    Simulation.Step(f);
  }

  static CharacterSelectedCommand Select(int skin, int room) =>
    new CharacterSelectedCommand(new PlayerStartSetting { BaseSkinID = skin }, FPVector2.Zero, room);

  [Fact]
  public void TwoPlayersSelectDistinctCharactersAndEnterTheirPipesWhileAThirdCannotTakeATakenOne() {
    var f = Simulation.Create();
    // One skin object with a single selectable subskin fills both entries, so skins 0 and 1 can
    // each be chosen.
    var skin = new CharacterSkinSetting { Subskins = new[] { new CharacterSubskinSetting { Selectable = true } } };
    GameSettings.Instance.CharacterSkinSettings = new[] { skin, skin };
    GameSettings.Instance.UiSettings = new Sim.UISettings();
    GameSettings.Instance.LevelSettings = new Sim.LevelSettings();
    f.SystemEnable<CharacterSelectionSystem>();
    var finished = new List<(bool, int)>();
    var joined = 0;
    var levelSelection = false;
    System.Action<EventOnCharacterSelelectedFinished> onFinished = e => finished.Add((e.Success, e.RoomID));
    System.Action<EventOnPlayerJoined> onJoined = e => joined++;
    System.Action<EventOnGameStateChange> onState = e => levelSelection = e.GameState == EGameState.LevelSelection;
    EventOnCharacterSelelectedFinished.OnRaised += onFinished;
    EventOnPlayerJoined.OnRaised += onJoined;
    EventOnGameStateChange.OnRaised += onState;
    try {
      // One connected command brings in player slots 0, 1 and 2. This matches the three join
      // events counted at the end.
      Send(f, (0, new CharacterSelectionConnectedCommand("Ann", new[] { 0, 1, 2 })));
      var change = new CharacterSelectionChange { State = CharacterSelectionState.CharacterSelection };
      // All three rooms enter CharacterSelection in the same step.
      Send(f, (0, change), (1, change), (2, change));
      Send(f, (0, Select(0, 0)), (1, Select(1, 1)));
      // Skin 0 is already held by player 0, so this selection is refused and recorded as (false,
      // 2).
      Send(f, (2, Select(0, 2)));
      // Not every joined player has a character yet, so the banner still asks for one.
      Assert.Equal(BannerState.ChooseCharacter, f.Global->CharacterSelection.Banner);

      // The third player leaves; the pipes of the two others open, and take them after the prompt immunity.
      Send(f, (2, new CharacterSelectionChange { State = CharacterSelectionState.PressToJoin }));
      Assert.Equal(PipeState.ButtonVisible, f.Global->CharacterSelection.Rooms(0)->PipeState);
      Simulation.Step(f, 30);
      Press(f, 0, new UsableInput { Jump = true });
      // One entered pipe isn't enough to start: level selection waits for the second player.
      Assert.False(levelSelection);
      Press(f, 1, new UsableInput { Jump = true });
    } finally {
      EventOnCharacterSelelectedFinished.OnRaised -= onFinished;
      EventOnPlayerJoined.OnRaised -= onJoined;
      EventOnGameStateChange.OnRaised -= onState;
    }

    Assert.Equal(new[] { (true, 0), (true, 1), (false, 2) }, finished);
    Assert.Equal(3, joined);
    Assert.True(levelSelection);
    Assert.Equal(SelectionState.Committed, f.Global->CharacterSelection.State);
    Assert.Equal(BannerState.GameStarts, f.Global->CharacterSelection.Banner);
    // Control passes from the character selection system to the level selection system, with
    // Round.LevelSelection set.
    Assert.True(f.SystemIsEnabled<LevelSelectionSystem>() && f.Global->Round.LevelSelection && !f.SystemIsEnabled<CharacterSelectionSystem>());
  }

  [Fact]
  public void TheCursorMovesToANeighbourAndConfirmsItButALockedLevelCannotBeConfirmedAndAnUnjoinedSlotDoesNotMoveIt() {
    var f = Simulation.Create();
    var settings = f.RuntimeConfig.RoundSettings;
    settings.RoundMode = RoundMode.Story;
    // The test treats an unlock status of -1 as locked, here for level 1.
    settings.LevelUnlockStatus[1] = -1;
    GameSettings.Instance.UiSettings = new Sim.UISettings();
    // In each level's array, slot 0 is the neighbour that NavigateRight leads to (0 to 1, then 1
    // to 2) and slot 1 leads back. -1 means there is no neighbour.
    GameSettings.Instance.LevelSettings = new Sim.LevelSettings { Levels = new[] {
      new Level { StoryModeMap = true, StoryModeNeighbours = new[] { 1, -1, -1, -1 } },
      new Level { StoryModeMap = true, StoryModeNeighbours = new[] { 2, 0, -1, -1 } },
      new Level { StoryModeMap = true, StoryModeNeighbours = new[] { -1, 1, -1, -1 } } } };
    var started = 0;
    System.Action<EventStartGame> onStart = e => started++;
    EventStartGame.OnRaised += onStart;
    f.Global->Round.LevelSelection = true;
    f.SystemEnable<LevelSelectionSystem>();
    // Only room 0 is Ready, so only player 0 counts as joined for the cursor.
    f.Global->CharacterSelection.Rooms(0)->State = CharacterSelectionState.Ready;
    try {
      // Player 1 has joined no room: its press does not choose.
      Press(f, 1, new UsableInput { NavigateRight = true });
      Assert.Equal(0, f.Global->LevelSelection.CursorIndex);
      Press(f, 0, new UsableInput { NavigateRight = true });
      // Level 1 is locked, so Confirm leaves the cursor hovering there instead of choosing it.
      Press(f, 0, new UsableInput { Confirm = true });
      Assert.Equal(1, f.Global->LevelSelection.CursorIndex);
      Assert.Equal(CursorState.Hover, f.Global->LevelSelection.Cursor);

      Press(f, 0, new UsableInput { NavigateRight = true });
      Press(f, 0, new UsableInput { Confirm = true });
      // Confirming the unlocked level 2 opens the difficulty choice rather than starting at once.
      Assert.True(f.Global->LevelSelection.DifficultySelection);
      // One step right, then Confirm, picks difficulty 1 and starts the game.
      Press(f, 0, new UsableInput { NavigateRight = true });
      Press(f, 0, new UsableInput { Confirm = true });
    } finally {
      EventStartGame.OnRaised -= onStart;
    }

    Assert.Equal(1, started);
    Assert.Equal(2, settings.LevelIndex);
    Assert.Equal(1, settings.StoryModeDifficulty);
    // Starting the game turns the level selection system off and clears its flag.
    Assert.False(f.SystemIsEnabled<LevelSelectionSystem>() || f.Global->Round.LevelSelection);
  }

  [Fact]
  public void BackToTheCharacterSelectionANewMatchStartsWithNoBansOrPicks() {
    var f = Simulation.Create();
    // A ban entry (-1) and a pick entry (1). After the command every entry must be back to 0.
    f.RuntimeConfig.RoundSettings.BannedAndSelectedLevels[0] = -1;
    f.RuntimeConfig.RoundSettings.BannedAndSelectedLevels[1] = 1;
    Send(f, (0, new GoBackToCharacterSelectionCommand()));
    Assert.All(f.RuntimeConfig.RoundSettings.BannedAndSelectedLevels, level => Assert.Equal(0, level));
  }
}
