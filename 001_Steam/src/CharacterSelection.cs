using System;
using DepricatedRetimed.References;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Rewired;
using UnityEngine;

/// <summary>
/// The character and level selection, a part of the main scene named by MainSceneReferences: while the game is in
/// EGameState.CharacterSelection or LevelSelection it runs a QuantumWorld whose round settings have
/// CharacterSelection set. A connected device jumps to join the next room, steps its character (navigate
/// left/right) and in team mode its team (up/down), and confirms it; the simulation then hands over to the level
/// selection in the same world, where the devices' input moves the cursor, abort goes back to the characters. The
/// chosen level starts the round in the play state with the joined players; the world stays for the way back from
/// the end screen.
/// </summary>
public class CharacterSelection : MonoBehaviour, IState
{
  public QuantumWorld World;
  readonly PlayerStartSetting[] _rooms = new PlayerStartSetting[Constants.MAX_ROOM_COUNT];
  readonly System.Collections.Generic.HashSet<(int, int)> _held =
    new System.Collections.Generic.HashSet<(int, int)>();
  EGameState? _next;

  public int Priority => 0;

  public bool IsActiveDuringState(EGameState state, bool isAllreadyActive) =>
    state == EGameState.CharacterSelection || state == EGameState.LevelSelection;

  public void Init()
  {
    EventOnCharacterSelectionConnected.OnRaisedFromGame += (e, game) =>
    {
      if (Mine(game)) Debug.Log($"Room {e.RoomID}: press to join");
    };
    EventOnPlayerJoined.OnRaisedFromGame += OnPlayerJoined;
    EventOnCharacterSelelectedFinished.OnRaisedFromGame += OnCharacterSelectedFinished;
    EventOnGameStateChange.OnRaisedFromGame += (e, game) =>
    {
      if (!Mine(game)) return;
      _next = e.GameState;
      Debug.Log($"Selection: {_next}");
    };
    EventStartGame.OnRaisedFromGame += (e, game) => { if (Mine(game)) _next = EGameState.Play; };
  }

  bool Mine(IDeterministicGame game) => World != null && game == World.QuantumGame;

  /// <summary>
  /// The first time, the selection world on the round's level; back from a round, its level selection with the
  /// match's bans and picks (none in a new match).
  /// </summary>
  public void StateEnter(EGameState previousState, EGameState currentState)
  {
    if (World != null)
    {
      World.References.gameObject.SetActive(true);
      var levels = World.QuantumGame.Frames.Current.RuntimeConfig.RoundSettings.BannedAndSelectedLevels;
      Game.Current.PlayRoundSettings.BannedAndSelectedLevels.CopyTo(levels, 0);
      Send(0, new GoBackToLevelSelectionCommand());
      return;
    }
    var level = Game.Assets.LevelSettings.Levels[Game.Current.PlayRoundSettings.LevelIndex];
    var references = Instantiate(Resources.Load<LevelReferences>(level.ScenePath));
    var camera = Game.Current.References.Camera;
    World = new QuantumWorld(Game.Current.PlayRoundSettings, references, level.Map, camera, null);
    Send(0, new CharacterSelectionConnectedCommand("", World.Session.LocalPlayerIndices));
  }

  public void StateExit(EGameState previousState, EGameState currentState) =>
    World.References.gameObject.SetActive(false);
  void OnDestroy()
  {
    World?.Destroy();
    World = null;
  }
  public void StateChange(EGameState previousState, EGameState currentState) { }

  public unsafe void StateUpdate(UIInput uiInput)
  {
    World.Update();
    var state = Game.Current.MainState;
    foreach (var device in ReInput.players.Players)
    {
      if (device.controllers.joystickCount == 0) continue;
      if (state.State == EGameState.LevelSelection)
      {
        var difficulty = World.QuantumGame.Frames.Current.Global->LevelSelection.DifficultySelection;
        if (Pressed(device, 10, device.GetButton(10)) && !difficulty) Send(0, new GoBackToCharacterSelectionCommand());
        continue;
      }
      var room = Array.FindIndex(_rooms, p => p?.DeviceIndex == device.id);
      var free = Array.IndexOf(_rooms, null);
      var skins = Game.Assets.CharacterSkins;
      var subskins = Game.Current.PlayRoundSettings.AllowSubskinSelection;
      var joins = free >= 0 && free < World.Session.LocalPlayerIndices.Length;
      if (room < 0 && joins && Pressed(device, 0, device.GetButton(0)))
      {
        var teamID = Game.Current.PlayRoundSettings.TeamMode == TeamMode.Team ? free % 2 : free;
        // Each room starts on its own skin: the free-th of all characters' subskins, or without subskin selection
        // the free-th character (the simulation puts its team skin on).
        var (baseSkin, subSkin) = subskins ? (0, free) : (free, 0);
        while (subSkin >= skins[baseSkin % skins.Length].Subskins.Length)
          subSkin -= skins[baseSkin++ % skins.Length].Subskins.Length;
        _rooms[free] = new PlayerStartSetting
        {
          DeviceIndex = device.id, BaseSkinID = baseSkin % skins.Length, SubSkinID = subSkin, TeamID = teamID,
          ColorID = free, Name = "P" + (free + 1)
        };
        Send(free, new CharacterSelectionChange(CharacterSelectionState.CharacterSelection, _rooms[free]));
      }
      if (room < 0) continue;
      var player = _rooms[room];
      var step = Pressed(device, 9, device.GetButton(9)) ? 1 :
                 Pressed(device, -9, device.GetNegativeButton(9)) ? -1 : 0;
      player.SubSkinID += step;
      // Without subskin selection a step goes to the next character.
      var outside = player.SubSkinID < 0 || player.SubSkinID >= skins[player.BaseSkinID].Subskins.Length;
      if (step != 0 && (outside || !subskins))
      {
        player.BaseSkinID = (player.BaseSkinID + step + skins.Length) % skins.Length;
        player.SubSkinID = step > 0 ? 0 : skins[player.BaseSkinID].Subskins.Length - 1;
      }
      var up = Pressed(device, 13, device.GetButton(13));
      var team = Pressed(device, -13, device.GetNegativeButton(13)) || up;
      if (team && Game.Current.PlayRoundSettings.TeamMode == TeamMode.Team) player.TeamID = 1 - player.TeamID;
      if (step != 0 || team)
        Send(room, new CharacterSelectionChange(CharacterSelectionState.CharacterSelection, player));
      if (Pressed(device, 7, device.GetButton(7)))
        Send(room, new CharacterSelectedCommand(player, FPVector2.Zero, room));
    }
    if (_next == EGameState.LevelSelection && state.State == EGameState.CharacterSelection)
      state.Push(EGameState.LevelSelection);
    if (_next == EGameState.CharacterSelection && state.State == EGameState.LevelSelection) state.Pop();
    if (_next == EGameState.Play) StartGame();
    _next = null;
  }

  /// <summary>True when the button goes down: it was up at the last look.</summary>
  bool Pressed(Rewired.Player device, int action, bool down)
  {
    if (down) return _held.Add((device.id, action));
    _held.Remove((device.id, action));
    return false;
  }

  void Send(int slot, DeterministicCommand command) =>
    World.Session.SendCommand(World.Session.LocalPlayerIndices[slot], command);

  void OnPlayerJoined(EventOnPlayerJoined e, IDeterministicGame game)
  {
    if (!Mine(game)) return;
    var player = _rooms[e.RoomIndex];
    (player.BaseSkinID, player.SubSkinID, player.TeamID) = (e.BaseSkinID, e.SubskinID, e.TeamID);
    var skin = SkinName(player);
    Debug.Log($"Device {e.DeviceIndex} joined room {e.RoomIndex} as {player.Name}: skin {skin}, team {player.TeamID}");
  }

  unsafe void OnCharacterSelectedFinished(EventOnCharacterSelelectedFinished e, IDeterministicGame game)
  {
    if (!Mine(game)) return;
    var room = World.QuantumGame.Frames.Current.Global->CharacterSelection.Rooms(e.RoomID);
    var player = _rooms[e.RoomID];
    (player.BaseSkinID, player.SubSkinID, player.TeamID) = (room->BaseSkinID, room->SubskinID, room->TeamID);
    var skin = SkinName(player);
    Debug.Log(e.Success ? $"{player.Name} confirmed skin {skin}, team {player.TeamID}"
                        : $"{player.Name}: skin {skin} is taken");
  }

  static string SkinName(PlayerStartSetting player)
  {
    var skin = Game.Assets.CharacterSkins[player.BaseSkinID];
    return skin.SkinPrefix + "_" + skin.Subskins[player.SubSkinID].SkinPostfix;
  }

  /// <summary>
  /// The level the selection chose (and the story difficulty) becomes the round's, its bans and a championship's
  /// picks the match's; the players who went through their pipes become the local players.
  /// </summary>
  unsafe void StartGame()
  {
    var f = World.QuantumGame.Frames.Current;
    var game = Game.Current;
    var settings = game.PlayRoundSettings;
    settings.CharacterSelection = false;
    settings.LevelIndex = f.RuntimeConfig.RoundSettings.LevelIndex;
    settings.StoryModeDifficulty = f.RuntimeConfig.RoundSettings.StoryModeDifficulty;
    f.RuntimeConfig.RoundSettings.BannedAndSelectedLevels.CopyTo(settings.BannedAndSelectedLevels, 0);
    game.LocalPlayers.Clear();
    for (int r = 0; r < _rooms.Length; r++)
    {
      if (f.Global->CharacterSelection.Rooms(r)->State == CharacterSelectionState.Ready)
        game.LocalPlayers.Add(_rooms[r]);
    }
    settings.PlayerCount = game.LocalPlayers.Count;
    var level = Game.Assets.LevelSettings.Levels[settings.LevelIndex];
    settings.StationaryCam = UserSettings.StationaryCam || level.StationaryCam;
    var difficulty = settings.StoryMode ? ", difficulty " + settings.StoryModeDifficulty : "";
    Debug.Log($"Level chosen: {settings.LevelIndex} ({level.LevelName}){difficulty}, {settings.PlayerCount} players");
    game.MainState.Push(EGameState.Play);
  }
}
