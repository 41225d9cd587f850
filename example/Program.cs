// The host's part (what Unity does for the game): builds the objects of the main scene, connects two scripted
// devices and runs the player loop (Awake, Start, then Update and LateUpdate each frame at a fixed step).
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
    keys = args.FirstOrDefault(a => a.StartsWith("Keys="))?.Substring(5).Split(',') ?? keys;
    if (scene == null) MainScene(); else Scene(scene);
    ConnectDevices();
    Run(seconds > 0 ? seconds : 40);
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
    references.CommunityEvent = root.AddComponent<CommunityEvent>();
    references.Chat = ui.gameObject.AddComponent<Chat>();
    var game = root.AddComponent<Game>();
    game.References = references;
    return game;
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

  /// <summary>Two gamepads on Rewired players 0 and 1.</summary>
  public static void ConnectDevices()
  {
    for (int i = 0; i < 2; i++) ReInput.players.GetPlayer(i).controllers.joystickCount = 1;
  }

  /// <summary>
  /// The devices' script: player 0 runs right, player 1 left, both jump now and then, aim at each other and
  /// fire every second (player 1 half a second later); every 5 seconds they confirm (the end screen's action).
  /// </summary>
  static void Play(float time)
  {
    for (int i = 0; i < 2; i++)
    {
      var device = ReInput.players.GetPlayer(i);
      var side = i == 0 ? 1f : -1f;
      var t = time + i * 0.5f;
      device.Axes[1] = t % 4 < 1 ? side : 0;
      device.Axes[15] = side;
      device.Axes[16] = 0;
      device.Buttons[0] = t % 3 < 0.2f;
      device.Buttons[4] = t % 1 < 0.1f;
      device.Buttons[7] = t % 5 < 0.1f;
    }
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

  /// <summary>Unity's player loop for the given seconds of game time.</summary>
  public static void Run(float seconds)
  {
    var started = new HashSet<MonoBehaviour>();
    for (int frame = 0; frame * Step < seconds; frame++)
    {
      Time.Step(Step);
      Play(Time.unscaledTime);
      PressKeys(frame);
      foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        if (b.enabled && started.Add(b)) Send(b, "Start");
      foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        if (b.enabled && started.Contains(b)) Send(b, "Update");
      foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        if (b.enabled && started.Contains(b)) Send(b, "LateUpdate");
      MonoBehaviour.RunCoroutines();
    }
    foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "OnApplicationQuit");
  }
}
