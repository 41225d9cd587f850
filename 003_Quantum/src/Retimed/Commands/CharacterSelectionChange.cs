/*
 * A command reporting one player's character-selection state together with the skin, subskin, team
 * and device index. The second constructor copies these four values out of a start setting.
 * Serialize sends the state enum as a plain int.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class CharacterSelectionChange : DeterministicCommand
    {
        public CharacterSelectionState State;
        public int BaseSkinID;
        public int SubskinID;
        public int TeamID;
        public int DeviceIndex;

        public CharacterSelectionChange()
        {
        }

        /// <summary>
        /// Only the four ints are copied, so later changes to the setting do not reach the command.
        /// </summary>
        public CharacterSelectionChange(CharacterSelectionState state, Retimed.Assets.PlayerStartSetting settings)
        {
            State = state;
            BaseSkinID = settings.BaseSkinID;
            SubskinID = settings.SubSkinID;
            TeamID = settings.TeamID;
            DeviceIndex = settings.DeviceIndex;
        }

        public override void Serialize(BitStream stream)
        {
            // The enum travels as an int. Read order must match write order: state, base skin,
            // subskin, team, device.
            if (stream.Writing)
                stream.WriteInt((int)State);
            else
                State = (CharacterSelectionState)stream.ReadInt();

            stream.Serialize(ref BaseSkinID);
            stream.Serialize(ref SubskinID);
            stream.Serialize(ref TeamID);
            stream.Serialize(ref DeviceIndex);
        }
    }
}
