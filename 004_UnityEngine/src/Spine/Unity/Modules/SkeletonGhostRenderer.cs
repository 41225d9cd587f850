using UnityEngine;
using System.Collections.Generic;

namespace Spine.Unity.Modules {
    /// <summary>
    /// One ghost of a SkeletonGhost: a copy of the skeleton's mesh at spawn time, faded by its owner.
    /// </summary>
    public class SkeletonGhostRenderer : MonoBehaviour {
        bool additive;
        Color32[] colors;
        MeshFilter meshFilter;
        MeshRenderer meshRenderer;

        void Awake () {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }

        public void Initialize (List<Vector3> vertices, List<Vector3> normals, List<int> triangles, List<Color32> vertexColors,
                                List<Vector4> tangents, List<Vector2> uvs, Material[] materials, Color32 color, bool additive,
                                float fadeSpeed, int sortingLayer, int sortingOrder) {
            gameObject.SetActive(true);
            var mesh = meshFilter.sharedMesh ?? new Mesh();
            mesh.SetVertices(vertices);
            mesh.SetNormals(normals);
            mesh.SetTriangles(triangles, 0);
            mesh.SetTangents(tangents);
            mesh.SetUVs(0, uvs);
            // A colour with any channel set tints every vertex; otherwise the skeleton's own colours stay.
            if (color.r + color.g + color.b + color.a > 0) {
                vertexColors = new List<Color32>(vertexColors);
                for (int i = 0; i < vertexColors.Count; i++) vertexColors[i] = color;
            }
            mesh.SetColors(vertexColors);
            colors = vertexColors.ToArray();
            meshFilter.sharedMesh = mesh;

            meshRenderer.sharedMaterials = materials;
            meshRenderer.sortingLayerID = sortingLayer;
            meshRenderer.sortingOrder = sortingOrder;
            this.additive = additive;
        }

        /// <summary>
        /// Fades by the elapsed fraction t of the ghost's life: 0 shows the spawn colours, 1 nothing.
        /// Additive ghosts fade to black, the others to transparent.
        /// </summary>
        public void SetColor (float t) {
            var faded = new Color32[colors.Length];
            var keep = 1 - Mathf.Clamp01(t);
            for (int i = 0; i < colors.Length; i++) {
                Color c = colors[i];
                faded[i] = additive ? c * keep : new Color(c.r, c.g, c.b, c.a * keep);
            }
            meshFilter.sharedMesh.colors32 = faded;
        }

        public void Cleanup () {
            if (meshFilter != null && meshFilter.sharedMesh != null)
                Destroy(meshFilter.sharedMesh);
            Destroy(gameObject);
        }
    }
}
