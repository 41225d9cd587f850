/*
 * Holds one player's start choices: skin, subskin, color, team, device index, ID and name. It
 * moves them through a Photon BitStream.
 */
using Photon.Deterministic;

namespace Quantum.Retimed.Assets
{
    public class PlayerStartSetting
    {
        public int BaseSkinID;
        public int SubSkinID;
        public int ColorID;
        public int TeamID;
        public int DeviceIndex;
        public string ID;
        public string Name = "";

        /// <summary>
        /// One method both writes and reads; Name sits between TeamID and DeviceIndex, so both ends
        /// must keep this exact order.
        /// </summary>
        public void Serialize(BitStream stream)
        {
            stream.Serialize(ref BaseSkinID);
            stream.Serialize(ref SubSkinID);
            stream.Serialize(ref ColorID);
            stream.Serialize(ref TeamID);
            stream.Serialize(ref Name);
            stream.Serialize(ref DeviceIndex);
            stream.Serialize(ref ID);
        }
    }
}
