/*
 * Drives a real QuantumWorld for local rounds and checks that the view follows the simulation.
 * World configures the test level and the global GameSettings, builds blank prefabs for every
 * asset the view creates, puts them with a GamePool into the static Game.Assets and Game.Pool,
 * sets Game.Current, can create the HUD through IngameUITests.Prefab, and builds the world. Update
 * moves the clock before updating the world. Tests change frame state or Rewired inputs between
 * updates and compare the views found through LocalComponents. Most end with world.Destroy. The
 * last test runs the shipped game through StartTests.Run and collects what it sees from a frame
 * event.
 */
using System.Collections.Generic;
using System.Linq;
using DepricatedRetimed.References;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using Sim = Quantum.Retimed.Assets;

/// <summary>
/// QuantumWorld as the game builds it, for a local round of two players on the test level (Simulation), with
/// the view's assets made as blank prefabs.
/// </summary>
public unsafe class WorldTests {
  /// <summary>
  /// Each asset is a fresh, unparented GameObject named after its type, with that one component on
  /// it.
  /// </summary>
  static T Prefab<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

  /// <summary>
  /// World changes singletons (GameSettings.Instance, Game.Assets, Game.Current), so each test
  /// calls it before anything reads them; by default it makes two free-for-all players and no HUD.
  /// </summary>
  static QuantumWorld World(Camera camera, LevelReferences level, TeamMode teamMode = TeamMode.FreeForAll, int playerCount = 2, bool hud = false) {
    // Three spawn points, at x = −2, 2 and 0 and height 1, are enough for the three-player theory.
    var config = Simulation.Level();
    ((LevelData)config.Map.Instance.UserAsset.Instance).SpawnPoints = new[] { new FPVector2(-2, 1), new FPVector2(2, 1), new FPVector2(0, 1) };
    GameSettings.Instance.PlayerSettings.Shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_50, 1) };
    // Each player starts with a single round of ammunition.
    GameSettings.Instance.PlayerSettings.StartAmmunition = 1;
    GameSettings.Instance.PlayerSettings.ShotsPerSecond = 4;
    // An icicle hangs high on the right for each icicle view of the level.
    ((LevelData)config.Map.Instance.UserAsset.Instance).Icicles = level.Icicles.Select(_ => new IciclePosition { StartPosition = new FPVector2(8, 8) }).ToArray();
    var shape = new DynamicShapeConfig { ColliderType = DynamicShapeType.Box, BoxExtents = new FPVector2(FP._0_20, FP._0_50) };
    // Icicle death trigger and wall collider share the 0.2 × 0.5 box; the solid collider is the
    // triangle through the three points.
    GameSettings.Instance.IcicleSettings = new Sim.IcicleSettings { DeathTrigger = shape, WallCollider = shape, Collider = new[] { FPVector2.Zero, FPVector2.One, new FPVector2(1, 0) } };

    var assets = ScriptableObject.CreateInstance<AssetsReferences>();
    assets.PlayerPrefab = Prefab<PlayerReferences>();
    // The player view's root is the prefab's own transform.
    assets.PlayerPrefab.Root = assets.PlayerPrefab.transform;
    assets.PlayerPrefab.Bullets = new List<SpriteRenderer> { Prefab<SpriteRenderer>() };
    var character = Prefab<CharacterReferences>();
    character.SkeletonAnimation = character.gameObject.AddComponent<SkeletonAnimation>();
    // A fresh data asset is filled by hand below.
    character.SkeletonAnimation.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
    var data = character.SkeletonAnimation.skeletonDataAsset.Data;
    // The test expects the skin name "Duck_Blue", that is SkinPrefix "Duck" and SkinPostfix "Blue"
    // joined by an underscore.
    data.Skins.Add(new Spine.Skin("Duck_Blue"));
    // One animation for each CharacterAnimationType from 0 to 12, named after the enum value, so
    // that the simulation's current animation type can be found by name.
    data.Animations.AddRange(Enumerable.Range(0, 13).Select(i => new Spine.Animation(((CharacterAnimationType)i).ToString(), 1)));
    character.Parts = new[] { Prefab<MeshFilter>(), Prefab<MeshFilter>() };
    character.RenderParts = new[] { Prefab<MeshRenderer>(), Prefab<MeshRenderer>() };
    foreach (var part in character.Parts) (part.sharedMesh = new Mesh()).name = "Part";
    var skin = ScriptableObject.CreateInstance<CharacterBaseSkinSettings>();
    skin.SkinPrefix = "Duck";
    skin.CharacterPrefab = character;
    skin.AnimationSettings = ScriptableObject.CreateInstance<CharacterAnimationSettings>();
    // The animation settings list every animation above at speed 1.
    skin.AnimationSettings.Animations = data.Animations.Select(a => new AnimationData { Name = a.Name, Speed = 1 }).ToList();
    skin.Subskins = new[] { ScriptableObject.CreateInstance<Subskin>() };
    skin.Subskins[0].SkinPostfix = "Blue";
    assets.CharacterSkins = new[] { skin };
    assets.ColorSkins = new[] { ScriptableObject.CreateInstance<ColorSkin>() };
    assets.QuickChatSelection = Prefab<QuickChatSelection>();
    assets.SlowmotionBubble = Prefab<SlowmotionReferences>();
    assets.SlowmotionBubble.Circle = new GameObject("Circle");
    assets.SlowmotionBubble.Circle.transform.SetParent(assets.SlowmotionBubble.transform, false);
    // The same AudioSource serves as both the start and the loop source.
    assets.SlowmotionBubble.SlomotionStart = assets.SlowmotionBubble.SlomotionLoop = assets.SlowmotionBubble.gameObject.AddComponent<AudioSource>();
    assets.DestructionPiecePrefab = Prefab<DestructionPieceReference>();
    assets.DestructionPiecePrefab.Filter = assets.DestructionPiecePrefab.gameObject.AddComponent<MeshFilter>();
    assets.DestructionPiecePrefab.Renderer = assets.DestructionPiecePrefab.gameObject.AddComponent<MeshRenderer>();
    assets.AnimationsSettings = ScriptableObject.CreateInstance<GeneralAnimationSettings>();
    assets.PlayerInputSetting = ScriptableObject.CreateInstance<PlayerInputSettings>();
    assets.PlayerDeathScreenshake = ScriptableObject.CreateInstance<ScreenshakeSetting>();
    assets.AudioSourcePrefab = Prefab<AudioSource>();
    // The game's own assets (Resources/DB): every sound and particle effect of the settings is the shipped one.
    UnityDB.Init();
    // Reflection points every SoundEffectLink field at "sound", so sound fields added later are
    // covered without editing the test.
    foreach (var link in typeof(Sim.SoundEffectSettings).GetFields().Where(l => l.FieldType == typeof(SoundEffectLink))) link.SetValue(GameSettings.Instance.AudioSettings, (SoundEffectLink)"sound");
    GameSettings.Instance.ParticleSettings = new ParticleEffectSettings { AirJump = "particle", BulletDestroy = "particle", MuzzleFlash = "particle" };
    (GameSettings.Instance.CharacterSkinSettings[0].DeathSound, GameSettings.Instance.CharacterSkinSettings[0].DeathParticle) = ("sound", "particle");
    assets.Bullet = Prefab<BulletReference>();
    assets.Bullet.Renderer = assets.Bullet.gameObject.AddComponent<SpriteRenderer>();
    assets.Bullet.LineRenderers = new[] { assets.Bullet.gameObject.AddComponent<LineRenderer>() };
    assets.Bullet.LineRenderers[0].sharedMaterial = new Material((Shader)null);
    assets.GeneralBulletSettings = ScriptableObject.CreateInstance<BulletSettings>();
    Game.Assets = assets;
    // The pool is built after Game.Assets is complete.
    Game.Pool = new GamePool(assets, null);

    var settings = new Sim.RoundSettings { LevelMode = LevelMode.Local, TeamMode = teamMode };
    Game.Current = Prefab<Game>();
    Game.Current.PlayRoundSettings = settings;
    // In team mode the teams alternate by index (0, 1, 0 for three players); otherwise each
    // player's team ID is its own index.
    Game.Current.LocalPlayers = Enumerable.Range(0, playerCount).Select(i => new PlayerStartSetting { TeamID = teamMode == TeamMode.Team ? i % 2 : i }).ToList();
    IngameUI ui = null;
    if (hud) {
      // The HUD is created only after the prefab and the UI settings are on Game.Assets, since
      // Create reads them.
      assets.IngameUIPrefab = Tests.View.IngameUITests.Prefab();
      assets.UISettings = ScriptableObject.CreateInstance<UISettings>();
      ui = IngameUI.Create(camera, settings, Color.white);
    }
    return new QuantumWorld(settings, level, config.Map, camera, ui);
  }

  static void Update(QuantumWorld world, float seconds) {
    // The clock moves before the world updates, so the update sees the elapsed seconds.
    Time.Step(seconds);
    world.Update();
  }

  /// <summary>
  /// Returns the players in iteration order, which the tests index as first and second.
  /// </summary>
  static List<EntityRef> Players(Frame f) {
    var refs = new List<EntityRef>();
    var players = f.GetAllPlayers();
    while (players.Next()) refs.Add(players.Current->EntityRef);
    return refs;
  }

  [Fact]
  public void TheRoundsPlayersGetViewsThatFollowThemADeathShowsPiecesAndAGonePlayerLosesItsView() {
    var camera = Prefab<Camera>();
    // The camera's starting position is checked again after Destroy.
    camera.transform.position = new Vector3(7, 7, -10);
    var world = World(camera, Prefab<LevelReferences>());
    // Players spawn within this 0.1 s.
    Update(world, 0.1f);

    var f = world.QuantumGame.Frames.Current;
    var players = Players(f);
    Assert.Equal(2, players.Count);
    var views = players.Select(p => world.LocalComponents.GetPlayerInstance(p).Player).ToList();
    Assert.All(views, Assert.NotNull);
    var second = f.GetPlayer((EntityRefPlayer)players[1]);
    // The view sits at the simulated position.
    Assert.Equal(second->Transform2D.Position.ToUnityVector3(), views[1].transform.position);
    var character = world.LocalComponents.GetPlayerInstance(players[1]).Character.SkeletonAnimation;
    Assert.False(world.LocalComponents.GetLocalSlowmotionCircle(players[1]).Circle.activeSelf);
    // The view shows the chosen skin and plays the animation named after the simulation's current
    // type.
    Assert.Equal(("Duck_Blue", second->PlayerAnimation.Current.Type.ToString()), (character.Skeleton.Skin.Name, character.AnimationState.GetCurrent(0).Animation.Name));
    var view = f.Global->CameraMovement.CurrentPosition.CameraPosition;
    // The camera takes the simulated position and orthographic size and keeps its own z of −10.
    Assert.Equal(new Vector3(view.Position.X.AsFloat, view.Position.Y.AsFloat, -10), camera.transform.position);
    Assert.Equal(view.OrthographicSize.AsFloat, camera.orthographicSize);

    // Both players aim right and fire: each shot gets a pooled bullet view with its trail.
    Rewired.ReInput.players.GetPlayer(0).Axes[15] = 1;
    Rewired.ReInput.players.GetPlayer(0).Buttons[4] = true;
    Update(world, 0.05f);
    // The input is released so that later updates do not keep firing.
    Rewired.ReInput.players.GetPlayer(0).Buttons[4] = false;
    var bullets = f.GetAllBullets();
    Assert.True(bullets.Next());
    var shot = world.LocalComponents.GetLocalBullet(bullets.Current->EntityRef).Reference;
    Assert.Equal(bullets.Current->Transform2D.Position.ToUnityVector3(), shot.transform.position);
    var trail = bullets.Current->BulletComponent.PositionCount;
    // The trail's point count is positive and matches the bullet's PositionCount.
    Assert.Equal((true, trail), (trail > 0, shot.LineRenderers[0].positionCount));

    var first = f.GetPlayer((EntityRefPlayer)players[0]);
    // Player 0 is killed, with player 1 as the killer.
    DeathSystem.KillPlayer(f, first, players[1], 0, first->Transform2D.Position, f.Global->Time.Time);
    Update(world, 0.05f);
    var pieces = new List<DestructionPieceReference>();
    var iterator = f.GetAllDestructionPieces();
    while (iterator.Next()) pieces.Add(world.LocalComponents.GetDestructionPieceReference(iterator.Current->EntityRef));
    // Two pieces are expected, matching the two character Parts set up in World, and each gets a
    // mesh.
    Assert.Equal(2, pieces.Count);
    Assert.All(pieces, piece => Assert.NotNull(piece.Filter.mesh));

    f.DestroyPlayer(f.GetPlayer((EntityRefPlayer)players[1]));
    Update(world, 0.05f);
    // UnityEngine.Object's == reports destroyed objects as null, so this checks that the view was
    // destroyed; the next line checks that its lookup entry was cleared.
    Assert.True(views[1] == null);
    Assert.Null(world.LocalComponents.GetPlayerInstance(players[1]).Player);
    Assert.False(views[0] == null);

    // A pause from the simulation pauses the world even without a HUD, also once a later world over the same settings
    // (the play state's, after the selection's) shows one; ending the world resumes time.
    world.Settings.ShowUI = true;
    world.Session.SendCommand(world.Session.LocalPlayerIndices[0], new PauseCommand(true));
    Update(world, 0.05f);
    // The pause command stops the world and sets the time scale to zero.
    Assert.True(world.Paused && Time.timeScale == 0);
    world.Destroy();
    // Destroy removes the remaining views and pieces and restores the time scale to 1.
    Assert.True(views[0] == null && pieces[0] == null && Time.timeScale == 1);
    Assert.Equal(new Vector3(7, 7, -10), camera.transform.position);
  }

  [Fact]
  public void LevelGrassSwaysByItsLocalTimeAndItsStateGoesThroughABuffer() {
    var level = Prefab<LevelReferences>();
    var blade = Prefab<MeshRenderer>();
    // A single grass root at the origin, with frequency 2 and intensity 0.5.
    level.SimpleGrasRoots = new[] { new LevelReferences.SimpleGrassRoot { Root = blade.transform, Frequency = 2, Intensity = 0.5f } };
    var world = World(Prefab<Camera>(), level);
    Update(world, 0.1f);

    // The grass root is the only local entity, and its components are the grass first and the
    // local time second.
    var components = world.Entities.Entities.Values.Single();
    var grass = (SimpleGrass)components[0];
    var time = (LocalTimeScale)components[1];
    // The local time has advanced by the 0.1 s update at scale 1.
    Assert.Equal(0.1f, time.Time, 4);
    // Both components are written one after the other into 64 bytes and read back in the same
    // order from index 0.
    var buffer = new Quantum.Buffer(64);
    grass.Write(ref buffer);
    time.Write(ref buffer);
    buffer.Index = 0;
    var (grassCopy, timeCopy) = (new SimpleGrass(), new LocalTimeScale());
    grassCopy.Read(ref buffer);
    timeCopy.Read(ref buffer);
    Assert.Equal((grass.Offset, grass.Frequency, grass.Intensity), (grassCopy.Offset, grassCopy.Frequency, grassCopy.Intensity));
    Assert.Equal((time.Scale, time.Time, time.SlomotionTimeScale), (timeCopy.Scale, timeCopy.Time, timeCopy.SlomotionTimeScale));

    // Inside a player's active slow-motion bubble the grass runs at the slow-motion time scale.
    var f = world.QuantumGame.Frames.Current;
    var player = f.GetPlayer((EntityRefPlayer)Players(f)[0]);
    // RadiusSqr 100 is a radius of 10; the player at (−2, 1) is √5 from the grass at the origin,
    // so the grass is inside the bubble.
    player->SlowmotionCircle = new SlowmotionCircle { IsActive = true, RadiusSqr = 100 };
    TimeSystem.SetLocalTimeScales(f, world.Entities);
    TimeSystem.UpdateTime(world.Entities, 1);
    // One second at the slow-motion scale takes the time from 0.1 to 0.3, which fits a
    // SLOMOTION_TIME_SCALE of 0.2.
    Assert.Equal((TimeSystem.SLOMOTION_TIME_SCALE, 0.3f), (time.Scale, time.Time));
    world.Destroy();
  }

  [Fact]
  public void AnIcicleViewTakesTheArtOfItsIciclesColourWhenItChanges() {
    var view = Prefab<IcicleReferences>();
    (view.Droppable, view.BrokenRoot, view.Renderer) = (view.transform, new GameObject("Broken"), Prefab<SpriteRenderer>());
    view.BrokenRenderers = new[] { Prefab<SpriteRenderer>() };
    var level = Prefab<LevelReferences>();
    level.Icicles = new[] { view };
    var world = World(Prefab<Camera>(), level);
    var skin = ScriptableObject.CreateInstance<ColorSkin>();
    (skin.Icicle, skin.BrokenIciclePieces) = (new Sprite(), new[] { new Sprite() });
    // The new skin becomes colour 1, while colour 0 keeps the blank skin.
    Game.Assets.ColorSkins = new[] { Game.Assets.ColorSkins[0], skin };
    Update(world, 0.1f);
    // Colour 0 has no sprite, so the renderer stays empty.
    Assert.Null(view.Renderer.sprite);

    var icicles = world.QuantumGame.Frames.Current.GetAllIcicles();
    Assert.True(icicles.Next());
    // Changing the colour in the frame should swap the view's sprites on the next update.
    icicles.Current->Fields.ColorID = 1;
    Update(world, 0.05f);
    Assert.Equal((skin.Icicle, skin.BrokenIciclePieces[0]), (view.Renderer.sprite, view.BrokenRenderers[0].sprite));
    world.Destroy();
  }

  [Fact]
  public void APlayersTopButtonOpensTheQuickChatWheelAndItsConfirmSendsTheAimedChat() {
    var world = World(Prefab<Camera>(), Prefab<LevelReferences>());
    // The wheel gets eight entry slots.
    Game.Assets.QuickChatSelection.QuickChats = Enumerable.Range(0, 8).Select(_ => new MultiText { TMPText = Prefab<TMPro.TextMeshProUGUI>(), Root = new GameObject() }).ToArray();
    Game.Current.References = Prefab<MainSceneReferences>();
    Game.Current.References.Chat = Prefab<Chat>();
    // Player 2 reads device 1.
    Game.Current.LocalPlayers[1].DeviceIndex = 1;
    Update(world, 0.1f);

    // Player 2 opens the second category and aims up: the wheel shows its four entries, GG second.
    var device = Rewired.ReInput.players.GetPlayer(1);
    (device.Buttons[20], device.Axes[16]) = (true, 1);
    Update(world, 0.05f);
    // Player ref 1 is the second player.
    var wheel = world.LocalComponents.GetLocalQuickChat(FrameUtil.GetPlayerByPlayerRef(world.QuantumGame.Frames.Current, 1)->EntityRef);
    Assert.True(wheel.Root.gameObject.activeSelf);
    // The entry at index 1 reads GG, and index 4 is hidden because the category has four entries.
    Assert.Equal(("QuickChat/GG", false), (wheel.QuickChats[1].Text, wheel.QuickChats[4].Root.activeSelf));

    device.Buttons[7] = true;
    Update(world, 0.05f);
    Update(world, 0.05f);
    (device.Buttons[20], device.Buttons[7], device.Axes[16]) = (false, false, 0);
    // The chat line is expected to take the form "Player 2: " followed by the term.
    Assert.Equal(new[] { "Player 2: QuickChat/GG" }, Game.Current.References.Chat.Entries);
    Assert.False(wheel.Root.gameObject.activeSelf);
    world.Destroy();
  }

  [Fact]
  public void EachPlayerPollsItsOwnDeviceFromItsFirstTick() {
    var world = World(Prefab<Camera>(), Prefab<LevelReferences>());
    // Device 1 has no buttons held, so player 2 must show no fire.
    Game.Current.LocalPlayers[1].DeviceIndex = 1;
    Rewired.ReInput.players.GetPlayer(1).Buttons.Clear();
    Rewired.ReInput.players.GetPlayer(0).Buttons[4] = true;
    // One tick (local play steps at 120 per second): the players spawn on it.
    Update(world, 0.01f);
    Rewired.ReInput.players.GetPlayer(0).Buttons[4] = false;

    var f = world.QuantumGame.Frames.Current;
    // Player 0 is expected to fire and player 1 not, on the very first tick.
    Assert.Equal((true, false), (f.Global->LocalInputs(0)->Fire.IsDown, f.Global->LocalInputs(1)->Fire.IsDown));
    world.Destroy();
  }

  [Fact]
  public void APlayerKilledOnItsLandingMakesOneLandingSound() {
    var world = World(Prefab<Camera>(), Prefab<LevelReferences>());
    // A landing sound is set, so a second sound would show up in the count.
    GameSettings.Instance.DefaultEffectRegion.Setting.LangingSound = "sound";
    Update(world, 0.1f);

    var f = world.QuantumGame.Frames.Current;
    // Counts the slow-motion sound entities now in the frame.
    int Sounds() { var n = 0; for (var iterator = f.GetAllSlowmotionSoundEffects(); iterator.Next();) n++; return n; }
    var before = Sounds();
    var player = f.GetPlayer((EntityRefPlayer)Players(f)[0]);
    // A nonzero landing speed makes the player count as landing when it is killed.
    player->PlayerMovement.Contact.LandingSpeed = 1;
    DeathSystem.KillPlayer(f, player, EntityRef.None, 0, player->Transform2D.Position, f.Global->Time.Time);
    Update(world, 0.5f);
    // The death sound only.
    Assert.Equal(before + 1, Sounds());
    world.Destroy();
  }

  [Theory]
  [InlineData(TeamMode.FreeForAll, 3)]
  [InlineData(TeamMode.Team, 2)]
  public void TheHudShowsAScoreDisplayPerPlayerOrPerTeamAndItsScore(TeamMode teamMode, int displays) {
    // With three players, free-for-all gives three displays, while teams 0, 1, 0 give two displays
    // that hold three players between them.
    var world = World(Prefab<Camera>(), Prefab<LevelReferences>(), teamMode, 3, true);
    Update(world, 0.1f);

    // The fight countdown runs from the game's start.
    Assert.True(world.UI.StartCountdown.gameObject.activeSelf);
    // The countdown shows 3 after the first 0.1 s.
    Assert.Equal("3", world.UI.StartCountdown.Text.text);
    var shown = world.LocalComponents.ScoreDisplays.Displays;
    Assert.Equal(displays, shown.Count);
    Assert.All(shown, d => Assert.True(d.Reference.gameObject.activeSelf));
    Assert.Equal(3, shown.Sum(d => teamMode == TeamMode.Team ? d.Players.Count : 1));
    Assert.Equal("0", shown[0].Reference.ScoreText.text);

    var f = world.QuantumGame.Frames.Current;
    *f.Global->Round.Scores(shown[1].TeamID) = 2;
    Update(world, 0.05f);
    Assert.Equal("2", shown[1].Reference.ScoreText.text);
    world.Destroy();
  }

  /// <summary>
  /// The start with the shipped data. Versus (Arena): a bullet near a player slows it, bounces off a side wall and
  /// reaches the other, its view draws its trail; the icicle falls on the player below; the players wear the two
  /// subskins they chose, and their run cycles step. Story: the mission's waves bring jumpers, walkers and bombs; flyers
  /// search above the floor.
  /// </summary>
  [Fact]
  public void TheShippedDataRunsHazardsSlowMotionWallsTrailsSkinsAndEveryEnemyKindFromTheStart() {
    // Collects a tag for each behaviour seen across every calculated frame of both runs.
    var seen = new HashSet<string>();
    System.Action<EventOnFrameCalculated, IDeterministicGame> onFrame = (e, g) => {
      // The round's first frame runs while its world is made.
      var local = Game.Current.References.Play.World?.LocalComponents;
      // This is null while the world is still being built, during the round's first frame.
      if (local == null) return;
      var f = ((QuantumGame)g).Frames.Current;
      // An icicle hit uses the box of the death trigger.
      var icicle = new Quantum.Collider2D { Extends = GameSettings.Instance.IcicleSettings.DeathTrigger.BoxExtents };
      for (var bullets = f.GetAllBullets(); bullets.Next();) {
        // A bullet with no wall bounces left that is beyond |x| = 11 has reached the far wall.
        if (bullets.Current->BulletComponent.WallBounceLeft == 0 && FPMath.Abs(bullets.Current->Transform2D.Position.X) > 11) seen.Add("wall");
        // A trail has at least two points.
        if (local.GetLocalBullet(bullets.Current->EntityRef).Reference?.LineRenderers[0].positionCount >= 2) seen.Add("trail");
      }
      for (var players = f.GetAllPlayers(); players.Next();) {
        var player = players.Current;
        if (player->SlowmotionCircle.IsActive) seen.Add("slow motion");
        seen.Add(local.GetPlayerInstance(player->EntityRef).Character?.SkeletonAnimation.Skeleton.Skin.Name);
        // The player died on this very frame.
        var killed = player->PlayerDeath.State == DeathState.Dead && player->PlayerDeath.LastStateChange == f.Global->Time.Time;
        for (var icicles = f.GetAllIcicles(); icicles.Next();)
          if (killed && icicles.Current->Fields.State == IcicleState.Falling && Quantum.Retimed.Util.PhysicsUtil.ColliderOverlap(icicles.Current->Transform2D, icicle, player->Transform2D, player->PlayerHitbox.Trigger)) seen.Add("icicle");
        // A step of the run cycle: its effect at the feet of a running player, on no landing.
        for (var effects = f.GetAllSlowmotionParticleEffects(); effects.Next();)
          if (effects.Current->LocalTime.Time == 0 && effects.Current->Transform2D.Position == Quantum.Retimed.Systems.PlayerSystem.Feet(player) && player->PlayerAnimation.Current.Type == CharacterAnimationType.Run && player->PlayerMovement.Contact.LandingSpeed == 0) seen.Add("step");
      }
      for (var flyers = f.GetAllFlyers(); flyers.Next();)
        if (flyers.Current->Fields.State == FlyerState.Search) seen.Add(flyers.Current->Fields.Target.Y < 0 ? "search below the floor" : "search");
      if (f.GetAllJumpers().Next()) seen.Add("jumper");
      if (f.GetAllWalkers().Next()) seen.Add("walker");
      if (f.GetAllBombs().Next()) seen.Add("bomb");
    };
    // The handler is removed in finally, so a failed run leaves no handler behind for other tests.
    EventOnFrameCalculated.OnRaisedFromGame += onFrame;
    try {
      // The versus start runs first, then story mode.
      foreach (var story in new[] { false, true }) {
        UserSettings.StoryModeOnly = story;
        StartTests.Run(40, () => { });
      }
    } finally {
      EventOnFrameCalculated.OnRaisedFromGame -= onFrame;
      // Story mode is reset because it is a static setting shared by the tests.
      UserSettings.StoryModeOnly = false;
    }
    // Every listed tag must be seen; the two blue subskin names come from the skins the players
    // chose.
    Assert.Superset(new HashSet<string> { "wall", "trail", "slow motion", "blue_a", "blue_b", "icicle", "step", "search", "jumper", "walker", "bomb" }, seen);
    Assert.DoesNotContain("search below the floor", seen);
  }
}
