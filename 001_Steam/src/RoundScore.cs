using UnityEngine;

/// <summary>
/// One line of the round ranking on the end screen.
/// </summary>
public class RoundScore : MonoBehaviour
{
}
