/*
 * Camera tuning asset holding deterministic FP data: level and minimum bound sizes, normal and
 * tight player bounds, a velocity modifier and four smoothing factors. Odin titles group the
 * fields in the inspector, and no behaviour lives here.
 */
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum
{
	using System;

	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class CameraSetting
		{
			[TitleAttribute("Level")]
			public FPBounds2D MaxBounds;
			public FPVector2 MinBoundSize;
			[TitleAttribute("Player")]
			public FPBounds2D PlayerBounds;
			public FPBounds2D TightPlayerBounds;
			public Retimed.Util.FPVectorModifier2D VelocityModifier;
			[TitleAttribute("Interpolation")]
			public FP Smoothness;
			public FP TightSmoothness;
			public FP IncreaseVelocitySmoothness;
			public FP DecreaseVelocitySmoothness;
		}
	}
}
