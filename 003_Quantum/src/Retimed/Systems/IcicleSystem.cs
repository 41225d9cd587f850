using Photon.Deterministic;
using Quantum.Core;
using Quantum.Retimed.Components;
using Quantum.Retimed.Components.Enemy;
using Quantum.Retimed.Props;
using Quantum.Retimed.Util;
using static Quantum.Retimed.Util.FPMathUtil;

namespace Quantum.Retimed.Systems {
	public class IcicleSystem : SystemBase {
		/// <summary>
		/// Overlaps test only dynamic colliders and linecasts only static ones.
		/// </summary>
		private const DynamicScene.OverlapOptions      SkipNormalAndStatic = DynamicScene.OverlapOptions.SkipNormal | DynamicScene.OverlapOptions.SkipStatic;
		private const DynamicScene.LinecastOptions SkipNormalAndDynamic = DynamicScene.LinecastOptions.SkipNormal | DynamicScene.LinecastOptions.SkipDynamic;
		
		public override unsafe void OnInit(Frame f) {
			// One icicle is created for each position stored in the level asset.
			IciclePosition[] icicles = ((LevelData) (AssetObject) f.Map.UserAsset).Icicles;
			
			for (int i = 0; i < icicles.Length; i++) {
				Icicle* icicle = f.CreateIcicle();
				
				icicle->Fields.StartPosition = icicles[i].StartPosition;
				
				icicle->DynamicBody.InitKinematic(GameSettings.Instance.IcicleSettings.WallCollider);
				// Icicles start with their wall body disabled and their danger trigger off.
				icicle->DynamicBody.Enabled = false;
				icicle->DynamicBody.Layer = GameSettings.Instance.DynamicLevelLayer;
				// A plain solid wall on every side: no bounce, pass or climb flags.
				icicle->DynamicWall.Type = 0;
				icicle->DangerTrigger.Disabled = true;
				icicle->DangerTrigger.Trigger = GameSettings.Instance.IcicleSettings.DangerTrigger;
				icicle->LocalTime.Reset();
			}
		}
	}
}
