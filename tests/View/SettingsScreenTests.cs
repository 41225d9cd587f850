using System;
using System.IO;
using Quantum;
using UnityEngine;
using Xunit;

namespace Tests.View
{
  [Collection("UserSettings")]
  public class SettingsScreenTests : IDisposable
  {
    readonly string _folder = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"));

    public SettingsScreenTests()
    {
      FileLocations.IniPath = Path.Combine(_folder, "Settings.ini");
    }

    public void Dispose()
    {
      if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    static T Add<T>(GameObject root) where T : Component
    {
      var child = new GameObject(typeof(T).Name);
      child.transform.SetParent(root.transform, false);
      return child.AddComponent<T>();
    }

    [Fact]
    public void GraphicChangeIsAppliedAndSavedOrRevertedOnExit()
    {
      var root = new GameObject("graphics");
      var screen = root.AddComponent<GraphicSettings>();
      screen.Fullscreen = Add<UIToggle>(root);
      screen.Resolution = Add<UISelection>(root);
      screen.VSync = Add<UIToggle>(root);
      screen.ApplyButton = Add<UIButton>(root);
      UserSettings.FullScreen = true;
      UserSettings.VSync = false;
      UserSettings.WriteInitFile();

      screen.StateEnter(EGameState.Settings, EGameState.GraphicsSettings);
      Assert.True(screen.Fullscreen.Value);
      Assert.True(screen.ApplyButton.Inactive);
      var resolution = GraphicSettings.GetDeduplicatedResolutions()[0];
      screen.OnResolutionChange(0);
      screen.OnFullscreenChange(false);
      Assert.False(screen.ApplyButton.Inactive);
      screen.ApplySettings();

      Assert.False(Screen.fullScreen);
      Assert.Equal(resolution.width, Screen.width);
      Assert.Contains("FullScreen=False", File.ReadAllText(FileLocations.IniPath));
      Assert.True(screen.ApplyButton.Inactive);

      // A change left unapplied is undone from the file when the screen is left.
      screen.OnVsyncChange(true);
      screen.StateExit(EGameState.GraphicsSettings, EGameState.Settings);
      Assert.False(UserSettings.VSync);
      Assert.False(root.activeSelf);
    }

    [Fact]
    public void GameplayScreenShowsClosestEntriesAndSavesOnExit()
    {
      var root = new GameObject("gameplay");
      var screen = root.AddComponent<GameplaySettings>();
      screen.RoundTimer = Add<UIToggle>(root);
      screen.FasterBullets = Add<UIToggle>(root);
      screen.FasterAmmunitionSpawn = Add<UIToggle>(root);
      screen.TimerLength = Add<UISelection>(root);
      screen.FasterBulletInitialDelay = Add<UISelection>(root);
      screen.FasterBulletSequentialDelay = Add<UISelection>(root);
      screen.BulletSpeedIncrease = Add<UISelection>(root);
      screen.AmmunitionSpawnInitialDelay = Add<UISelection>(root);
      screen.AmmunitionSpawnSequentialDelay = Add<UISelection>(root);
      screen.AmmunitionSpawnIncrease = Add<UISelection>(root);
      UserSettings.TimerLength = 11;
      UserSettings.BulletSpeedIncrease = 24;
      UserSettings.AmmunitionSpawnIncrease = 25;

      screen.StateEnter(EGameState.Settings, EGameState.GameplaySettings);
      Assert.Equal("10 min", screen.TimerLength.Items[screen.TimerLength.Index]);
      Assert.Equal("25 %", screen.BulletSpeedIncrease.Items[screen.BulletSpeedIncrease.Index]);
      Assert.Equal("25", screen.AmmunitionSpawnIncrease.Items[screen.AmmunitionSpawnIncrease.Index]);

      screen.RoundTimer.Value = true;
      screen.TimerLength.Index = 0;
      screen.StateExit(EGameState.GameplaySettings, EGameState.Settings);
      Assert.True(UserSettings.RoundTimer);
      Assert.Equal(2, UserSettings.TimerLength);
      Assert.Equal(25f, UserSettings.BulletSpeedIncrease);
      string ini = File.ReadAllText(FileLocations.IniPath);
      Assert.Contains("RoundTimer=True", ini);
      Assert.Contains("TimerLength=2", ini);

      screen.ResetGameplaySettings();
      Assert.False(screen.RoundTimer.Value);
      Assert.Equal(5, UserSettings.TimerLength);
    }
  }
}
