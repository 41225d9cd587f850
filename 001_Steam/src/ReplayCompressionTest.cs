/*
 * An empty component with no members.
 */
using UnityEngine;

public class ReplayCompressionTest : MonoBehaviour
{
}
