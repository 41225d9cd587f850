/*
 * Runs whole frames. It counts EventOnFrameCalculated per step while a spawned bomb falls onto the
 * floor. It checks that Serialize and Deserialize reproduce a frame's checksum, with and without
 * the crossPlatform flag. It also traces a UsableInput through encoding, the frame's stored player
 * input and InputSystem.ApplyInput into that player's local input.
 */
using System.Collections.Generic;
using Photon.Deterministic;
using Quantum;
using Quantum.Core;
using Quantum.Retimed.Systems;
using Xunit;
using Assert = Xunit.Assert;

public unsafe class FrameTests {
  [Fact]
  public void FramesRunTheSystemsAndADroppedBombLandsOnTheFloor() {
    var f = Simulation.Create();
    var calculated = new List<ulong>();
    System.Action<EventOnFrameCalculated> onCalculated = e => calculated.Add(e.EventID);
    EventOnFrameCalculated.OnRaised += onCalculated;
    // The BombEnemy asset goes into DB before Spawn, whose returned pointer is cast to Bomb.
    var settings = new BombEnemy { Guid = "bomb", Radius = FP._0_50, FuseDuration = 10, MinBounceSoundInterval = 1 };
    DB.Add(settings);
    var bomb = (Bomb*)settings.Spawn(f, new FPVector2(0, 5));
    try {
      Simulation.Step(f, 120);
    } finally {
      EventOnFrameCalculated.OnRaised -= onCalculated;
    }

    Assert.Equal(120, calculated.Count);
    // Event ids count from 0, so the 120th calculated frame reports 119.
    Assert.Equal(119UL, calculated[119]);
    // A bomb of radius 0.5 resting on the floor top at y 0 has its centre near 0.5. The raw X
    // staying exactly 0 shows the fall was straight down.
    Assert.InRange(bomb->Transform2D.Position.Y.AsFloat, 0.45f, 0.55f);
    Assert.Equal(0, bomb->Transform2D.Position.X.RawValue);
  }

  [Theory]
  [InlineData(false)]
  [InlineData(true)]
  public void AFrameSerialisedAndReadBackHasTheSameChecksum(bool crossPlatform) {
    var config = Simulation.Level();
    var f = Simulation.Create(config, crossPlatform);
    var spawner = f.CreateEnemySpawner();
    spawner->Transform2D.Position = new FPVector2(3, 4);
    spawner->LocalTime.Reset();
    Simulation.Step(f, 10);

    var copy = Simulation.Create(config, crossPlatform);
    // The fresh frame differs at first, so equal checksums afterwards come from the copied state
    // rather than from two equally empty frames.
    Assert.NotEqual(f.CalculateChecksum(), copy.CalculateChecksum());
    copy.Deserialize(f.Serialize());

    Assert.Equal(f.CalculateChecksum(), copy.CalculateChecksum());
    var read = copy.GetAllEnemySpawners();
    Assert.True(read.Next());
    Assert.Equal(new FPVector2(3, 4), read.Current->Transform2D.Position);
  }

  [Fact]
  public void InputEncodedByTheViewReachesThePlayersLocalInput() {
    var f = Simulation.Create();
    var sent = new UsableInput { Jump = true, Fire = true, MoveDirection = -1, AimingAboveThreshold = true, AimingAngle = FP._0_50, NavigateUp = true, Confirm = true, MouseIndex = 3 };
    // Game and UI data are encoded separately and packed into one Input for player 2.
    f.SetPlayerInput(2, new Input { GameData = sent.EncodeGameData(), UIData = sent.EncodeUIData() });

    var local = f.Global->LocalInputs(2);
    // Decoding from the frame's stored input, not from sent, covers the whole encode and decode
    // round trip.
    InputSystem.ApplyInput(local, UsableInput.Decode(*f.GetPlayerInput(2)), 10);

    // Jump counts as newly pressed on its first application, while Dash and Abort, never set in
    // sent, stay up.
    Assert.True(local->Jump.WasPressed && local->Fire.IsDown && !local->Dash.IsDown && local->NavigateUp.IsDown && local->Confirm.IsDown && !local->Abort.IsDown);
    Assert.Equal(-1, local->LastValidMoveDirection);
    Assert.Equal(FP._0_50, local->AimingAngle);
    Assert.Equal(3, local->MouseIndex);
  }
}
