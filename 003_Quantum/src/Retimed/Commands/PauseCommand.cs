/*
 * Carries one flag telling whether to pause; the parameterless constructor leaves it false until
 * Serialize fills it.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Commands
{
    public class PauseCommand : DeterministicCommand
    {
        public bool Pause;

        public PauseCommand()
        {
        }

        public PauseCommand(bool pause)
        {
            Pause = pause;
        }

        public override void Serialize(BitStream stream)
        {
            stream.Serialize(ref Pause);
        }
    }
}
