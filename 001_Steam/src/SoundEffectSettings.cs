/*
 * Audio settings asset grouping mixer groups, volumes, music tracks and per-sound settings for the
 * menus, endscreen, player, weapons, character selection and icicles. MainMenuTrack is not
 * serialized. OnEnable fills it from the serialized default or Christmas track according to
 * SeasonSettings.CurrentSeason, so it is set only after OnEnable has run.
 */
using Quantum;
using Quantum.Retimed.Assets;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Audio;

public class SoundEffectSettings : ScriptableObject
{
  public float MinTimeForRepeatedSound;
  public AudioMixerGroup SoundeffectGroup;
  public AudioMixerGroup EndscreenHeadsFirstRow;
  public AudioMixerGroup EndscreenHeadsOtherRows;
  public AudioMixerGroup MusicGroup;
  
  public float SlomotionBubbleStartVolume;
  public float SlomotionBubbleLoopVolume;
  
  [Header("Menu")]
  [System.NonSerialized]
  public MusicTrack MainMenuTrack;
  
  /// <summary>
  /// The two serialized candidates for MainMenuTrack, one of which OnEnable picks by season.
  /// </summary>
  [SerializeField]
  private MusicTrack _defaultMainMenuTrack;
  [SerializeField]
  private MusicTrack _christmasMainMenuTrack;

  public MusicTrack VictorTrack;
  public MusicTrack DefeatTrack;

  public MusicTrack EndscreenChampionshipPoints;
  public MusicTrack EndscreenFinalChampionshipPoints;

  public SoundEffectSetting MenuPreclick;
  public SoundEffectSetting MenuClick;
  public SoundEffectSetting MenuClickBlocked;
  public SoundEffectSetting MenuBack;
  public SoundEffectSetting MenuSwipe;
  public SoundEffectSetting MenuSelect;
  public SoundEffectSetting MenuSingleSliderTick;
  public SoundEffectSetting MenuSliderTick;

  public SoundEffectSetting CountdownBase;
  public SoundEffectSetting CountdownFinal;

  public SoundEffectSetting PlayerJumpFromAirship;

  public SoundEffectSetting PauseMenuOpen;
  public SoundEffectSetting PauseMenuClose;
  public SoundEffectSetting PauseMenuPlayerReady;
  public SoundEffectSetting PauseMenuPlayerDisconnect;
  public SoundEffectSetting PauseMenuPlayerReconnect;

  public SoundEffectSetting LevelSelectionSelectLevel;
  public SoundEffectSetting LevelSelectionChampionshipSelection;

  public SoundEffectSetting BOxCelebration;

  public SoundEffectSetting EndscreenSwipeSmall;
  public SoundEffectSetting EndscreenSwipeBigSwitch;
  public SoundEffectSetting EndscreenStar;
  public float EndscreenKilledHeadsVolume;
  public AudioClip[] EndscreenKilledHeads;

  [Header("Player")]
  public SoundEffectSetting PlayerRespawn;
  public SoundEffectSetting PlayerDash;
  public SoundEffectSetting PlayerAirJump;

  [Header("Weapon/Ammunition")]
  public SoundEffectSetting Shot;
  public SoundEffectSetting EmptyShot;
  public SoundEffectSetting BulletvBulletReflect;
  public SoundEffectSetting BulletvBulletDestroyAndReflect;
  public SoundEffectSetting BulletvBulletDestroy;
  public SoundEffectSetting AmmunitionPickup;
  public SoundEffectSetting AmmunitionRespawn;

  [Header("Character selection")]
  public SoundEffectSetting CharacterSelection;

  public SoundEffectSetting GateOpening;
  public SoundEffectSetting GateClosing;
  public SoundEffectSetting PipeTravel;

  [Header("Icicle")]
  public SoundEffectSetting IceLosen;
  public SoundEffectSetting IceDestroy;
  public SoundEffectSetting IceDrop;

  public void OnEnable()
  {
    // The season is fixed once by SeasonSettings' static constructor, so a running session keeps
    // its starting season even if the date changes.
    var season = SeasonSettings.CurrentSeason;
    
    switch (season)
    {
      case Season.Christmas:
        MainMenuTrack = _christmasMainMenuTrack;
        break;
      // Default and every other season, including Lunar, use the default track.
      case Season.Default:
      default:
        MainMenuTrack = _defaultMainMenuTrack;
        break;
    }
  }
}
