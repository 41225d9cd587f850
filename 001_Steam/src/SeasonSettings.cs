/*
 * Picks the current season once, in the static constructor, from the local day and month. Dates
 * compare by month and then by day, with no year, and a season's range may wrap past the end of
 * the year. Seasons are checked in order, a later match overwrites an earlier one, and the result
 * is Default when none match.
 */
using System;
using Quantum.Retimed.Assets;

public static class SeasonSettings
{
  public struct Date
  {
    public int Day;
    public int Month;

    public Date(int day, int month)
    {
      this.Day = day;
      this.Month = month;
    }

    public static bool operator >(Date a, Date b)
    {
      return a.Month != b.Month ? a.Month > b.Month : a.Day > b.Day;
    }

    public static bool operator <(Date a, Date b)
    {
      return a.Month != b.Month ? a.Month < b.Month : a.Day < b.Day;
    }

    public static bool operator >=(Date a, Date b)
    {
      return a.Month != b.Month ? a.Month > b.Month : a.Day >= b.Day;
    }

    public static bool operator <=(Date a, Date b)
    {
      return a.Month != b.Month ? a.Month < b.Month : a.Day <= b.Day;
    }
  }

  public struct DateRange
  {
    public Date StartDate;
    public Date EndDate;

    public DateRange(int startDay, int startMonth, int endDay, int endMonth)
    {
      this.StartDate = new Date(startDay, startMonth);
      this.EndDate = new Date(endDay, endMonth);
    }

    public bool IsInRange(Date date)
    {
      // A range whose start comes before its end holds every date between them, both ends
      // included.
      if (this.StartDate < this.EndDate && this.StartDate <= date && date <= this.EndDate)
      {
        return true;
      }

      // A wrapping range such as 1 Dec to 6 Jan holds dates on or after the start or on or before
      // the end. So 3 Jan and 15 Dec match, but 10 Jan does not.
      if (this.EndDate < this.StartDate && (this.StartDate <= date || this.EndDate >= date))
      {
        return true;
      }

      // A range whose start equals its end matches no date, not even that day.
      return false;
    }
  }

  public class SeasonSetting
  {
    public Season Season;
    public DateRange Range;
  }

  public static readonly SeasonSetting[] Seasons =
  {
    new SeasonSetting() {Season = Season.Christmas, Range = new DateRange(1, 12, 6, 1)},
    new SeasonSetting() {Season = Season.Lunar, Range = new DateRange(23, 1, 6, 2)},
  };

  public static readonly Season CurrentSeason;

  static SeasonSettings()
  {
    Date current = new Date(DateTime.Now.Day, DateTime.Now.Month);
    CurrentSeason = Season.Default;
    for (int i = 0; i < Seasons.Length; i++)
    {
      var season = Seasons[i];
      if (season.Range.IsInRange(current))
      {
        CurrentSeason = season.Season;
      }
    }
  }
}
