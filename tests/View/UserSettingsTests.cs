/*
 * Tests how UserSettings persists to its ini file and how the settings screens edit it. Each test
 * instance points FileLocations.IniPath at a fresh temp folder and puts an AssetsReferences with
 * an AudioMixer into Game.Assets, which settings code reads, and Dispose deletes the folder. The
 * tests cover creating the file when none exists, reading back a hand-edited file with bad and
 * miscased lines, the removal flag of UserSettingsOnly, applying and reverting on the graphics
 * screen through a GameStateMachine, and the gameplay screen snapping stored values to its nearest
 * entries and saving them on exit. UserSettings is static, so each test sets the values it depends
 * on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using EGameState = Quantum.EGameState;

namespace Tests.View
{
  public class UserSettingsTests : IDisposable
  {
    /// <summary>
    /// The GUID keeps runs from sharing a file, and the folder is not created here, so a test
    /// starts with no ini.
    /// </summary>
    readonly string _folder = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"));

    public UserSettingsTests()
    {
      // xUnit builds a new instance for each test, so every test gets its own path and mixer.
      FileLocations.IniPath = Path.Combine(_folder, "Settings.ini");
      Game.Assets = ScriptableObject.CreateInstance<AssetsReferences>();
      Game.Assets.Mixer = new UnityEngine.Audio.AudioMixer();
    }

    public void Dispose()
    {
      // Tests that never write leave no folder behind, hence the check; the recursive delete also
      // removes the ini.
      if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    [Fact]
    public void InitWithoutIniWritesTheScreenAndReadsItBack()
    {
      // With no file present, Init is expected to write one that holds the current screen
      // resolution.
      UserSettings.Init();
      string ini = File.ReadAllText(FileLocations.IniPath);
      Assert.Contains("ScreenWidth=" + Screen.currentResolution.width, ini);
      // Command-line settings are not saved.
      Assert.DoesNotContain("TournamentMode", ini);

      // A wrong value in memory must be replaced on the next Init by what the file holds.
      UserSettings.ScreenWidth = 1;
      UserSettings.Init();
      Assert.Equal(Screen.currentResolution.width, UserSettings.ScreenWidth);
    }

    [Fact]
    public void ChangedIniIsReadBackAndBadLinesKeepValues()
    {
      // These values must survive: ScreenWidth=abc does not parse, and FullScreen =false has a
      // space before the equals sign, so the test expects both lines to be skipped.
      UserSettings.ScreenWidth = 1280;
      UserSettings.FullScreen = true;
      Directory.CreateDirectory(_folder);
      // The lower-case screenheight key is still expected to be read, and Language is applied even
      // though it sits under the Audio section.
      File.WriteAllLines(FileLocations.IniPath, new[]
      {
        "[Display]", "ScreenWidth=abc", "FullScreen =false", "screenheight=600", "VSync=True",
        "", "[Audio]", "MasterVolume=0.25", "Language=de",
      });

      UserSettings.Init();

      Assert.Equal(1280, UserSettings.ScreenWidth);
      Assert.True(UserSettings.FullScreen);
      Assert.Equal(600, UserSettings.ScreenHeight);
      Assert.Equal(0.25f, UserSettings.MasterVolume);
      // Init applies the values as well as reading them: VSync sets vSyncCount, the height resizes
      // the screen and Language switches the localization.
      Assert.Equal(1, QualitySettings.vSyncCount);
      Assert.Equal(600, Screen.height);
      Assert.Equal("de", I2.Loc.LocalizationManager.CurrentLanguageCode);
    }

    [Fact]
    public void UserSettingsOnlyRemovesByFlags()
    {
      // With HideIngameUI false and StationaryCam true, the component is expected to be removed
      // only when RemoveWhenSettingsSet is true.
      var only = new GameObject("only").AddComponent<UserSettingsOnly>();
      only.UserSettings = new[] { "HideIngameUI", "StationaryCam" };
      UserSettings.HideIngameUI = false;
      UserSettings.StationaryCam = true;

      only.RemoveWhenSettingsSet = true;
      Assert.True(only.ShouldBeRemoved());
      only.RemoveWhenSettingsSet = false;
      Assert.False(only.ShouldBeRemoved());
      // GetUserSettings lists the setting names a UserSettingsOnly can refer to.
      Assert.Contains("FullScreen", UserSettingsOnly.GetUserSettings());
    }

    /// <summary>
    /// Each widget goes on its own child of root, so the screen's references point at separate
    /// objects.
    /// </summary>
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
      // The root starts inactive, and the state machine is expected to activate it only for
      // GraphicsSettings.
      root.SetActive(false);
      var screen = root.AddComponent<GraphicSettings>();
      screen.Fullscreen = Add<UIToggle>(root);
      screen.Resolution = Add<UISelection>(root);
      screen.VSync = Add<UIToggle>(root);
      screen.ApplyButton = Add<UIButton>(root);
      UserSettings.FullScreen = true;
      UserSettings.VSync = false;
      // Writing the file first gives the revert step at the end a saved state to reload.
      UserSettings.WriteInitFile();

      var states = new GameStateMachine();
      states.Add(screen);
      states.Push(EGameState.Settings);
      // Settings alone does not show the graphics screen.
      Assert.False(root.activeSelf);
      states.Push(EGameState.GraphicsSettings);
      Assert.True(root.activeSelf);
      Assert.True(screen.Fullscreen.Value);
      // Apply stays inactive until something has changed.
      Assert.True(screen.ApplyButton.Inactive);
      // Entry 0 of the deduplicated list is what OnResolutionChange(0) picks; it is kept to
      // compare the screen width after applying.
      var resolution = GraphicSettings.GetDeduplicatedResolutions()[0];
      screen.OnResolutionChange(0);
      screen.OnFullscreenChange(false);
      Assert.False(screen.ApplyButton.Inactive);
      // Applying is expected to change the screen, write the file and make Apply inactive again.
      screen.ApplySettings();

      Assert.False(Screen.fullScreen);
      Assert.Equal(resolution.width, Screen.width);
      Assert.Contains("FullScreen=False", File.ReadAllText(FileLocations.IniPath));
      Assert.True(screen.ApplyButton.Inactive);

      // A change left unapplied is undone from the file when the screen is left.
      screen.OnVsyncChange(true);
      // Leaving GraphicsSettings reloads the saved file, so VSync goes back to false, and hides
      // the root.
      states.Pop();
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
      // These values fall between entries: 11 is expected to show as 10 min and 24 as 25 %, while
      // 25 matches its entry exactly.
      UserSettings.TimerLength = 11;
      UserSettings.BulletSpeedIncrease = 24;
      UserSettings.AmmunitionSpawnIncrease = 25;

      // StateEnter is called directly, without a state machine.
      screen.StateEnter(EGameState.Settings, EGameState.GameplaySettings);
      Assert.Equal("10 min", screen.TimerLength.Items[screen.TimerLength.Index]);
      Assert.Equal("25 %", screen.BulletSpeedIncrease.Items[screen.BulletSpeedIncrease.Index]);
      Assert.Equal("25", screen.AmmunitionSpawnIncrease.Items[screen.AmmunitionSpawnIncrease.Index]);

      screen.RoundTimer.Value = true;
      // Index 0 of the timer list is expected to be stored as TimerLength 2 on exit.
      screen.TimerLength.Index = 0;
      screen.StateExit(EGameState.GameplaySettings, EGameState.Settings);
      Assert.True(UserSettings.RoundTimer);
      Assert.Equal(2, UserSettings.TimerLength);
      // Exit writes back the shown entries, so the 24 set above is saved as the snapped 25.
      Assert.Equal(25f, UserSettings.BulletSpeedIncrease);
      string ini = File.ReadAllText(FileLocations.IniPath);
      Assert.Contains("RoundTimer=True", ini);
      Assert.Contains("TimerLength=2", ini);

      // Reset is expected to turn the round timer off and set TimerLength back to 5.
      screen.ResetGameplaySettings();
      Assert.False(screen.RoundTimer.Value);
      Assert.Equal(5, UserSettings.TimerLength);
    }
  }
}
