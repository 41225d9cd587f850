using UnityEngine;

/// <summary>
/// A selectable piece of the menus.
/// </summary>
public class UIElement : MonoBehaviour
{
}
