/*
 * A command with no payload; Serialize writes and reads nothing.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class Debug_EndRound : DeterministicCommand
    {
        public override void Serialize(BitStream stream)
        {

        }
    }
}
