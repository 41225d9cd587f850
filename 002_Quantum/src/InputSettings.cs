/*
 * Deterministic FP thresholds for horizontal, aim and ducking input, plus a mouse aim distance.
 */
using System;
using Photon.Deterministic;
using Sirenix.OdinInspector;

namespace Quantum
{
	using System;

	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class InputSettings
		{
			public FP HorizontalInputThreshold;
			public FP AimInputThreshold;
			public FP DuckingThreshold;

			public FP MouseAimDistance;
		}
	}
}
