/*
 * Asset data of fixed-point timings: dash spawn interval and fade duration, decoil lifetime and
 * fade duration.
 */
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum.Retimed.Assets {
    [System.Serializable]
    [ScriptableObjectAsset]
    public class AnimationSettings {

        public FP DashSpawnInterval;
        public FP DashFadeDuration;

        public FP DecoilLifeTime;
        public FP DecoilFadeDuration;
        
    }

}
