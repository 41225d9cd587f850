/// <summary>
/// String helpers.
/// </summary>
public static class StringUtil
{
  /// <summary>
  /// Replaces only the first occurrence; the text stays as it is when the search is not found.
  /// </summary>
  public static string ReplaceFirst(string text, string search, string replace)
  {
    int index = text.IndexOf(search, System.StringComparison.Ordinal);
    return index < 0 ? text : text.Substring(0, index) + replace + text.Substring(index + search.Length);
  }
}
