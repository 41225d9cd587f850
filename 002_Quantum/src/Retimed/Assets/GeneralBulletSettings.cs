using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum.Retimed.Assets {
    [ScriptableObjectAsset]
    [System.Serializable]
    public class GeneralBulletSettings {



        /// <summary>
        /// Defaults to 10 when the asset sets nothing, as DefaultSpeed to 20; the other fields default to zero.
        /// </summary>
        public FP MaxLifeTime = 10;
        public FP DefaultSpeed = 20;
        public FP TrailAlpha;
        public FP TrailLength;
        public FP RippleDistance;
        public FPScaledCurve RippleSizeOverTime;
        public FP RelativeVelocity;
        public Collider2D DangerTrigger;
        
        
    }
}
