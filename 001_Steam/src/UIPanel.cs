using UnityEngine;

/// <summary>
/// Groups the elements of one screen.
/// </summary>
public class UIPanel : MonoBehaviour
{
}
