namespace Quantum {
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// A button as the simulation sees it: held, and whether it went down or up in this frame.
  /// </summary>
  public struct Button {
    public Boolean IsDown;
    public Boolean WasPressed;
    public Boolean WasReleased;
    /// <summary>The frame of the last press or release.</summary>
    public Int32 LastChangeFrame;

    public void Update(Int32 frame, Boolean down) {
      WasPressed = down && !IsDown;
      WasReleased = !down && IsDown;
      if (down != IsDown) {
        LastChangeFrame = frame;
      }
      IsDown = down;
    }
  }

  /// <summary>
  /// A player's input state kept in the frame's globals (InputSystem.ApplyInput fills it).
  /// </summary>
  public struct LocalInput {
    public Button Jump;
    public Button Fire;
    public Button Dash;
    public Button Sliding;
    public Button NavigateRight;
    public Button NavigateLeft;
    public Button NavigateUp;
    public Button NavigateDown;
    public Button Confirm;
    public Button Abort;
    public Button ActionTop1;
    public Button ActionTop2;
    public Boolean Ducking;
    public Boolean MoveAngleAboveThreshold;
    public Boolean ControllerMode;
    public Boolean FirstInput;
    public Int32 MoveDirection;
    public Int32 LastValidMoveDirection;
    public Int32 MouseIndex;
    public Int32 DeviceIndex;
    public FP AimingAngle;
    public FP MoveAngle;

    public static LocalInput DefaultInput { get { return default(LocalInput); } }
  }

  /// <summary>
  /// The input a player sends each tick: the game part (movement, aim and action buttons) and the
  /// menu part (navigation buttons, mouse hover index).
  /// </summary>
  public struct Input {
    public InputGameData GameData;
    public InputUIData UIData;
  }

  public struct InputGameData {
    public Byte Buttons;
    public SByte MoveDirection;
    public FP AimingAngle;
    public FP MoveAngle;
  }

  public struct InputUIData {
    public Byte Buttons;
    public Int32 MouseIndex;
  }

  /// <summary>
  /// The decoded input of one player; the view fills it and encodes it, InputSystem decodes it.
  /// </summary>
  public struct UsableInput {
    public Boolean Jump;
    public Boolean Fire;
    public Boolean Dash;
    public Boolean Slide;
    public Boolean Ducking;
    public Boolean MoveAngleAboveThreshold;
    public Boolean AimingAboveThreshold;
    public Boolean ControllerMode;
    public Int32 MoveDirection;
    public FP AimingAngle;
    public FP MoveAngle;

    public Boolean NavigateRight;
    public Boolean NavigateLeft;
    public Boolean NavigateUp;
    public Boolean NavigateDown;
    public Boolean Confirm;
    public Boolean Abort;
    public Boolean ActionTop1;
    public Boolean ActionTop2;
    public Int32 MouseIndex;

    static Byte Bits(Boolean b0, Boolean b1, Boolean b2, Boolean b3, Boolean b4, Boolean b5, Boolean b6, Boolean b7) {
      return (Byte)((b0 ? 1 : 0) | (b1 ? 2 : 0) | (b2 ? 4 : 0) | (b3 ? 8 : 0) | (b4 ? 16 : 0) | (b5 ? 32 : 0) | (b6 ? 64 : 0) | (b7 ? 128 : 0));
    }

    static Boolean Bit(Byte bits, Int32 index) {
      return (bits & (1 << index)) != 0;
    }

    public InputGameData EncodeGameData() {
      return new InputGameData {
        Buttons = Bits(Jump, Fire, Dash, Slide, Ducking, MoveAngleAboveThreshold, AimingAboveThreshold, ControllerMode),
        MoveDirection = (SByte)Math.Sign(MoveDirection),
        AimingAngle = AimingAngle,
        MoveAngle = MoveAngle
      };
    }

    public InputUIData EncodeUIData() {
      return new InputUIData {
        Buttons = Bits(NavigateRight, NavigateLeft, NavigateUp, NavigateDown, Confirm, Abort, ActionTop1, ActionTop2),
        MouseIndex = MouseIndex
      };
    }

    public static UsableInput Decode(Input input) {
      var game = input.GameData;
      var ui = input.UIData;
      return new UsableInput {
        Jump = Bit(game.Buttons, 0),
        Fire = Bit(game.Buttons, 1),
        Dash = Bit(game.Buttons, 2),
        Slide = Bit(game.Buttons, 3),
        Ducking = Bit(game.Buttons, 4),
        MoveAngleAboveThreshold = Bit(game.Buttons, 5),
        AimingAboveThreshold = Bit(game.Buttons, 6),
        ControllerMode = Bit(game.Buttons, 7),
        MoveDirection = game.MoveDirection,
        AimingAngle = game.AimingAngle,
        MoveAngle = game.MoveAngle,
        NavigateRight = Bit(ui.Buttons, 0),
        NavigateLeft = Bit(ui.Buttons, 1),
        NavigateUp = Bit(ui.Buttons, 2),
        NavigateDown = Bit(ui.Buttons, 3),
        Confirm = Bit(ui.Buttons, 4),
        Abort = Bit(ui.Buttons, 5),
        ActionTop1 = Bit(ui.Buttons, 6),
        ActionTop2 = Bit(ui.Buttons, 7),
        MouseIndex = ui.MouseIndex
      };
    }
  }
}
