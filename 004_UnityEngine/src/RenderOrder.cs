/*
 * Copies a sorting layer ID and a sorting order onto the MeshRenderer in Awake. OnValidate reruns
 * this so inspector edits apply at once.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class RenderOrder : MonoBehaviour {
  [SortingLayer]
  public int SortingLayer;
  public int SortingOrder;
  
  void Awake() {
    var meshRenderer = GetComponent<MeshRenderer>();
    meshRenderer.sortingLayerID = SortingLayer;
    meshRenderer.sortingOrder   = SortingOrder;
  }

  void OnValidate() {
    Awake();
  }
}
