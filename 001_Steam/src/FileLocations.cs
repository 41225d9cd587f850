using System.IO;

/// <summary>
/// Where the game keeps its files. The settings file lies in the working folder; a host or a test
/// may point IniPath elsewhere before UserSettings.Init. Kept replays go into a folder next to it.
/// </summary>
public static class FileLocations
{
  public static string IniPath = Path.Combine(Directory.GetCurrentDirectory(), "Settings.ini");
  public static string ReplayFolder => Path.Combine(Path.GetDirectoryName(IniPath), "Replays");
}
