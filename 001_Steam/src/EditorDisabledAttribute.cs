/*
 * Empty PropertyAttribute marker that carries no data of its own.
 */
using UnityEngine;

public class EditorDisabledAttribute : PropertyAttribute {
}
