/// <summary>
/// Text of small numbers without a new string each time; the HUD redraws them every frame.
/// </summary>
public static class IntExtensions
{
  const int CACHE_SIZE = 1024;
  static readonly string[] _cache = new string[CACHE_SIZE];

  public static string ToStringCached(this int value)
  {
    if (value < 0 || value >= CACHE_SIZE)
    {
      return value.ToString();
    }
    return _cache[value] ?? (_cache[value] = value.ToString());
  }
}
