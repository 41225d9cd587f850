using System.IO;

/// <summary>
/// Where the game keeps its files. The settings file lies in the working folder; a host or a test
/// may point IniPath elsewhere before UserSettings.Init.
/// </summary>
public static class FileLocations
{
  public static string IniPath = Path.Combine(Directory.GetCurrentDirectory(), "Settings.ini");
}
