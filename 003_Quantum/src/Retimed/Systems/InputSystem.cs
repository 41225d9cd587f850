/*
 * Keeps one LocalInput per player slot in the frame globals. OnInit zeroes them all, and Update
 * decodes each player's raw input of the tick into its slot through ApplyInput, passing the frame
 * number to every button. The static getters let other systems read or change a player's slot by
 * Player* or PlayerRef.
 */
using Quantum.Retimed.Components;
using Quantum.Retimed.Filters;

namespace Quantum.Retimed.Systems {
	public class InputSystem : SystemBase {
		public override unsafe void OnInit(Frame f) {
			LocalInput zero = new LocalInput();
			for (int i = 0; i < f.Global->LocalInputsSize; i++) {
				LocalInput* localInput = f.Global->LocalInputs(i);
				
				*localInput = zero;
			}
		}
		
		/// <summary>
		/// Each player's input of this tick is decoded (the inverse of UsableInput.EncodeGameData and
		/// EncodeUIData) into its LocalInput.
		/// </summary>
		public override unsafe void Update(Frame f) {
			// Stops at the smaller of the player count and the slot count, so players beyond the
			// slots get no input.
			for (int i = 0; i < f.PlayerCount && i < f.Global->LocalInputsSize; i++) {
				ApplyInput(f.Global->LocalInputs(i), UsableInput.Decode(*f.GetPlayerInput(i)), f.Number);
			}
		}
		
		public static unsafe void ApplyInput(LocalInput* localInput, UsableInput input, int frameIndex) {
			localInput->Jump.Update(frameIndex, input.Jump);
			localInput->Fire.Update(frameIndex, input.Fire);
			localInput->Dash.Update(frameIndex, input.Dash);
			localInput->Sliding.Update(frameIndex, input.Slide);
			localInput->Ducking = input.Ducking;
			localInput->MoveDirection = input.MoveDirection;
			
			// A zero move direction keeps the last non-zero one in LastValidMoveDirection.
			if (input.MoveDirection != 0)
				localInput->LastValidMoveDirection = input.MoveDirection;
			
			localInput->MoveAngleAboveThreshold = input.MoveAngleAboveThreshold;
			
			// Aim and move angles are taken only above their thresholds, so a stick back in its
			// dead zone keeps the last angle.
			if (input.AimingAboveThreshold)
				localInput->AimingAngle = input.AimingAngle;
			
			if (input.MoveAngleAboveThreshold)
				localInput->MoveAngle = input.MoveAngle;
			
			localInput->ControllerMode = input.ControllerMode;
			localInput->MouseIndex = input.MouseIndex;
			
			localInput->NavigateRight.Update(frameIndex, input.NavigateRight);
			localInput->NavigateLeft.Update(frameIndex, input.NavigateLeft);
			localInput->NavigateUp.Update(frameIndex, input.NavigateUp);
			localInput->NavigateDown.Update(frameIndex, input.NavigateDown);
			localInput->Confirm.Update(frameIndex, input.Confirm);
			localInput->Abort.Update(frameIndex, input.Abort);
			localInput->ActionTop1.Update(frameIndex, input.ActionTop1);
			localInput->ActionTop2.Update(frameIndex, input.ActionTop2);
		}

		public static unsafe void DisableInput(Frame f, Player* player) {
			DisableInput(GetLocalInputPointer(f, player));
		}

		public static unsafe void DisableInput(LocalInput* localInput) {
			// Resets every field to LocalInput.DefaultInput but keeps the device binding, and
			// marks the input as first.
			var deviceIndex = localInput->DeviceIndex;
			*localInput = LocalInput.DefaultInput;
			localInput->DeviceIndex = deviceIndex;
			localInput->FirstInput = true;
		}
		
		public static unsafe LocalInput GetLocalInput(Frame f, Player* player) {
			// A copy: the press flags cleared below do not change the stored input.
			var input = *f.Global->LocalInputs((int) player->Fields.PlayerRef);
			// While the round's time stands (paused until the resume countdown ends), no press counts.
			if (f.Global->Time.TimeScale == 0)
				input.Jump.WasPressed = input.Fire.WasPressed = input.Dash.WasPressed = input.Sliding.WasPressed = false;
			return input;
		}
		
		public static unsafe LocalInput* GetLocalInputPointer(Frame f, Player* player) {
			return f.Global->LocalInputs((int) player->Fields.PlayerRef);
		}
		
		/// <summary>
		/// Unlike the Player* overload, presses are not cleared while the time scale is 0.
		/// </summary>
		public static unsafe LocalInput GetLocalInput(Frame f, PlayerRef playerRef) {
			return *f.Global->LocalInputs((int) playerRef);
		}
		
		public static unsafe LocalInput* GetLocalInputPointer(Frame f, PlayerRef playerRef) {
			return f.Global->LocalInputs((int) playerRef);
		}
	}
}
