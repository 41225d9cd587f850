/*
 * Bakes per-character collision and animation data in play mode. For each character skin it spawns
 * the prefab at the origin and turns its hitbox polygons into fixed-point colliders plus
 * X-mirrored copies. For every subskin it then poses the Spine skeleton at 10 samples per second
 * of each configured animation, recording bone world positions and rotations and a rotated box per
 * body part. Results go into the CharacterSkinSettings entry with the same index as the skin in
 * Assets.CharacterSkins. It runs as a coroutine because each pose needs frames to pass before
 * transforms and meshes reflect it.
 */
using Photon.Deterministic;
using Quantum;
using Quantum.Retimed;
using Quantum.Retimed.Assets;
using Quantum.Retimed.Systems;
using Quantum.Retimed.Util;
using Sirenix.OdinInspector;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ExtractPlayerColliderInfo : MonoBehaviour {
    public GameSettingsScriptableObject GameSettings;
    public AssetsReferences Assets;



    /// <summary>
    /// Odin draws this as an inspector button; it starts only in play mode, because the bake
    /// instantiates objects and waits on frames through a coroutine.
    /// </summary>
    [Button]
    public void BackeAsync() {
        if (!Application.isPlaying) {
            Debug.LogWarning("Go into playmode");
            return;
        }
        StartCoroutine(ExecuteBackeAsync());
    }

    public IEnumerator ExecuteBackeAsync() {
        // Loads the fixed-point lookup tables before any FP conversion or normal calculation
        // below.
        FPMathUtils.LoadLookupTables(false);

        var characters = Assets.CharacterSkins;
        for (int i = 0; i < characters.Length; i++) {
            // Spawned at the origin with no rotation, so the world-space bone positions read later
            // are relative to the character root.
            var character = Instantiate(characters[i].CharacterPrefab, Vector3.zero, Quaternion.identity);
            // The prefab's local scale is applied by hand to hitbox points and part mesh vertices,
            // which are read in local coordinates.
            var scale = character.transform.localScale.ToFPVector2();
            var skeletonAnimation = character.SkeletonAnimation;
            var skeletonData = skeletonAnimation.SkeletonDataAsset.GetSkeletonData(false);
            var skeleton = skeletonAnimation.Skeleton;

            var skeletonUtility = character.GetComponent<SkeletonUtility>();

            var subskins = characters[i].Subskins;

            // Waits one frame so the new instance can finish initializing before its utility bones
            // are read.
            yield return null;

            var bones = skeletonUtility.utilityBones;
            // Only non-override utility bones are sampled, and sorting by skeleton index makes the
            // iteration follow skeleton order.
            bones.RemoveAll(b => b.mode == SkeletonUtilityBone.Mode.Override);
            bones.Sort((a, b) => a.bone.Data.Index.CompareTo(b.bone.Data.Index));

            int boneCount = skeleton.Bones.Count;

            var animations = characters[i].AnimationSettings.Animations;
            // One entry per configured animation, in the same order; an entry stays unset when its
            // animation is missing from the skeleton data.
            var animationDatas = new Quantum.Retimed.Assets.CharacterAnimationSettings.AnimationData[animations.Count];

            var characterSkinSetting = GameSettings.CharacterSkinSettings[i].Value;

            // colliders
            {
                // Colliders, FlippedColliders and HitboxBones are parallel arrays, all indexed
                // like character.HitBoxes.
                characterSkinSetting.Colliders = new PolygonCollider[character.HitBoxes.Length];
                characterSkinSetting.FlippedColliders = new PolygonCollider[character.HitBoxes.Length];

                for (int j = 0; j < character.HitBoxes.Length; j++) {
                    var points = character.HitBoxes[j].points;

                    //remove concave vertices
                    Physics2DUtil.EliminateConcavePoints(ref points);

                    //use fixed point vectors
                    var fpv = points.Select(p => FPVector2.Scale(p.ToFPVector2(), scale));

                    //change to left-handed coordinate system
                    var mirroredFpv = fpv.Select(v => new FPVector2(-v.X, v.Y));

                    //create colliders
                    characterSkinSetting.Colliders[j] = new PolygonCollider {
                        Guid = characters[i].Name + "Collider_" + character.HitBoxes[j].name,
                        Vertices = fpv,
                        Normals = FPVector2.CalculatePolygonNormals(fpv)
                    };
                    // The mirrored polygon gets its own normals and a Guid with FlippedCollider_
                    // in place of Collider_, so the two versions of a hitbox have distinct Guids.
                    characterSkinSetting.FlippedColliders[j] = new PolygonCollider {
                        Guid = characters[i].Name + "FlippedCollider_" + character.HitBoxes[j].name,
                        Vertices = mirroredFpv,
                        Normals = FPVector2.CalculatePolygonNormals(mirroredFpv)
                    };
                }

                // link to body part ID
                characterSkinSetting.HitboxBones = character.HitBoxes.Select(h => GetBoneID(h, skeleton));
                characterSkinSetting.ArmRootBone = GetBoneID(character.ArmRoot, skeleton);
            }


            // debris
            for (int s = 0; s < subskins.Length; s++) {
                // Animation frames and bone offsets are created only on the first subskin pass;
                // later passes reuse those frames and fill only their own slot in
                // SubskinDeathColliders.
                bool isFirstSubskin = s == 0;
                // Selects the Spine skin named prefix, underscore, postfix, so prefix A with
                // postfix B gives A_B.
                SpineUtil.SetSkin(skeletonAnimation, characters[i].SkinPrefix + "_" + subskins[s].SkinPostfix);

                for (int j = 0; j < animations.Count; j++) {
                    var animation = skeletonData.Animations.Find(a => a.Name == animations[j].Name);
                    if (animation == null) {
                        Debug.LogWarning($"animation {characters[i].Name}:{animations[j].Name} not found i={i} j={j}");
                        continue;
                    }

                    // sample 10 frames per second
                    var frameCount = Mathf.Max(1, Mathf.CeilToInt(animation.Duration / 0.1f));

                    if (isFirstSubskin) {
                        animationDatas[j] = new Quantum.Retimed.Assets.CharacterAnimationSettings.AnimationData {
                            Name = animation.Name,
                            Duration = animation.Duration.ToFP(),
                            Loop = animations[j].Loop,
                            Speed = animations[j].Speed.ToFP(),
                            Offset = animations[j].Offset.ToFP(),
                            Frames = new Quantum.Retimed.Assets.CharacterAnimationSettings.AnimationFrame[frameCount]
                        };
                    }

                    // Samples fall at f times 0.1 seconds: a 0.25 s animation gives ceil(2.5) = 3
                    // frames, at 0, 0.1 and 0.2, and a zero-length one still gets one frame at 0.
                    // The clamp keeps each sample time within the duration.
                    for (int f = 0; f < frameCount; f++) {
                        SpineUtil.PoseSkeleton(skeletonAnimation.skeleton,
                            animations[j].Name,
                            Mathf.Clamp(f * 0.1f, 0, animation.Duration),
                            skipInvalidAnimations: true);

                        // Two updates and the end of a rendered frame let the pose reach the
                        // utility bone transforms and part meshes before they are read.
                        yield return null;
                        yield return null;
                        yield return new WaitForEndOfFrame();

                        if (isFirstSubskin) {
                            // extact bone offsets
                            // remark: offsets are 0 for override bones.
                            Transform2DOffset[] boneOffsets = new Transform2DOffset[boneCount];

                            // Each offset is stored at its bone's skeleton index, so boneOffsets
                            // lines up with skeleton.Bones whatever the list order.
                            foreach (var b in bones) {
                                var t = b.transform;
                                int idx = b.bone.Data.Index;


                                // Rotation is the world z angle in radians, so 90 degrees becomes
                                // about 1.5708.
                                boneOffsets[idx] = new Transform2DOffset {
                                    Position = t.position.ToFPVector2(),
                                    Rotation = (t.eulerAngles.z * Mathf.Deg2Rad).ToFP()
                                };
                            }

                            // set animation data
                            animationDatas[j].Frames[f] = new Quantum.Retimed.Assets.CharacterAnimationSettings.AnimationFrame {
                                Bones = boneOffsets,
                                SubskinDeathColliders = new Quantum.Retimed.Assets.CharacterAnimationSettings.DeathColliders[subskins.Length],
                            };
                        }

                        // extract rotated rectangle collider
                        var colliders = new Quantum.Retimed.Assets.CharacterAnimationSettings.RotatedBox2D[character.Parts.Length];

                        // Each body part gets the smallest rotated rectangle around the convex
                        // hull of its scaled mesh vertices; a part with an empty mesh keeps a
                        // default box.
                        for (int k = 0; k < character.Parts.Length; k++) {
                            var mesh = character.Parts[k].mesh;
                            if (mesh.vertexCount > 0) {
                                var vertices = mesh.vertices.Select(v => Vector2.Scale(v, character.transform.localScale));

                                var rect = vertices.GetConvexHull().GetSmallestEnclosingRectangle();


                                if (k == 7 && s == 4) {
                                    Debug.Log($"rectangle extends: {rect.Extents}");
                                }

                                // If converting the rectangle to fixed point throws, the values
                                // are logged and that part keeps a default box.
                                try {
                                colliders[k] = new Quantum.Retimed.Assets.CharacterAnimationSettings.RotatedBox2D {
                                    Extends = rect.Extents.ToFPVector2(),
                                    Position = rect.Center.ToFPVector2(),
                                    Rotation = rect.Angle.ToFP()
                                };
                                } catch {
                                    Debug.LogError($"rectangle extends: {rect.Extents} center: {rect.Center} rotation:{rect.Angle}");
                                }
                            }
                        }

                        // Stores this subskin's boxes in the frame made on the first subskin pass,
                        // in the slot for index s.
                        animationDatas[j].Frames[f].SubskinDeathColliders[s].Collider = colliders;
                    }
                }
            }
            // save the data struct for each character
            characterSkinSetting.AnimationSettings.Animations = animationDatas;
            Destroy(character.gameObject);

            yield return null; // prevent freezes after loading, unity needs some time to recover and render menu again
        }

        Debug.Log("Finished");
    }

    /// <summary>
    /// Reads the bone name from the component's SkeletonUtilityBone and looks it up in the
    /// skeleton, so the component must carry one.
    /// </summary>
    public static int GetBoneID(Component component, Skeleton skeleton) {
        var name = component.GetComponent<SkeletonUtilityBone>().boneName;
        return skeleton.FindBoneIndex(name);
    }

    /// <summary>
    /// Averages every step-th value starting at offset; the divisor is the number of values taken, for
    /// example 10 values with step 3 take 4.
    /// </summary>
    public float GetAverageValue(float[] values, int offset, int step) {
        // If offset is at or past the end, no value is taken and 0 divided by 0 gives NaN.
        float sum = 0f;
        int count = 0;
        for (int i = offset; i < values.Length; i += step) {
            sum += values[i];
            count++;
        }
        sum /= count;
        return sum;
    }
}
