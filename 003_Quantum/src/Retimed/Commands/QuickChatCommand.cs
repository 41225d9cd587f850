/*
 * Carries one chat type as its int value. The reading side is tested first here, with the same
 * effect as testing for writing.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class QuickChatCommand : DeterministicCommand
    {
        public ChatType Type;

        public QuickChatCommand()
        {
        }

        public QuickChatCommand(ChatType type)
        {
            Type = type;
        }

        public override void Serialize(BitStream stream)
        {
            if (stream.Reading)
                Type = (ChatType)stream.ReadInt();
            else
                stream.WriteInt((int)Type);
        }
    }
}
