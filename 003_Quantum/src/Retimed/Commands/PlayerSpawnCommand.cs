/*
 * A command carrying a player start setting. Serialize creates the setting when it is null, so a
 * command built without one can still be read into.
 */
using Photon.Deterministic;
using Quantum.Retimed.Assets;

namespace Quantum.Retimed.Commands
{
    public class PlayerSpawnCommand : DeterministicCommand
    {
        public Retimed.Assets.PlayerStartSetting Settings;

        public PlayerSpawnCommand()
        {
        }

        public override void Serialize(BitStream stream)
        {
            if (Settings == null)
                Settings = new Retimed.Assets.PlayerStartSetting();
            Settings.Serialize(stream);
        }
    }
}
