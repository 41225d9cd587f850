using System;
using Quantum.Retimed.Assets;
using Xunit;

namespace Tests.View
{
  public class SeasonSettingsTests
  {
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
