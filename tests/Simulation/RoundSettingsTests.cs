/*
 * Writes a filled-in RoundSettings to a bit stream and reads it into a new instance, comparing
 * both with IsEqual and through the stored arrays. It then shows that a change of one thousandth
 * in a fixed-point field breaks that equality.
 */
using Photon.Deterministic;
using Constants = Quantum.Constants;
using Quantum.Retimed.Assets;
using Xunit;

public class RoundSettingsTests {
  [Fact]
  public void WrittenToABitStreamAndReadBackIsEqual() {
    var sent = new RoundSettings {
      LevelMode = LevelMode.Local, TeamMode = TeamMode.Team, RoundMode = RoundMode.Story,
      TournamentRules = true, BOxTargetRoundWins = 3, CurrentSeason = Season.Default,
      PlayerCount = 4, RoundTimer = true, RoundTimerLength = FP._0_50 + 90, LevelIndex = 7, NumberOfRoundsPlayed = 2
    };
    // These are non-default values at a non-zero two-dimensional index and at the last valid
    // unlock index, so the arrays are checked beyond their zero defaults.
    sent.RoundScores[1, 2] = 5;
    sent.LevelUnlockStatus[Constants.MAX_LEVEL_COUNT - 1] = 1;

    var writer = new BitStream(64) { Writing = true };
    sent.Serialize(writer);
    // The reader consumes the written bytes in the same field order that Serialize wrote them.
    var reader = new BitStream(writer.ToArray()) { Reading = true };
    var received = new RoundSettings();
    received.Serialize(reader);

    Assert.True(received.IsEqual(sent));
    Assert.Equal(5, received.RoundScores[1, 2]);
    Assert.Equal(1, received.LevelUnlockStatus[Constants.MAX_LEVEL_COUNT - 1]);

    received.RoundTimerLength += FP.EN3;
    Assert.False(received.IsEqual(sent));
  }
}
