/*
 * A single-instance component keeps a list of score displays. Each display holds its score type,
 * its team ID, its players, a UI reference and a non-synced displayed score that resets to -1.
 */
using System.Collections.Generic;
using Quantum;

[LocalComponent(LocalComponent.TargetType.Single)]
public class ScoreDisplays
{
  public List<LocalScoreDisplay> Displays = new List<LocalScoreDisplay>();
}

public class LocalScoreDisplay
{
  public enum ScoreType
  {
    Single,
    Team,
  }

  public ScoreType Type;

  [NonSynced, ResetValue("-1")] public int DisplayedScore;

  public ScoreReference Reference;
  public int TeamID;
  public List<EntityRef> Players;
}
