/*
 * MonoBehaviour holding a frame display toggle and a frame count, with no behaviour.
 */
using UnityEngine;
using Quantum;

public class Debug_FrameDisplay : MonoBehaviour
{
    public bool ShowFrames;
    public int FrameCount;
}
