/*
 * Plays whole rounds on the test level with two players created directly in the frame, then checks
 * the round state, the scores and the raised events in order. Round builds the frame and writes
 * the shared GameSettings.Instance: the round ends at 2 points and the win screen lasts 1 s. Step
 * subscribes to the events only while it steps, so _events holds just this instance's events. Kill
 * calls the death system directly, naming the killer's entity. The tests cover free-for-all ends
 * with an exit action, timed best-of rounds, reset on kill, pausing and team tournament points.
 */
using System.Collections.Generic;
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Commands;
using Quantum.Retimed.Systems;
using Xunit;
using Assert = Xunit.Assert;
using Sim = Quantum.Retimed.Assets;

/// <summary>
/// Rounds of two players (teams 0 and 1) that end at 2 points, with an end screen of 1 s.
/// </summary>
public unsafe class RoundTests {
  /// <summary>
  /// Events in the order they were raised, mixed in type: round end data, tuples of exit actions or
  /// messages, single exit actions and pause types.
  /// </summary>
  readonly List<object> _events = new List<object>();

  /// <summary>
  /// The settings object given in becomes the frame's round settings, which is why the tests later
  /// read scores from that same object. The first player keeps team 0 and the second is put on team
  /// 1.
  /// </summary>
  static Frame Round(RoundSettings settings, out Player* first, out Player* second) {
    var config = Simulation.Level();
    settings.LevelMode = LevelMode.Local;
    config.RoundSettings = settings;
    GameSettings.Instance.Modifier.RoundEndPoints = new[] { 2 };
    GameSettings.Instance.UiSettings = new Sim.UISettings { EndscreenTimings = new Sim.UISettings.EndscreenTimingSettings { WinScreenDuration = 1 } };
    var f = Simulation.Create(config);
    first = f.CreatePlayer();
    second = f.CreatePlayer();
    second->TeamID.ID = 1;
    return f;
  }

  /// <summary>
  /// A command applies only to the first step. It is cleared before the remaining frames - 1 steps,
  /// which is zero extra steps when frames is 1. Handlers are removed in finally, so a failing step
  /// leaves none attached.
  /// </summary>
  void Step(Frame f, int frames = 1, DeterministicCommand command = null) {
    if (command != null) f.SetPlayerCommand(0, command);
    System.Action<EventRoundEnd> end = e => _events.Add(e.RoundEndData);
    System.Action<EventShowRoundExitActions> actions = e => _events.Add((e.Left, e.Right));
    System.Action<EventRoundExit> exit = e => _events.Add(e.Action);
    System.Action<EventPause> pause = e => _events.Add(e.Type);
    System.Action<EventShowIngameMessage> message = e => _events.Add((e.Message, e.TeamID));
    EventRoundEnd.OnRaised += end; EventShowRoundExitActions.OnRaised += actions; EventRoundExit.OnRaised += exit;
    EventPause.OnRaised += pause; EventShowIngameMessage.OnRaised += message;
    try {
      Simulation.Step(f);
      f.ClearPlayerCommands();
      Simulation.Step(f, frames - 1);
    } finally {
      EventRoundEnd.OnRaised -= end; EventShowRoundExitActions.OnRaised -= actions; EventRoundExit.OnRaised -= exit;
      EventPause.OnRaised -= pause; EventShowIngameMessage.OnRaised -= message;
    }
  }

  static void Kill(Frame f, Player* player, Player* killer) =>
    DeathSystem.KillPlayer(f, player, killer->EntityRef, 0, player->Transform2D.Position, f.Global->Time.Time);

  [Fact]
  public void AFreeForAllRoundEndsAtTheTargetScoreAndAnEndScreenActionExitsIt() {
    var settings = new RoundSettings();
    var f = Round(settings, out var first, out var second);
    // 200 frames get the round through its countdown into Play.
    Step(f, 200);
    Assert.Equal(RoundState.Play, f.Global->Round.State);

    // Two kills by the second player give team 1 its 2 points, the round-end target.
    Kill(f, first, second);
    Kill(f, first, second);
    // 70 frames let the 1 s win screen run before the exit action is sent.
    Step(f, 70);
    Step(f, 1, new EndScreenActionPressed { Action = EndScreenAction.NewRound });

    var end = Assert.IsType<RoundEndData>(_events[0]);
    Assert.Equal((1, ScoreType.Single, true), (end.WinnerTeamID, end.ScoreType, end.MatchFinished));
    // The round end comes first, then the offered choices (level selection or new round), then the
    // chosen action.
    Assert.Equal(new object[] { end, (EndScreenAction.LevelSelection, EndScreenAction.NewRound), EndScreenAction.NewRound }, _events);
    Assert.Equal(RoundState.Finished, f.Global->Round.State);
    // Team 1's entry in score row 0 holds its 2 points, and one round counts as played.
    Assert.Equal((2, 1), (settings.RoundScores[0, 1], settings.NumberOfRoundsPlayed));
  }

  [Fact]
  public void TheRoundTimerEndsABestOfRoundForTheLeaderAndAutoRestartGoesOn() {
    // The timer is 1 s long and 2 round wins are needed, so one timed-out round can't finish the
    // match. AutoRestart makes the round exit with AutoContinue without any command.
    var settings = new RoundSettings { RoundMode = RoundMode.BOx, BOxTargetRoundWins = 2, RoundTimer = true, RoundTimerLength = 1, AutoRestart = true };
    var f = Round(settings, out var first, out var second);
    Step(f, 200);
    // A single kill puts team 0 ahead 1 to 0 when the timer runs out.
    Kill(f, second, first);
    Step(f, 140);

    var end = Assert.IsType<RoundEndData>(_events[0]);
    Assert.Equal((0, false), (end.WinnerTeamID, end.MatchFinished));
    Assert.Equal(new object[] { end, (EndScreenAction.LevelSelection, EndScreenAction.Continue), EndScreenAction.AutoContinue }, _events);
    // The round win is stored as 1 for team 0 and 0 for team 1 in row 0.
    Assert.Equal((1, 0), (settings.RoundScores[0, 0], settings.RoundScores[0, 1]));
  }

  [Fact]
  public void AKillRestartsTheCountdownWhenTheRoundResetsOnKill() {
    var f = Round(new RoundSettings { ResetOnKill = true }, out var first, out var second);
    Step(f, 200);
    Kill(f, second, first);
    Step(f);
    // One step after the kill, team 0 has 1 point and the round is back in Countdown.
    Assert.Equal((RoundState.Countdown, 1), (f.Global->Round.State, *f.Global->Round.Scores(0)));
  }

  [Fact]
  public void APauseCommandStopsTimeUntilTheResumeCountdownHasRunOut() {
    var f = Round(new RoundSettings(), out _, out _);
    Step(f, 200);
    // The pause command is given on the first of 10 steps. Time is read only afterwards, so the
    // next 10 steps must leave it unchanged.
    Step(f, 10, new PauseCommand(true));
    var time = f.Global->Time.Time;
    Step(f, 10);
    Assert.Equal((RoundState.Pause, time), (f.Global->Round.State, f.Global->Time.Time));

    Step(f, 1, new PauseCommand(false));
    Assert.Equal(RoundState.PauseResume, f.Global->Round.State);
    // 200 frames let the resume countdown run out. This raises ResumeStart and then ResumeEnd and
    // restores a time scale of 1.
    Step(f, 200);
    Assert.Equal(new object[] { PauseType.Pause, PauseType.ResumeStart, PauseType.ResumeEnd }, _events);
    Assert.Equal((RoundState.Play, FP._1), (f.Global->Round.State, f.Global->Time.TimeScale));
  }

  [Fact]
  public void ATeamTournamentPointSlowsTimeAndHoldsTheDeadUntilTheSpawnDelay() {
    var f = Round(new RoundSettings { TeamMode = TeamMode.Team, TournamentRules = true }, out var first, out var second);
    // The tournament settings are written after the frame exists and are still used, so they are
    // read when a point is scored. The curve rises from 0.2 at time 0 to 1 at time 1, with 1 s of
    // slow motion and a 2 s spawn delay.
    GameSettings.Instance.TeamTournament = new TeamTournamentSettings { SlowmotionDuration = 1, SpawnDelay = 2, SlowmotionCurve = new FPAnimationCurve {
      Keys = new[] { new FPAnimationCurve.Keyframe { Value = FP._0_20 }, new FPAnimationCurve.Keyframe { Time = 1, Value = 1 } } } };
    Step(f, 200);
    Kill(f, second, first);
    Step(f, 2);

    Assert.Equal(new object[] { (EIngameMessage.PointForTeam, 0) }, _events);
    // Two steps after the point, the scale is still near the curve's starting value of 0.2.
    Assert.True(f.Global->Time.TimeScale < FP._0_50);
    Step(f, 100);
    // After 100 more frames the slow motion is over, but the victim is still dead because the 2 s
    // spawn delay hasn't passed.
    Assert.Equal((DeathState.Dead, FP._1), (second->PlayerDeath.State, f.Global->Time.TimeScale));
    Step(f, 300);
    Assert.Equal((TeamTournamentState.Play, DeathState.Alive), (f.Global->TeamTournament.State, second->PlayerDeath.State));

    // A second point reaches the target of 2 and moves the tournament into TransitionFinish.
    Kill(f, second, first);
    Step(f, 2);
    Assert.Equal(TeamTournamentState.TransitionFinish, f.Global->TeamTournament.State);
    Step(f, 60);
    // The round end is at index 2, behind one point message and the entry the first Step(f, 2)
    // after the second kill recorded.
    Assert.Equal((ScoreType.Team, 0), (((RoundEndData)_events[2]).ScoreType, ((RoundEndData)_events[2]).WinnerTeamID));
  }
}
