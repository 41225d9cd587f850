// Stands in for Photon PUN classic (global namespace): never connected, never in a room; there is no peer.
using UnityEngine;

public class NetworkingPeer { }

public static class PhotonNetwork
{
    public static bool connected => false;
    public static bool inRoom => false;
    public static NetworkingPeer networkingPeer => null;
}

public class ServerSettings : ScriptableObject { }
