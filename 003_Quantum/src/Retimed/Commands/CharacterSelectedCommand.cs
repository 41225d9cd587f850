/*
 * A command carrying a player's start setting, a 2D position and a room ID. Serialize writes and
 * reads the three fields in one fixed order.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class CharacterSelectedCommand : DeterministicCommand
    {
        public Retimed.Assets.PlayerStartSetting PlayerSetting;
        public FPVector2 Position;
        public int RoomID;

        public CharacterSelectedCommand()
        {
            // Gives the parameterless instance a setting object, so that Serialize can read into
            // it.
            PlayerSetting = new Retimed.Assets.PlayerStartSetting();
        }

        public CharacterSelectedCommand(Quantum.Retimed.Assets.PlayerStartSetting setting, FPVector2 position, int roomID)
        {
            PlayerSetting = setting;
            Position = position;
            RoomID = roomID;
        }

        public override void Serialize(BitStream stream)
        {
            // The setting writes or reads itself first; the position and the room ID follow in the
            // same order on both sides.
            PlayerSetting.Serialize(stream);
            stream.Serialize(ref Position);
            stream.Serialize(ref RoomID);
        }
    }
}
