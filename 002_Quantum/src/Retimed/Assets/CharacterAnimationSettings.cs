/*
 * Samples baked skeletal animation data to give a bone's 2D offset and the death colliders for a
 * player's pose. A bone sample first blends the start and end frame of one AnimationState, then
 * blends the Previous and Current states by MixPercentage, and last mirrors the result when
 * Direction is set. Death colliders are not blended but taken from the nearer state and frame.
 * Lookups index Animations by the state's Type cast to int, so the array order must follow that
 * enum, and every frame must hold each bone index asked for.
 */
using System;
using Photon.Deterministic;
using Quantum.Retimed.Util;

namespace Quantum.Retimed.Assets {
    /// <summary>
    /// Settings for the skeletal animation systems.
    /// </summary>
    [Serializable]
    public class CharacterAnimationSettings {
        
        

        public AnimationData[] Animations;
        public FPVector2 RootOffset;
        public FPVector2 TargetIKOffset;
        public FPVector2 BarrelOffset;
        public FP PistolRotationOffset;

        



        #region Offset Getter
        /// <summary>
        /// Above a MixPercentage of 1 only Current is sampled; at 1 or below both states are
        /// sampled and lerped unclamped, so 0.25 gives a pose a quarter of the way from Previous to
        /// Current.
        /// </summary>
        public Transform2DOffset GetBonePosition(int boneIndex, PlayerAnimation playerAnimation) {
            Transform2DOffset bonePos;
            if (playerAnimation.MixPercentage > 1) {
                bonePos = GetBonePosition(boneIndex, playerAnimation.Current);
            } else {
                Transform2DOffset prev = GetBonePosition(boneIndex, playerAnimation.Previous);
                Transform2DOffset curr = GetBonePosition(boneIndex, playerAnimation.Current);
                bonePos = Transform2DOffsetUtil.LerpUnclamped(prev, curr, playerAnimation.MixPercentage);
            }
            // Mirroring comes after blending, so both states flip together: the X position and the
            // rotation are negated.
            if (playerAnimation.Direction) {
                bonePos.Position = bonePos.Position.FlipX();
                bonePos.Rotation = -bonePos.Rotation;
            }
            return bonePos;
        }


        public Transform2DOffset GetBonePosition(int boneIndex, AnimationState animationState) {
            var anim = Animations[(int) animationState.Type];
            Transform2DOffset startPos = anim.Frames[animationState.StarFrameIndex].Bones[boneIndex];
            Transform2DOffset endPos = anim.Frames[animationState.EndFrameIndex].Bones[boneIndex];
            return Transform2DOffsetUtil.LerpUnclamped(startPos, endPos, animationState.FrameInterpolation);
        }

        public RotatedBox2D[] GetDeathColliders(PlayerAnimation playerAnimation, int subskinIndex) {
            // Picks the nearer state and frame instead of interpolating: a MixPercentage of 0.3
            // selects Previous, and a FrameInterpolation of 0.7 in it selects EndFrameIndex;
            // unlike bone positions, the colliders are not mirrored by Direction.
            AnimationState animState = playerAnimation.MixPercentage > FP._0_50 ? playerAnimation.Current : playerAnimation.Previous;
            int frameIndex = animState.FrameInterpolation > FP._0_50 ? animState.EndFrameIndex : animState.StarFrameIndex;
            Assert.Check(Animations[(int) animState.Type].Frames[frameIndex].SubskinDeathColliders.Length > subskinIndex,
                $"type: {animState.Type} frameIndex: {frameIndex} subskinIndex: {subskinIndex}");
            return Animations[(int) animState.Type].Frames[frameIndex].SubskinDeathColliders[subskinIndex].Collider;
        }

        #endregion
        
        
        #region Animation Structs
        
        [Serializable]
        public struct AnimationData {
            public string Name;
            public FP Duration;
            public bool Loop;
            public FP Speed;
            public FP Offset;
            public AnimationFrame[] Frames;
        }
        
        [Serializable]
        public struct AnimationFrame {
            public Transform2DOffset[] Bones;
            public DeathColliders[] SubskinDeathColliders;
        }
        
        [Serializable]
        public struct DeathColliders {
            public RotatedBox2D[] Collider;
        }
        
        [Serializable]
        public struct RotatedBox2D {
            public FPVector2 Extends;
            public FPVector2 Position;
            public FP       Rotation;
        }



        #endregion
    }
}
