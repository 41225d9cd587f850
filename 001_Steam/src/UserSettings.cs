/*
 * Keeps game settings in static fields and uses attributes to mark their source. CommandLine
 * fields are set from "name=value" program arguments, and InitSetting fields are read from and
 * written to an ini file, where InitHeader adds a section line. Init reads the arguments first,
 * then the ini file, then applies graphics, audio and language. Both sources go through
 * TryAssignValue, which finds a field by name, ignoring case, and parses the text by the field's
 * type. WriteInitFile emits the values in the same text forms TryParseValue reads back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Quantum;
using Quantum.Retimed.Assets;
using UnityEngine;

public static class UserSettings
{
  public class CommandLineAttribute : Attribute { }
  public class InitSettingAttribute : Attribute { }
  /// <summary>
  /// The header name is written as a "[Name]" line just before the field that carries it. The
  /// reader skips such lines.
  /// </summary>
  public class InitHeaderAttribute : Attribute
  {
    public string Name;

    public InitHeaderAttribute(string name)
    {
      Name = name;
    }
  }

  [CommandLine]
  public static bool PreserveReplays = false;

  /// <summary>A replay file to play at the start instead of a round.</summary>
  [CommandLine]
  public static string Replay = "";

  [CommandLine]
  public static bool TournamentMode = false;

  [CommandLine]
  public static TeamMode TeamMode = TeamMode.FreeForAll;

  [CommandLine]
  public static RoundMode RoundMode = RoundMode.Single;

  [CommandLine]
  public static int BoxTargetRoundWins = 0;

  [CommandLine]
  public static bool ExhibitionMode = false;

  [CommandLine]
  public static bool StoryModeOnly = false;

  [CommandLine]
  public static bool HideIngameUI = false;

  [CommandLine]
  public static bool StationaryCam = false;

  [CommandLine]
  public static bool FollowFirstPlayer = false;

  [CommandLine]
  public static int TextureQuality = 0;

  [CommandLine]
  public static bool ForceMouseCursorVisible = false;

  [InitHeader("Display")]
  [InitSetting] public static bool FullScreen = true;
  [InitSetting] public static int ScreenWidth = 1920;
  [InitSetting] public static int ScreenHeight = 1080;
  [InitSetting] public static bool VSync = false;
  [InitSetting] public static bool ShowFPS = true;
  [InitSetting] public static bool ShowPing = true;

  [InitHeader("Audio")]
  [InitSetting] public static float MasterVolume = .5f;
  [InitSetting] public static float MusicVolume = 1.0f;
  [InitSetting] public static float SFXVolume = 1.0f;

  [InitHeader("Controls")]
  [InitSetting] public static float MouseSensitivity = 0.5f;
  [InitSetting] public static bool DashInAimDirection = true;

  [InitHeader("Gameplay")]
  [InitSetting] public static bool RoundTimer = false;
  [InitSetting] public static int TimerLength = 5;
  [InitSetting] public static bool FasterBullets = false;
  [InitSetting] public static int FasterBulletInitialDelay = 3;
  [InitSetting] public static int FasterBulletSequentialDelay = 60;
  [InitSetting] public static float BulletSpeedIncrease= 25;
  [InitSetting] public static bool FasterAmmunitionSpawn = false;
  [InitSetting] public static int AmmunitionSpawnInitiaDelay = 3;
  [InitSetting] public static int AmmunitionSpawnSequentialDelay = 60;
  [InitSetting] public static float AmmunitionSpawnIncrease = 25;

  [InitHeader("Language")]
  [InitSetting] public static string Language = I2.Loc.LocalizationManager.CurrentLanguageCode;

  [InitHeader("Online")]
  [InitSetting] public static EMatchType MatchType;
  public static void Init()
  {
    // Arguments are read first because ApplyGraphicSettings, called at the end of
    // InitInitSettings, also applies the command-line TextureQuality.
    InitCommandLineArgs();
    InitInitSettings();
  }

  /// <summary>
  /// Init method for init server settings
  /// </summary>
  private static void InitInitSettings()
  {
    // Without an ini file, the display values come from the current screen and quality state, and
    // a file is written with them plus the field defaults.
    if (!IOUtil.FileExists(FileLocations.IniPath))
    {
      // If ini file does not exist init with default
      FullScreen = Screen.fullScreen;
      ScreenWidth = Screen.currentResolution.width;
      ScreenHeight = Screen.currentResolution.height;
      VSync = QualitySettings.vSyncCount > 0;
      WriteInitFile();
    }
    else
    {
      ReadInitFile(); // Just read in file to load values from it
    }

    // Settings are applied whether they were just written or read from the file.
    ApplyGraphicSettings();
    ApplyAudioSettings();
    ApplyLanguageSettings();
  }

  public static void ApplyGraphicSettings()
  {
    QualitySettings.vSyncCount = VSync ? 1 : 0;
    Screen.SetResolution(ScreenWidth, ScreenHeight, FullScreen);
    // A limit of 0 uses full-size textures, and each higher step halves the texture resolution.
    QualitySettings.masterTextureLimit = TextureQuality;
  }

  public static void ApplyAudioSettings()
  {
    // Volumes are kept linear, for example 0.5, and are converted to decibels because the mixer's
    // exposed parameters take decibel values.
    Game.Assets.Mixer.SetFloat("MasterVolume", SoundUtil.LinearToDecibel(MasterVolume));
    Game.Assets.Mixer.SetFloat("MusicVolume", SoundUtil.LinearToDecibel(MusicVolume));
    Game.Assets.Mixer.SetFloat("SFXVolume", SoundUtil.LinearToDecibel(SFXVolume));
  }

  public static void ApplyLanguageSettings()
  {
    I2.Loc.LocalizationManager.CurrentLanguageCode = Language;
  }

  public static void WriteInitFile()
  {
    StringBuilder builder = new StringBuilder();

    var initSettingFields = ReflectionUtil.GetStaticFieldsWithAttribute(typeof(UserSettings), typeof(InitSettingAttribute));

    for (int i = 0; i < initSettingFields.Count; i++)
    {
      var field = initSettingFields[i];

      if (Attribute.IsDefined(field, typeof(InitHeaderAttribute)))
      {
        InitHeaderAttribute header = (InitHeaderAttribute)Attribute.GetCustomAttribute(field, typeof(InitHeaderAttribute));

        // Writes a blank line between sections, but not before the first one.
        if (i > 0)
        {
          builder.AppendLine();
        }

        builder.AppendLine("[" + header.Name + "]");
      }

      if (field.FieldType == typeof(float))
      {
        // Floats use the invariant culture, so 0.5 is written "0.5" and not "0,5", which matches
        // the invariant parse in TryParseValue.
        builder.AppendLine(field.Name + "=" + ((float)field.GetValue(null)).ToString("G", CultureInfo.InvariantCulture));
      }
      else if (field.FieldType.IsEnum)
      {
        // Enums are written as integers because TryParseValue reads enums through Int32 parsing.
        builder.AppendLine(field.Name + "=" + ((int)field.GetValue(null)).ToString()); 
      }
      else
      {
        // Bools become "True" or "False", which Boolean.TryParse accepts. Strings are written as
        // they are.
        builder.AppendLine(field.Name + "=" + field.GetValue(null).ToString());
      }
    }

    IOUtil.TryWriteAllText(FileLocations.IniPath, builder.ToString());
  }

  public static void ReadInitFile()
  {
    string[] lines;

    // If the file can't be read, every field keeps its current value.
    if (IOUtil.TryReadAllLines(out lines, FileLocations.IniPath))
    {
      var initSettingFields = ReflectionUtil.GetStaticFieldsWithAttribute(typeof(UserSettings), typeof(InitSettingAttribute));

      // Trim whitespace and then split command in two
      for (int i = 0; i < lines.Length; i++)
      {
        string trimmed = lines[i].Trim();

        // Ignore empty & Category lines
        if (string.IsNullOrEmpty(trimmed) || trimmed[0] == '[') continue;

        // Lines with an unknown name or a value that doesn't parse are skipped silently.
        TryAssignValue(initSettingFields, trimmed);
      }
    }
  }

  private static void InitCommandLineArgs()
  {
    string[] args = Environment.GetCommandLineArgs();
    var commandLineFields = ReflectionUtil.GetStaticFieldsWithAttribute(typeof(UserSettings), typeof(CommandLineAttribute));
    
    // Skip first line, which is the executable
    for (int i = 1; i < args.Length; i++)
    {
      // An argument without '=' or with an unknown name changes nothing. "TeamMode=1" sets the
      // enum member with value 1.
      TryAssignValue(commandLineFields, args[i]);
    }
  }

  private static bool TryAssignValue(List<FieldInfo> fields, string command)
  {
    int euqalsIndex = command.IndexOf('=');

    // Requires a name before the first '='. "=x" is ignored, and only the first '=' splits the
    // text, so "ScreenWidth=2560" gives the name ScreenWidth and the value "2560".
    if (euqalsIndex > 0)
    {
      string fieldName = command.Substring(0, euqalsIndex);

      // Names match without regard to case, so "vsync=true" sets VSync.
      var field = fields.Find((f) => { return string.Compare(f.Name, fieldName, true) == 0; });

      if (field != null)
      {
        string stringValue = command.Substring(euqalsIndex + 1);

        // When parsing fails, the field keeps its previous value.
        if (TryParseValue(field.FieldType, stringValue, out object value))
        {
          field.SetValue(null, value);
          return true;
        }
      }
    }

    return false;
  }

  private static bool TryParseValue(Type type, string stringValue, out object value)
  {
    bool success = false;
    value = null;

    // Fix null or evaluate with type
    if (type == typeof(int) || type.IsEnum)
    {
      // Enum.ToObject does not check that the number is a defined member, so any integer is
      // accepted for an enum field.
      success = Int32.TryParse(stringValue, out int parsedValue);
      value = type.IsEnum ? Enum.ToObject(type, parsedValue) : parsedValue;
    }
    else if (type == typeof(float))
    {
      success = Single.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out float parsedValue);
      value = parsedValue;
    }
    else if (type == typeof(bool))
    {
      // Only "true" or "false" parse, in any letter case, so "1" is rejected.
      success = Boolean.TryParse(stringValue, out bool parsedValue);
      value = parsedValue;
    }
    else if (type == typeof(string))
    {
      success = true;
      value = stringValue;
    }
    else
    {
      // A field of any other type can't be set from text. It is left unchanged, and an error is
      // logged.
      Debug.LogErrorFormat("Unsupported parse type {0}", type);
    }

    return success;
  }
}
