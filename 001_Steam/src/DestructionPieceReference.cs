/*
 * Mesh filter and renderer for a destruction piece, tagged with EntityTypes.DestructionPiece.
 */
using Quantum;
using UnityEngine;

[LocalComponent(EntityTypes.DestructionPiece)]
public class DestructionPieceReference : MonoBehaviour {
  public MeshFilter Filter;
  public MeshRenderer Renderer;
}
