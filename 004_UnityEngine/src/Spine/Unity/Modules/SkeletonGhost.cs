/*
 * Shows fading copies of this object's current skeleton mesh, using a fixed pool of hidden ghost
 * objects. Start builds the pool. Each frame a caller drives it through one of the UpdateRenderers
 * overloads, giving a spawn time and a position for each slot. A slot is spawned through Spawn on
 * its first running frame, faded by the fraction of its fade time that has passed, and deactivated
 * once that time runs out. Spawn reads the mesh into static scratch lists shared by all instances
 * and builds the ghost materials on its first success. Start must run before any update or Spawn
 * call, because they index the pool.
 */
using UnityEngine;
using System.Collections.Generic;



namespace Spine.Unity.Modules {
    [RequireComponent(typeof(SkeletonRenderer))]
    public class SkeletonGhost : MonoBehaviour {
        private const HideFlags GhostHideFlags = HideFlags.HideInHierarchy;
        private const string GhostingShaderName = "Spine/Special/SkeletonGhost";
        private const int VERTEX_CAPACITY = 332;
        private const int NORMAL_CAPACITY = 0;
        private const int TRIANGLE_CAPACITY = 1581;
        private const int TANGENT_CAPACITY = 0;
        private const int UV_CAPCACITY = 332;
        private const int COLOR_CAPACITY = 332;
        /// <summary>
        /// Every Spawn call on any instance reuses these scratch lists, and each mesh Get call
        /// refills them. The capacities only presize them.
        /// </summary>
        static List<Vector3> tmp_verticies = new List<Vector3>(VERTEX_CAPACITY);
        static List<Vector3> tmp_normals = new List<Vector3>(NORMAL_CAPACITY);
        static List<int> tmp_triangles = new List<int>(TRIANGLE_CAPACITY);
        static List<Vector4> tmp_tangents = new List<Vector4>(TANGENT_CAPACITY);
        static List<Vector2> tmp_uvs = new List<Vector2>(UV_CAPCACITY);
        static List<Color32> tmp_colors = new List<Color32>(COLOR_CAPACITY);
        public const int MAX_GHOST_COUNT = 30;
        public Shader ghostShader;
        public Color32 color = new Color32(255, 255, 255, 0);
        [Tooltip("Remember to set color alpha to 0 if Additive is true")]
        public bool additive = true;
        public float fadeSpeed = 10;

        [Header("Sorting")]
        [SortingLayer]
        public int SortingLayer;
        public int SortingOrder;


        private SkeletonGhostRenderer[] pool;
        private MeshRenderer meshRenderer;
        private MeshFilter meshFilter;
        private Material[] ghostMaterials;
        /// <summary>
        /// Records whether each slot was running after the last update, so a slot is spawned once
        /// when it starts and deactivated once when it stops.
        /// </summary>
        private bool[] enabledPools = new bool[MAX_GHOST_COUNT];

        [Tooltip("0 is Color and Alpha, 1 is Alpha only.")]
        [Range(0, 1)]
        public float textureFade = 1;
        private void Start () {
            if (ghostShader == null) ghostShader = Shader.Find(GhostingShaderName);
            meshFilter = GetComponent<MeshFilter>();
            meshRenderer = GetComponent<MeshRenderer>();
            // The pool has exactly MAX_GHOST_COUNT slots, so callers of either update overload may
            // pass at most 30 entries or indexing throws.
            pool = new SkeletonGhostRenderer[MAX_GHOST_COUNT];

            for (int i = 0; i < MAX_GHOST_COUNT; ++i) {
                var go = new GameObject(gameObject.name + " Ghost", typeof(SkeletonGhostRenderer));
                pool[i] = go.GetComponent<SkeletonGhostRenderer>();
                go.SetActive(false);
                go.hideFlags = GhostHideFlags;
            }
        }

        /// <summary>
        /// A slot runs while its spawn time is positive and no more than fadeDuration has passed.
        /// With time 5.0, spawn time 4.6 and fadeDuration 0.5, the elapsed time is 0.4, so the slot
        /// gets SetColor(0.8). At time 5.2 the elapsed time is 0.6, so the slot is deactivated.
        /// positions must be at least as long as spawnTimes.
        /// </summary>
        public void UpdateRenderers (Vector2[] positions, float[] spawnTimes, float time, float fadeDuration) {
            for (int i = 0; i < spawnTimes.Length; ++i) {
                var timeSinceSpawn = time - spawnTimes[i];
                var running = (timeSinceSpawn <= fadeDuration) && spawnTimes[i] > 0;
                if (running) {
                    // When Spawn fails, continue skips the flag update, so the slot stays disabled
                    // and the spawn is retried on the next call.
                    if (!enabledPools[i] && !Spawn(i, positions[i])) continue; // Skin not ready for ghosting.

                    pool[i].SetColor(timeSinceSpawn / fadeDuration);
                } else {
                    if (enabledPools[i]) {
                        pool[i].gameObject.SetActive(false);
                    }
                }
                enabledPools[i] = running;
            }
        }
        /// <summary>
        /// Runs the same per-slot logic over raw buffers of fixed-point values converted to float.
        /// Both buffers must hold spawnCount entries. The two-argument Vector3 puts the ghost at z
        /// 0.
        /// </summary>
        public unsafe void UpdateRenderers(int spawnCount, Photon.Deterministic.FPVector2* positions, Photon.Deterministic.FP* spawnTimes,  float time, float fadeDuration) {
            for (int i = 0; i < spawnCount; ++i) {
                var spawnTime = spawnTimes[i].AsFloat;
                var timeSinceSpawn = time - spawnTime;
                var running = (timeSinceSpawn <= fadeDuration) && spawnTime > 0;
                if (running) {
                    if (!enabledPools[i])
                    {
                        var position = positions[i];
                        if (!Spawn(i, new UnityEngine.Vector3(position.X.AsFloat, position.Y.AsFloat)))  // Skin not ready for ghosting.
                        {
                            continue;
                        }
                        
                    }
                    pool[i].SetColor(timeSinceSpawn / fadeDuration);
                } else {
                    if (enabledPools[i]) {
                        pool[i].gameObject.SetActive(false);
                    }
                }
                enabledPools[i] = running;
            }
        }
        
        /// <summary>
        /// Returns false without touching the ghost if the mesh or the first shared material is
        /// missing. The materials are built once, so later changes to ghostShader or textureFade do
        /// not reach them.
        /// </summary>
        public bool Spawn (int index, Vector3 position) {
            var mesh = meshFilter.sharedMesh;

            if (mesh == null) return false;          // Skin not ready.
            if (ghostMaterials == null) {            // First spawn.
                if (meshRenderer == null) meshRenderer = GetComponent<MeshRenderer>();

                var sharedMaterials = meshRenderer.sharedMaterials;
                if(sharedMaterials.Length == 0 || sharedMaterials[0] == null) {
                    return false;
                }
                ghostMaterials = new Material[sharedMaterials.Length];
                for (int i = 0; i < ghostMaterials.Length; i++) {
                    var m = new Material(sharedMaterials[i]);
                    m.shader = ghostShader;
                    m.color = Color.white;
                    if (m.HasProperty("_TextureFade")) m.SetFloat("_TextureFade", textureFade);
                    ghostMaterials[i] = m;
                }
            }

            var ghost = pool[index];
            var t = ghost.gameObject.transform;
            t.parent = transform; // For scene organization.


            mesh.GetVertices(tmp_verticies);
            mesh.GetNormals(tmp_normals);
            // Only submesh 0's triangles are read.
            mesh.GetTriangles(tmp_triangles, 0);
            mesh.GetColors(tmp_colors);
            mesh.GetTangents(tmp_tangents);
            mesh.GetUVs(0, tmp_uvs);

            ghost.Initialize(tmp_verticies, tmp_normals, tmp_triangles, tmp_colors, tmp_tangents, tmp_uvs, ghostMaterials, color, additive, fadeSpeed, SortingLayer, SortingOrder);



            // Rotation and scale are reset while the ghost is still parented, so it takes this
            // object's world rotation and scale. Unparenting then keeps that world transform, so
            // the ghost stays put when this object moves.
            t.position = position;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            t.parent = null;

            return true;
        }

        /// <summary>
        /// Frees the pool objects and the ghost materials this component created. Either may be
        /// null if Start or a successful Spawn never ran.
        /// </summary>
        void OnDestroy () {
            if (pool != null) {
                for (int i = 0; i < MAX_GHOST_COUNT; ++i) {
                    if (pool[i] != null)
                        pool[i].Cleanup();
                }
            }

            if (ghostMaterials != null) {
                for (int i = 0; i < ghostMaterials.Length; i++) {
                    Destroy(ghostMaterials[i]);
                }
            }
        }
    }
}
