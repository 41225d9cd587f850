// The host's part (what Unity does for the game): builds the objects of the main scene, connects 1 to 4 scripted
// devices (Devices=N, default 2) and runs the player loop (Awake, Start, then FixedUpdate at its fixed steps, Update,
// LateUpdate and OnGUI each frame at a fixed step).
// Arguments: [Scene[.Button …]] [seconds] [Keys=K,…] [Name=value …]; a scene is any MonoBehaviour class, run instead
// of the main scene; its buttons (an editor tool's inspector buttons, methods without arguments) are pressed once at
// the start, in order; Keys names keys (KeyCode) pressed once each, one a second from the first second on;
// Name=value arguments reach UserSettings through the process's command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;

public static class Program
{
  public const float Step = 1 / 60f;

  public static void Main(string[] args)
  {
    var scene = args.FirstOrDefault(a => !a.Contains('=') && !float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
    var seconds = args.Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 0).FirstOrDefault(s => s > 0);
    var devices = args.Where(a => a.StartsWith("Devices=")).Select(a => int.Parse(a.Substring(8))).FirstOrDefault(2);
    keys = args.FirstOrDefault(a => a.StartsWith("Keys="))?.Substring(5).Split(',') ?? keys;
    if (scene == null) MainScene(); else Scene(scene);
    ConnectDevices(devices);
    Run(seconds > 0 ? seconds : 60);
  }

  /// <summary>The main scene: the camera, the UI root and the Game object with its references.</summary>
  public static Game MainScene()
  {
    var camera = new GameObject("Main Camera").AddComponent<Camera>();
    var ui = new GameObject("UI").AddComponent<Canvas>();
    var root = new GameObject("Game");
    var references = root.AddComponent<MainSceneReferences>();
    references.Camera = camera;
    references.Play = root.AddComponent<PlayState>();
    references.Replay = root.AddComponent<ReplayState>();
    references.CharacterSelection = root.AddComponent<CharacterSelection>();
    references.CommunityEvent = root.AddComponent<CommunityEvent>();
    references.Chat = ui.gameObject.AddComponent<Chat>();
    Screens(references, ui);
    var game = root.AddComponent<Game>();
    game.References = references;
    return game;
  }

  /// <summary>
  /// The pause menu and the settings screens under the UI root, hidden until their states show them: each with a
  /// widget for each of its widget fields (as the screen's saved object has) and a panel over them, the widgets'
  /// events joined to the screen's callbacks as the inspector joins them; the in-game settings background behind
  /// the pause menu and the settings.
  /// </summary>
  static void Screens(MainSceneReferences references, Canvas ui)
  {
    var pause = references.Pause = Screen<PauseMenu>(ui, "Pause menu", "Resume", "Graphics", "Gameplay");
    var buttons = pause.GetComponentsInChildren<UIButton>(true);
    buttons[0].OnClick = pause.Resume;
    buttons[1].OnClick = pause.OpenGraphicsSettings;
    buttons[2].OnClick = pause.OpenGameplaySettings;
    pause.GetComponent<UIPanel>().Back = pause.Resume;

    var graphics = references.GraphicSettings = Screen<GraphicSettings>(ui, "Graphics settings");
    graphics.Collection = graphics.GetComponent<UIPanel>();
    graphics.Fullscreen.OnValueChanged = graphics.OnFullscreenChange;
    graphics.VSync.OnValueChanged = graphics.OnVsyncChange;
    graphics.FPS.OnValueChanged = graphics.OnFPSChange;
    graphics.Ping.OnValueChanged = graphics.OnPingChange;
    graphics.Resolution.OnValueChanged = graphics.OnResolutionChange;
    graphics.ApplyButton.OnClick = graphics.ApplySettings;

    var gameplay = references.GameplaySettings = Screen<GameplaySettings>(ui, "Gameplay settings", "Reset");
    gameplay.GetComponentInChildren<UIButton>(true).OnClick = gameplay.ResetGameplaySettings;

    var background = references.IngameSettingsBackground = Child<IngameSettingsBackground>(ui, "Ingame settings background");
    background.Background = background.gameObject.AddComponent<RectTransform>();
    background.BackgroundAnimation = background.gameObject.AddComponent<Animator>();
    background.PauseMasks = new[] { pause.gameObject.AddComponent<SoftMasking.SoftMask>() };
    background.ActiveStates = new[] { Quantum.EGameState.PauseMenu, Quantum.EGameState.IngameGraphicsSettings, Quantum.EGameState.GameplaySettings };
    background.gameObject.SetActive(false);
  }

  /// <summary>A hidden screen: its widget fields filled with new widgets, then the named buttons, all under its panel.</summary>
  static T Screen<T>(Component parent, string name, params string[] buttons) where T : MonoBehaviour
  {
    var screen = Child<T>(parent, name);
    var elements = new List<UIElement>();
    foreach (var field in typeof(T).GetFields().Where(f => typeof(UIElement).IsAssignableFrom(f.FieldType)))
    {
      var element = (UIElement)new GameObject(field.Name).AddComponent(field.FieldType);
      element.transform.SetParent(screen.transform, false);
      field.SetValue(screen, element);
      elements.Add(element);
    }
    elements.AddRange(buttons.Select(button => Child<UIButton>(screen, button)));
    screen.gameObject.AddComponent<UIPanel>().Elements = elements.ToArray();
    screen.gameObject.SetActive(false);
    return screen;
  }

  static T Child<T>(Component parent, string name) where T : Component
  {
    var child = new GameObject(name).AddComponent<T>();
    child.transform.SetParent(parent.transform, false);
    return child;
  }

  /// <summary>A debug scene: its saved object (Resources/Scenes/Name), else one object with the named MonoBehaviour; then its buttons.</summary>
  public static MonoBehaviour Scene(string name)
  {
    var buttons = name.Split('.').Skip(1);
    name = name.Split('.')[0];
    var type = AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Game).Assembly).Distinct()
      .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t))
      ?? throw new ArgumentException($"No MonoBehaviour named {name}");
    var scene = Resources.Load("Scenes/" + name, type) is MonoBehaviour saved ? UnityEngine.Object.Instantiate(saved) : (MonoBehaviour)new GameObject(name).AddComponent(type);
    foreach (var button in buttons) type.GetMethod(button, Type.EmptyTypes).Invoke(scene, null);
    return scene;
  }

  /// <summary>Gamepads on Rewired players 0 to devices - 1 (the game takes up to its MaxSlots).</summary>
  public static void ConnectDevices(int devices = 2)
  {
    for (int i = 0; i < devices; i++) ReInput.players.GetPlayer(i).controllers.joystickCount = 1;
  }

  /// <summary>
  /// The selection's presses, true while they are made: in the first 2 seconds every device jumps to join, confirms
  /// its character, jumps into its pipe, then confirms the level (and in story mode the difficulty). While the level
  /// selection lasts, device 0 steps right to the next level each second and they confirm it, as often as the mode
  /// bans and picks levels. From 28 s they hold left in a match's first round, so its end screen takes the level
  /// selection.
  /// </summary>
  public static bool Select(float time)
  {
    var levels = time >= 2 && Game.Current?.MainState.State == Quantum.EGameState.LevelSelection;
    var first = Game.Current?.PlayRoundSettings?.NumberOfRoundsPlayed == 0;
    foreach (var device in ReInput.players.Players)
    {
      device.Buttons[0] = time is >= 0.2f and < 0.3f or >= 0.9f and < 1f;
      device.Buttons[7] = time is >= 0.4f and < 0.5f or >= 1.2f and < 1.3f or >= 1.5f and < 1.6f || levels && time % 1 is >= 0.5f and < 0.6f;
      device.Axes[9] = time >= 28 && !levels && first ? -1 : 0;
      device.Buttons[9] = levels && time % 1 < 0.1f && device.id == 0;
    }
    return time < 2 || levels;
  }

  /// <summary>
  /// The devices' script after the selection (its time counted from the selection's end at 1.2 s): players 0 and 2
  /// run right, 1 and 3 left, all jump now and then, aim at each other and fire every second (each half a second
  /// after the one before); every 5 seconds they confirm (the end screen's action).
  /// </summary>
  static void Play(float time)
  {
    if (Select(time)) return;
    for (int i = 0; i < 4; i++)
    {
      var device = ReInput.players.GetPlayer(i);
      var side = i % 2 == 0 ? 1f : -1f;
      var t = time - 1.2f + i * 0.5f;
      device.Axes[1] = t % 4 < 1 ? side : 0;
      device.Axes[15] = side;
      device.Axes[16] = 0;
      device.Buttons[0] = t % 3 < 0.2f;
      device.Buttons[4] = t % 1 < 0.1f;
      device.Buttons[7] = t % 5 < 0.1f;
    }

    // Quick chat: player 0 opens the wheel's first category 2 s after the selection, player 1 the second a second
    // later; each confirms the entry it aims at half a second later.
    for (int i = 0; i < 2; i++)
    {
      var device = ReInput.players.GetPlayer(i);
      var t = time - 3.2f - i;
      device.Buttons[19 + i] = t >= 0 && t < 0.2f;
      device.Buttons[7] |= t >= 0.5f && t < 0.6f;
    }
  }

  /// <summary>
  /// From second 6.5 (the first round is in play and no other device confirms then), device 0 presses one key of its
  /// script each 0.2 s: pauses the round (p), goes down the menu (d), confirms (c) and goes back (b): the graphics
  /// settings from the pause menu, VSync turned over and applied, back, resume.
  /// </summary>
  static void Pause(float time)
  {
    const string script = "p.dcddcdddcbc";
    var step = (int)((time - 6.5f) / 0.2f);
    if (time < 6.5f || step >= script.Length) return;
    var key = (time - 6.5f) % 0.2f < 0.1f ? script[step] : '.';
    var device = ReInput.players.GetPlayer(0);
    device.Buttons[PauseMenu.PauseAction] = key == 'p';
    device.Axes[13] = key == 'd' ? -1 : 0;
    device.Buttons[7] = key == 'c';
    device.Buttons[10] = key == 'b';
  }

  static string[] keys = new string[0];

  /// <summary>The legacy input's keys: the n-th key of Keys is down in the frame that starts second n.</summary>
  static void PressKeys(int frame)
  {
    Input.KeysDown.Clear();
    var perSecond = (int)Math.Round(1 / Step);
    if (frame > 0 && frame % perSecond == 0 && frame / perSecond <= keys.Length) Input.KeysDown.Add(Enum.Parse<KeyCode>(keys[frame / perSecond - 1], true));
  }

  static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

  static void Send(MonoBehaviour target, string message)
  {
    var key = (target.GetType(), message);
    if (!messages.TryGetValue(key, out var method))
    {
      for (var t = key.Item1; t != null && method == null; t = t.BaseType)
        method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
      messages[key] = method;
    }
    try { method?.Invoke(target, null); }
    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
  }

  /// <summary>The message to every enabled MonoBehaviour that has started.</summary>
  static void SendStarted(HashSet<MonoBehaviour> started, string message)
  {
    foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
      if (b.enabled && started.Contains(b)) Send(b, message);
  }

  /// <summary>
  /// Unity's player loop for the given seconds of game time: FixedUpdate as many times as fixed steps
  /// (Time.fixedDeltaTime) of the game time have passed, then Update, LateUpdate and coroutines, and OnGUI.
  /// </summary>
  public static void Run(float seconds)
  {
    var started = new HashSet<MonoBehaviour>();
    var fixedTime = Time.time;
    for (int frame = 0; frame * Step < seconds; frame++)
    {
      Time.Step(Step);
      Play((frame + 1) * Step);
      Pause((frame + 1) * Step);
      PressKeys(frame);
      foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        if (b.enabled && started.Add(b)) Send(b, "Start");
      for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime) SendStarted(started, "FixedUpdate");
      SendStarted(started, "Update");
      SendStarted(started, "LateUpdate");
      MonoBehaviour.RunCoroutines();
      SendStarted(started, "OnGUI");
    }
    foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "OnApplicationQuit");
  }
}
