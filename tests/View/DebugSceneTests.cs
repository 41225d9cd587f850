/*
 * Tests view-side code under Unity. It covers debug scenes for collision, rotation and ray casts,
 * camera shake in the running main scene, serializing a joined player, the gameplay-selection
 * labels, the round-end analytics report and the collider bake tool. Scene creates a new
 * GameObject holding only the component, with its defaults. Saved instantiates a copy of the
 * resource stored as "Scenes/" plus the type name. Update calls the component's Update through
 * reflection, as the engine would each frame.
 */
using System.Reflection;
using Photon.Deterministic;
using EGameState = Quantum.EGameState;
using EventRoundEnd = Quantum.EventRoundEnd;
using Quantum.Retimed.Assets;
using Quantum.States;
using Steam;
using UnityEngine;
using Xunit;

namespace Tests.View
{
  public class DebugSceneTests
  {
    static T Scene<T>() where T : MonoBehaviour => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// The resource must be named after the component type, because the type name forms its path.
    /// </summary>
    static T Saved<T>() where T : MonoBehaviour => Object.Instantiate((T)Resources.Load("Scenes/" + typeof(T).Name, typeof(T)));

    /// <summary>
    /// The binding flags find Update whether it is public or not.
    /// </summary>
    static void Update(MonoBehaviour scene) =>
      scene.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(scene, null);

    [Fact]
    public void CircleAgainstTheColliderTriangle()
    {
      // The saved scene's triangle is (0, 0), (0, 2), (2, 0), its circle at (0.5, 0.5).
      var scene = Saved<IntersectLineTriangleTest>();
      // The circle centre at (0.5, 0.5) lies inside the triangle.
      scene.Update();
      Assert.True(scene.Collided);
      scene.CircleCenter.position = new Vector3(2, 2);
      scene.Update();
      Assert.False(scene.Collided);
      // The edge x + y = 2 is about 0.71 away from (1.5, 1.5).
      scene.CircleCenter.position = new Vector3(1.5f, 1.5f);
      // A radius of 0.8 exceeds the 0.71 distance, so the circle reaches the edge.
      scene.Radius = 0.8f;
      scene.Update();
      Assert.True(scene.Collided);
    }

    [Fact]
    public void RotationFromAngleAndBackFromDirection()
    {
      var scene = Scene<RotationTest>();
      scene.Angle = 90;
      // An angle of 90 degrees gives direction (0, 1) and a z rotation of 90.
      Update(scene);
      Assert.Equal(0f, scene.Direction.x, 4);
      Assert.Equal(1f, scene.Direction.y, 4);
      Assert.Equal(90f, scene.transform.eulerAngles.z, 3);

      // In direction mode the angle is derived from Direction instead.
      scene.input = RotationTest.Input.Direciton;
      scene.Direction = new Vector2(-1, 0);
      Update(scene);
      // (-1, 0) can come out as 180 or -180 degrees, hence Abs, while the transform's euler angle
      // is 180.
      Assert.Equal(180f, Mathf.Abs(scene.Angle), 3);
      Assert.Equal(180f, scene.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void BubbleRaysStopAtTheSavedWall()
    {
      var scene = Saved<BubbleTest>();
      // Away from other tests' colliders; the wall (x 1 to 2 from the bubble, y -2 to 2) moves along.
      scene.transform.position = new Vector3(1000, 0);
      Update(scene);
      // Of the 8 rays (Radius 2), the one along x stops at the wall, the diagonal one at its corner distance.
      var rim = scene.Mesh.mesh.vertices;
      // Rim 1 is the ray along x, stopped by the wall at 1. Rim 2 is the diagonal, stopped at the
      // wall's corner (1, 1), a distance of 1.4142. Rims 3 and 5 miss the wall and keep the full
      // radius of 2.
      Assert.Equal(1f, rim[1].magnitude, 3);
      Assert.Equal(1.4142f, rim[2].magnitude, 3);
      Assert.Equal(2f, rim[3].magnitude, 3);
      Assert.Equal(2f, rim[5].magnitude, 3);
    }

    [Fact]
    public void APlayerDeathShakesTheCameraDuringTheShakesTime()
    {
      // Starts the main scene. The finally block pops its state and clears the start-up state so
      // later tests begin clean.
      Program.MainScene();
      try
      {
        Program.Run(0.5f);
        var world = Game.Current.References.CharacterSelection.World;
        // The death event is raised from the character selection world's own game, so that world
        // reacts to it.
        Quantum.EventOnPlayerDied.OnRaisedFromGame(new Quantum.EventOnPlayerDied(), world.QuantumGame);
        Program.Run(0.2f);
        // At 0.2 s after the death the camera is offset.
        Assert.True(world.ShakeOffset.magnitude > 0.01f);
        Program.Run(0.4f);
        // At 0.6 s the shake is over and the offset is exactly zero.
        Assert.True(world.ShakeOffset == Vector3.zero);
      }
      finally
      {
        Game.Current.MainState.Pop();
        StartTests.Clear();
      }
    }

    [Fact]
    public void JoinedPlayerRoundTripsThroughBitStream()
    {
      var player = new JoinedPlayer { SteamID = 76561198000000001UL, UserID = "user", DeviceID = 2, Name = "Ann", PlaceHolderImageIndex = 5, IsLocal = true };
      var stream = new BitStream(8) { Writing = true };
      player.Serialize(stream);
      var read = new JoinedPlayer();
      read.Serialize(new BitStream(stream.ToArray()));
      Assert.Equal((player.SteamID, player.UserID, player.DeviceID, player.Name, player.PlaceHolderImageIndex),
                   (read.SteamID, read.UserID, read.DeviceID, read.Name, read.PlaceHolderImageIndex));
      // IsLocal is not carried through the stream, so the read copy has its default of false.
      Assert.False(read.IsLocal);
    }

    [Fact]
    public void GameplaySelectionShowsTheStagesReached()
    {
      I2.Loc.Localize Label() => new GameObject("label").AddComponent<I2.Loc.Localize>();
      var ui = new GameplaySelectionUIReferences { Root = new GameObject("root"), OnlineModeText = Label(), RoundModeText = Label(), BOXText = Label() };
      // Quick play shows the root and its term, and the round-mode label stays hidden.
      ui.OnGameplaySelectionUpdate(new GameplaySelection { State = EGameState.QuickPlay, RoundMode = RoundMode.BOx });
      Assert.True(ui.Root.activeSelf);
      Assert.Equal("Menu/QuickPlay", ui.OnlineModeText.Term);
      Assert.False(ui.RoundModeText.gameObject.activeSelf);

      ui.OnGameplaySelectionUpdate(new GameplaySelection { State = EGameState.TeamModeSelection, RoundMode = RoundMode.BOx, BOxTargetRoundWins = 2 });
      Assert.Equal("Menu/PrivateMatch", ui.OnlineModeText.Term);
      Assert.Equal("Menu/Tournament", ui.RoundModeText.Term);
      Assert.True(ui.BOXText.gameObject.activeSelf);
      // A target of 2 round wins is shown as best of three (2 × 2 − 1 = 3).
      Assert.Equal("Menu/BO3", ui.BOXText.Term);

      ui.OnGameplaySelectionUpdate(new GameplaySelection { State = EGameState.OnlineLobby, RoundMode = RoundMode.Story });
      // In the online lobby the whole root is hidden, yet the round-mode label is still updated,
      // here to singleplayer for Story.
      Assert.False(ui.Root.activeSelf);
      Assert.Equal("Menu/Singleplayer", ui.RoundModeText.Term);
    }

    [Fact]
    public void AnalyticsReportsTheRoundWhenItsRoundEnds()
    {
      var play = Scene<PlayState>();
      // The world is created without running its constructor, so only the fields set below hold
      // values.
      play.World = (QuantumWorld)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(QuantumWorld));
      play.World.QuantumGame = new QuantumGame(new QuantumGameCallbacks());
      play.World.Settings = new RoundSettings { PlayerCount = 3, TeamMode = TeamMode.Team };
      // Init runs only after World, its game and its settings are in place.
      play.Init();
      // Another game's round end is not this round's.
      EventRoundEnd.OnRaisedFromGame(new EventRoundEnd(), new QuantumGame(new QuantumGameCallbacks()));
      EventRoundEnd.OnRaisedFromGame(new EventRoundEnd(), play.World.QuantumGame);
      var reports = UnityEngine.Analytics.Analytics.Events.FindAll(e => e.Name == "round_end" && (int)e.Data["player_count"] == 3);
      // Exactly one round_end report with 3 players shows that the other game's round end produced
      // none.
      Assert.Single(reports);
      Assert.Equal(TeamMode.Team, reports[0].Data["vs_mode"]);
    }
  
    [Fact]
    public void ColliderBakeWritesHitBoxesAndDeathBoxesIntoTheSkinSettings()
    {
      var tool = Saved<ExtractPlayerColliderInfo>();
      var skin = new CharacterSkinSetting { AnimationSettings = new Quantum.Retimed.Assets.CharacterAnimationSettings() };
      tool.GameSettings = ScriptableObject.CreateInstance<GameSettingsScriptableObject>();
      tool.GameSettings.CharacterSkinSettings = new[] { ScriptableObject.CreateInstance<CharacterSkinSettingAsset>() };
      tool.GameSettings.CharacterSkinSettings[0].Value = skin;
      // The bake enumerator is driven to completion synchronously by calling MoveNext until it
      // ends.
      for (var bake = tool.ExecuteBackeAsync(); bake.MoveNext();) { }

      // The saved hit box is the part's outline with a notch at the top, which is left out, the flipped one its mirror; the part's mesh spans x -0.5..0.5, y 0..2, so its
      // death box has half sizes 0.5 and 1 around (0, 1).
      Assert.Equal(4, skin.Colliders[0].Vertices.Length);
      Assert.Equal(-skin.Colliders[0].Vertices[1].X, skin.FlippedColliders[0].Vertices[1].X);
      var frames = skin.AnimationSettings.Animations[0].Frames;
      Assert.Equal(2, frames.Length);
      var box = frames[1].SubskinDeathColliders[0].Collider[0];
      Assert.Equal((0f, 1f), (box.Position.X.AsFloat, box.Position.Y.AsFloat));
      // The sum 1.5 and the product 0.5 pin the half sizes to 0.5 and 1 without fixing which axis
      // holds which.
      Assert.Equal(1.5f, box.Extends.X.AsFloat + box.Extends.Y.AsFloat, 3);
      Assert.Equal(0.5f, box.Extends.X.AsFloat * box.Extends.Y.AsFloat, 3);
    }
  }
}
