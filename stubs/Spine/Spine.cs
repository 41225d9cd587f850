// Stands in for the Spine runtime and spine-unity plug-in (Spine, Spine.Unity, Spine.Unity.Modules,
// Spine.Unity.MeshGeneration): skeletons with bones, skins and animations by name, and an animation state
// that keeps its tracks and times; nothing is posed or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class BoneData
    {
        public int Index;
        public string Name;
    }

    public class Bone
    {
        public BoneData Data;
        public float X, Y, Rotation;
    }

    public class Skin
    {
        public string Name;
        public Skin(string name) { Name = name; }
    }

    public class Animation
    {
        public string Name;
        public float Duration;
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class SkeletonData
    {
        public string Name;
        public List<BoneData> Bones = new List<BoneData>();
        public List<Skin> Skins = new List<Skin>();
        public List<Animation> Animations = new List<Animation>();
        public Animation FindAnimation(string name) => Animations.Find(a => a.Name == name);
        public Skin FindSkin(string name) => Skins.Find(s => s.Name == name);
    }

    public class Skeleton
    {
        public SkeletonData Data;
        public List<Bone> Bones = new List<Bone>();
        public Skin Skin;
        public float Time, X, Y;
        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (var b in data.Bones) Bones.Add(new Bone { Data = b });
        }
        public int FindBoneIndex(string name) => Bones.FindIndex(b => b.Data.Name == name);
        public void SetSkin(Skin skin) => Skin = skin;
        public void SetSkin(string name) => Skin = Data.FindSkin(name) ?? throw new ArgumentException("Skin not found: " + name);
        /// <summary>
        /// These three do nothing here, while the Spine runtime resets bones and slots to the setup
        /// pose and computes world transforms in them; Bone.X, Y and Rotation keep whatever was
        /// last assigned.
        /// </summary>
        public void SetToSetupPose() { }
        public void SetSlotsToSetupPose() { }
        public void UpdateWorldTransform() { }
        public void Update(float delta) => Time += delta;
    }

    public class TrackEntry
    {
        public Animation animation;
        public bool Loop;
        public float trackTime, trackLast = -1, nextTrackLast = -1, timeScale = 1, mixTime, mixDuration, totalAlpha = 1, Alpha = 1;
        public TrackEntry MixingFrom;
        public Animation Animation => animation;
        public float TrackTime { get => trackTime; set => trackTime = value; }
        public float TimeScale { get => timeScale; set => timeScale = value; }
        public float AnimationTime => animation == null || animation.Duration <= 0 ? trackTime : Loop ? trackTime % animation.Duration : Math.Min(trackTime, animation.Duration);
        public bool IsComplete => animation != null && trackTime >= animation.Duration;
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public SkeletonData Data;
        public float TimeScale = 1;
        /// <summary>
        /// This constructor takes SkeletonData, while the Spine runtime's AnimationState takes an
        /// AnimationStateData, which also gives SetAnimation its default mix duration; mixDuration
        /// stays 0 here.
        /// </summary>
        public AnimationState(SkeletonData data) { Data = data; }
        public TrackEntry GetCurrent(int track) => track < tracks.Count ? tracks[track] : null;
        public TrackEntry SetAnimation(int track, string name, bool loop) => SetAnimation(track, Data.FindAnimation(name) ?? throw new ArgumentException("Animation not found: " + name), loop);
        public TrackEntry SetAnimation(int track, Animation animation, bool loop)
        {
            while (tracks.Count <= track) tracks.Add(null);
            var from = tracks[track];
            return tracks[track] = new TrackEntry { animation = animation, Loop = loop, MixingFrom = from?.animation == null ? null : from };
        }
        public void Update(float delta)
        {
            foreach (var t in tracks)
                if (t != null)
                {
                    t.trackLast = t.trackTime;
                    t.trackTime += delta * TimeScale * t.timeScale;
                    t.nextTrackLast = t.trackTime;
                    // MixingFrom is dropped on every update, whatever mixDuration is; the Spine
                    // runtime keeps the previous entry until its mix time reaches the mix
                    // duration.
                    t.MixingFrom = null;
                }
        }
        /// <summary>
        /// Poses nothing and always returns true; the Spine runtime applies each track's timelines
        /// to the skeleton and returns whether any animation was applied.
        /// </summary>
        public bool Apply(Skeleton skeleton) => true;
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData Data = new SkeletonData();
        public SkeletonData GetSkeletonData(bool quiet) => Data;
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton skeleton;
        public bool valid;
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData());
            valid = true;
        }
        public virtual void LateUpdate() { }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public string AnimationName;
        public bool loop, ManualUpdate;
        public float timeScale = 1;
        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            state = new AnimationState(skeleton.Data);
        }
        public void Update(float deltaTime)
        {
            if (!valid) return;
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
        }
        void Update() { if (!ManualUpdate) Update(Time.deltaTime); }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }
        public Mode mode;
        public string boneName;
        public Bone bone;
    }

    public class SkeletonUtility : MonoBehaviour
    {
        public List<SkeletonUtilityBone> utilityBones = new List<SkeletonUtilityBone>();
    }
}

namespace Spine.Unity.Modules
{
    public class SkeletonPartsRenderer : MonoBehaviour { }
}

namespace Spine.Unity.MeshGeneration { public class SmartMesh { } }
