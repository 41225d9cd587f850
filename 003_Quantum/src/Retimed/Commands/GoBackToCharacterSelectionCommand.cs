/*
 * A command with no payload; Serialize writes and reads nothing.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class GoBackToCharacterSelectionCommand : DeterministicCommand
    {
        public override void Serialize(BitStream stream) { }
    }
}
