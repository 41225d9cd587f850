/*
 * Tests view helpers that work on their own: season date ranges, the camera's 16:9 letterbox and
 * its UI scale, the experience bar, and a whole scripted run in which a device pauses the game,
 * changes a graphics setting and resumes. The letterbox test changes the global screen size and
 * restores it at the end. The scripted run checks the order of steps in the text that
 * StartTests.Run returns, as well as the saved ini.
 */
using System;
using System.IO;
using Quantum.Retimed.Assets;
using UnityEngine;
using Xunit;

namespace Tests.View
{
  public class ViewSettingsTests
  {
    [Fact]
    public void SeasonOfDateInsideRange()
    {
      // Date takes the day first and then the month, as the Christmas cases (24, 12) and (6, 1)
      // show.
      var lunar = Array.Find(SeasonSettings.Seasons, s => s.Season == Season.Lunar).Range;
      var christmas = Array.Find(SeasonSettings.Seasons, s => s.Season == Season.Christmas).Range;

      Assert.True(lunar.IsInRange(new SeasonSettings.Date(1, 2)));
      Assert.False(lunar.IsInRange(new SeasonSettings.Date(7, 2)));
      // Christmas runs over the new year.
      Assert.True(christmas.IsInRange(new SeasonSettings.Date(24, 12)));
      Assert.True(christmas.IsInRange(new SeasonSettings.Date(6, 1)));
      Assert.False(christmas.IsInRange(new SeasonSettings.Date(7, 1)));
    }

    [Fact]
    public void CameraIsLetterboxedTo16By9AndScalesTheUI()
    {
      // The screen size is global, so it is saved here and restored at the end.
      int width = Screen.width, height = Screen.height;
      // 800×600 is taller than 16:9: a 16:9 view 800 wide is 450 high, which is 450/600 = 0.75 of
      // the screen, centred at y = (1 − 0.75)/2 = 0.125.
      Screen.SetResolution(800, 600, false);
      var camera = new GameObject("camera").AddComponent<Camera>();
      // Adding the component is expected to set the rect at once.
      camera.gameObject.AddComponent<CameraAspectRatio>();
      Assert.Equal(0.75f, camera.rect.height, 3);
      Assert.Equal(0.125f, camera.rect.y, 3);
      // The scale matches the viewport width over 800: 800 gives 1 here, and 1600 gives 2 below.
      Assert.Equal(1f, OwnCanvasScaler.GlobalScaleFactor, 3);

      // 2400×900 is wider than 16:9: at a height of 900 the view is 1600 wide, so the width is
      // 1600/2400 = 2/3 and x = (1 − 2/3)/2 = 1/6.
      Screen.SetResolution(2400, 900, false);
      camera = new GameObject("camera").AddComponent<Camera>();
      camera.gameObject.AddComponent<CameraAspectRatio>();
      Assert.Equal(2f / 3f, camera.rect.width, 3);
      Assert.Equal(1f / 6f, camera.rect.x, 3);
      Assert.Equal(2f, OwnCanvasScaler.GlobalScaleFactor, 3);
      Screen.SetResolution(width, height, false);
    }

    [Fact]
    public void ExperienceShowsLevelAndProgressWithinIt()
    {
      var root = new GameObject("experience");
      var ui = root.AddComponent<ExperienceUI>();
      ui.FilledMask = root.AddComponent<UnityEngine.UI.Image>();
      ui.Score = new GameObject("score").AddComponent<TMPro.TextMeshProUGUI>();
      ui.Level = new GameObject("level").AddComponent<TMPro.TextMeshProUGUI>();
      ui.AdditionalScore = new GameObject("add").AddComponent<TMPro.TextMeshProUGUI>();
      ui.AdditionalScoreRoot = ui.AdditionalScore.gameObject;

      // 650 experience is expected to sit 50 into a level 300 wide, shown as level 3 with a fill
      // of 50/300 ≈ 0.1667; the gain of 20 shows as +20.
      ui.SetExperienceLevel(650, 20);
      Assert.Equal(50f / 300f, ui.FilledMask.fillAmount, 4);
      Assert.Equal("50/300", ui.Score.text);
      Assert.Equal("3", ui.Level.text);
      Assert.Equal("+20", ui.AdditionalScore.text);
      // A gain of zero hides the additional score.
      ui.SetExperienceLevel(650, 0);
      Assert.False(ui.AdditionalScoreRoot.activeSelf);
    }

    /// <summary>
    /// The example's device pauses the round at second 6.5, opens the graphics settings from the pause menu, turns
    /// VSync on, applies it (saved), goes back and resumes: the countdown runs and the round goes on.
    /// </summary>
    [Fact]
    public void TheExamplesDevicePausesChangesAGraphicSettingAndResumes()
    {
      // The run saves into its own temp ini, so the VSync write can be checked.
      FileLocations.IniPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Settings.ini");
      // The callback asserts that the main state is Play; the returned text is the run's step log.
      var text = StartTests.Run(14, () => Assert.Equal(Quantum.EGameState.Play, Game.Current.MainState.State));
      var at = 0;
      foreach (var step in new[] { "Paused by player 0", "Pause menu: Graphics", "Graphics settings: VSync on", "Graphics settings: back", "Resume countdown", "Resumed", "Shot" })
      {
        // Each search starts at the last match, so the steps must appear in this order.
        at = text.IndexOf(step, at);
        Assert.True(at >= 0, step);
      }
      Assert.Contains("VSync=True", File.ReadAllText(FileLocations.IniPath));
      Assert.Equal(1, QualitySettings.vSyncCount);
    }
  }
}
