using UnityEngine;

/// <summary>
/// A part of the main scene named by MainSceneReferences.
/// </summary>
public class PlayState : MonoBehaviour {
}
