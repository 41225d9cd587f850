/*
 * A command carrying a player name and a variable-length array of player indices. It writes the
 * name, then the array count, then each index. On read it checks the count before it allocates the
 * array.
 */
using Photon.Deterministic;
using System.IO;

namespace Quantum.Retimed.Commands
{
    public class CharacterSelectionConnectedCommand : DeterministicCommand
    {
        public string PlayerName;
        public int[] PlayerIndices;

        public CharacterSelectionConnectedCommand()
        {
        }

        public CharacterSelectionConnectedCommand(string playerName, int[] playerIndices)
        {
            PlayerName = playerName;
            PlayerIndices = playerIndices;
        }

        public override void Serialize(BitStream stream)
        {
            // The name goes first, so the reader must take the name before the count.
            stream.Serialize(ref PlayerName);

            if (stream.Writing)
            {
                // Writing needs a non-null PlayerIndices; an empty array sends just a count of 0.
                stream.WriteInt(PlayerIndices.Length);
                for (int i = 0; i < PlayerIndices.Length; i++)
                {
                    stream.WriteInt(PlayerIndices[i]);
                }
            }
            else
            {
                int length = stream.ReadInt();
                // Rejects a negative count, guards length * 32 against int overflow, and makes
                // sure enough bits are left for length ints at 32 bits each. For example, a count
                // of 3 needs 96 readable bits.
                if (length < 0 || length > int.MaxValue / 32 || !stream.CanRead(length * 32))
                    throw new InvalidDataException($"Invalid player index count: {length}");
                PlayerIndices = new int[length];
                for (int i = 0; i < length; i++)
                {
                    PlayerIndices[i] = stream.ReadInt();
                }
            }
        }
    }
}
