/*
 * MonoBehaviour listing the portal references of one teleporter.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
  public PortalReferences[] Portals;
}
