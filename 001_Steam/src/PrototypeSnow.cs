/*
 * An empty component; it imports a utility namespace but declares no members.
 */
using Quantum.Retimed.Util;
using UnityEngine;

public class PrototypeSnow : MonoBehaviour
{
}
