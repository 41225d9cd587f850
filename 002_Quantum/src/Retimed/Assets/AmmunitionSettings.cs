/*
 * Asset data for ammunition: a fixed-point 2D bounds collider and an array of integer respawn
 * durations.
 */
using System;
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum.Retimed.Assets {
    [Serializable]
    [ScriptableObjectAsset]
    public class AmmunitionSettings {
        public FPBounds2D Collider;
        public int[] AmmunitionRespawnDurations;
        
        
        
    }

}
