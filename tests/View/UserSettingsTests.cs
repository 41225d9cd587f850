using System;
using System.IO;
using Quantum.Retimed.Assets;
using UnityEngine;
using Xunit;

namespace Tests.View
{
  /// <summary>
  /// UserSettings is static, so every test that touches it runs in this one collection.
  /// </summary>
  [CollectionDefinition("UserSettings", DisableParallelization = true)]
  public class UserSettingsCollection { }

  [Collection("UserSettings")]
  public class UserSettingsTests : IDisposable
  {
    readonly string _folder = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"));

    public UserSettingsTests()
    {
      FileLocations.IniPath = Path.Combine(_folder, "Settings.ini");
      Game.Assets = ScriptableObject.CreateInstance<AssetsReferences>();
      Game.Assets.Mixer = new UnityEngine.Audio.AudioMixer();
    }

    public void Dispose()
    {
      if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    [Fact]
    public void InitWithoutIniWritesDefaultsAndScreen()
    {
      UserSettings.MasterVolume = .5f;
      UserSettings.Init();

      string ini = File.ReadAllText(FileLocations.IniPath);
      Assert.StartsWith("[Display]", ini);
      Assert.Contains("ScreenWidth=" + Screen.currentResolution.width, ini);
      Assert.Contains("MasterVolume=0.5", ini);
      Assert.Contains("[Audio]", ini);
      Assert.Equal(Screen.currentResolution.width, Screen.width);
      // Command-line settings are not saved.
      Assert.DoesNotContain("TournamentMode", ini);
      Assert.False(UserSettings.TournamentMode);
    }

    [Fact]
    public void ChangedIniIsReadBackAndBadLinesKeepValues()
    {
      UserSettings.ScreenWidth = 1280;
      UserSettings.FullScreen = true;
      Directory.CreateDirectory(_folder);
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
      Assert.Equal(1, QualitySettings.vSyncCount);
      Assert.Equal(600, Screen.height);
      Assert.Equal("de", I2.Loc.LocalizationManager.CurrentLanguageCode);
    }

    [Fact]
    public void UserSettingsOnlyRemovesByFlags()
    {
      var only = new GameObject("only").AddComponent<UserSettingsOnly>();
      only.UserSettings = new[] { "HideIngameUI", "StationaryCam" };
      UserSettings.HideIngameUI = false;
      UserSettings.StationaryCam = true;

      only.RemoveWhenSettingsSet = true;
      Assert.True(only.ShouldBeRemoved());
      only.RemoveWhenSettingsSet = false;
      Assert.False(only.ShouldBeRemoved());
      Assert.Contains("FullScreen", UserSettingsOnly.GetUserSettings());
    }

    [Fact]
    public void SeasonOfDateInsideRange()
    {
      var lunar = Array.Find(SeasonSettings.Seasons, s => s.Season == Season.Lunar).Range;
      var christmas = Array.Find(SeasonSettings.Seasons, s => s.Season == Season.Christmas).Range;

      Assert.True(lunar.IsInRange(new SeasonSettings.Date(1, 2)));
      Assert.False(lunar.IsInRange(new SeasonSettings.Date(7, 2)));
      // Christmas runs over the new year.
      Assert.True(christmas.IsInRange(new SeasonSettings.Date(24, 12)));
      Assert.True(christmas.IsInRange(new SeasonSettings.Date(6, 1)));
      Assert.False(christmas.IsInRange(new SeasonSettings.Date(7, 1)));
    }
  }
}
