/*
 * UI settings asset with two serializable groups, one for level selection and one for the
 * endscreen, plus controller button sprites. The groups hold plain timing, position, size, color
 * and easing values with no logic.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class UISettings : ScriptableObject
{
  [System.Serializable]
  public struct LevelSelectionSettings
  {
    /// <summary>
    /// Championship levels are placed from a first position plus an offset, alongside enter, hover,
    /// swap and input delays.
    /// </summary>
    public Vector2 FirstChampionshipLevelPosition;
    public Vector2 ChampionshipLevelOffset;
    public float InitialEnterDelay;
    public float SubsequentEnterDelay;
    public float HoverDelay;
    public float SelectionSwapDelay;
    public float InputActivationDelay;
    public Color ColoredRank;
    public Color GreyRank;
  }

  [System.Serializable]
  public struct EndscreenUISettings
  {
    /// <summary>
    /// Endscreen sequence timings: the win screen, fade to black, black hold, fade to replay,
    /// replay length and replay peak.
    /// </summary>
    public float WinScreenDuration;
    public float FadeToBlack;
    public float StayBlack;
    public float FadeToReplay;
    public float ReplayDuration;
    public float ReplayPeak;
    public float YellowStarDelay;
    public float TeamBackgroundWidthOffset;
    public float TeamScoreHorizontalOffset;
    /// <summary>
    /// Score entries move through start, end and exit positions, with a base and an incremental
    /// left size, over a duration shaped by an easing curve.
    /// </summary>
    public float ScoreStartPosition;
    public float ScoreEndPosition;
    public float ScoreExitPosition;
    public float ScoreLeftBaseSize;
    public float ScoreLeftIncrementalSize;
    public float ScoreMovementDuration;
    public AnimationCurve ScoreMovementEase;
    public float DelayBetweenScoreApearences;
    public float HeadDisplayStartDelay;
    public float HeadDisplayDelay;
    public AnimationCurve HeadDisplayEase;
      
    /// <summary>
    /// Round rank and victory elements each have a minimum and a maximum height.
    /// </summary>
    public float RoundRankDelay;
    public float RoundRankStartPosition;
    public float RoundRankMinHeight;
    public float RoundRankeMaxHeight;

    public float VictoryMinHeight;
    public float VictoryMaxHeight;
    public float VictoryBOxHeight;

    public float ConfettiDelay;
    public float ConfettiDuration;

    public float FinalPointDistributionDelay;
    public float FinalPointDistributionDuration;
  }
  
  public LevelSelectionSettings LevelSelection;
  public EndscreenUISettings EndScreen;
  
  [PreviewField]
  public Sprite[] ControllerButtons;
}
