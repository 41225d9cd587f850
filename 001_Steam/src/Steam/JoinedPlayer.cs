/*
 * One player in a lobby. Serialize passes five fields through the same BitStream calls in a fixed
 * order, so both ends read the same layout. IsLocal, IsAppendix and Avatar are not sent.
 */
using I2.Loc;
using Photon.Deterministic;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Util;
using Quantum.States;
using UnityEngine;
using UnityEngine.Serialization;

namespace Steam
{
  public class JoinedPlayer
  {
    public bool       IsLocal;
    public bool       IsAppendix;

    public ulong      SteamID;
    public string     UserID;
    public int        DeviceID;
    public int        PlaceHolderImageIndex = -1;
    public string     Name;
    public Texture2D  Avatar;

    public void Serialize(BitStream stream)
    {
      // The field order here is the wire layout, so any added field must go in the same place on
      // every peer.
      stream.Serialize(ref SteamID);
      stream.Serialize(ref UserID);
      stream.Serialize(ref DeviceID);
      stream.Serialize(ref Name);
      stream.Serialize(ref PlaceHolderImageIndex);
    }
  }
}
