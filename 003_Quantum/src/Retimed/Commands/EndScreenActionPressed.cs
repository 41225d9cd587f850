/*
 * Carries one end-screen action, sent as its int value and cast back to the enum on read.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class EndScreenActionPressed : DeterministicCommand
    {
        public EndScreenAction Action;

        public override void Serialize(BitStream stream)
        {
            if (stream.Writing)
                stream.WriteInt((int)Action);
            else
                Action = (EndScreenAction)stream.ReadInt();
        }
    }
}
