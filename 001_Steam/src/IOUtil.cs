using System;
using System.IO;
using UnityEngine;

/// <summary>
/// File access that reports failure by its return value instead of throwing.
/// </summary>
public static class IOUtil
{
  public static bool FileExists(string path)
  {
    return File.Exists(path);
  }

  /// <summary>
  /// Creates the file's folder when it is missing.
  /// </summary>
  public static bool TryWriteAllText(string path, string text)
  {
    try
    {
      string directory = Path.GetDirectoryName(Path.GetFullPath(path));
      Directory.CreateDirectory(directory);
      File.WriteAllText(path, text);
      return true;
    }
    catch (Exception e)
    {
      Debug.LogWarning("Could not write " + path + ": " + e.Message);
      return false;
    }
  }

  public static bool TryReadAllLines(out string[] lines, string path)
  {
    try
    {
      lines = File.ReadAllLines(path);
      return true;
    }
    catch (Exception e)
    {
      Debug.LogWarning("Could not read " + path + ": " + e.Message);
      lines = null;
      return false;
    }
  }
}
