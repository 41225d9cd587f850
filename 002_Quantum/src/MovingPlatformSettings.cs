using System;
using Photon.Deterministic;

namespace Quantum
{
	/// <summary>
	/// One moving platform of a level: it goes from Position to EndPosition and back, one way in
	/// Duration, with its collider Shapes placed relative to it.
	/// </summary>
	[Serializable]
	public class MovingPlatformSettings
	{
		public FPVector2 Position;
		public FPVector2 EndPosition;
		public FP Duration;
		public DynamicShapeOffset[] Shapes = new DynamicShapeOffset[0];
	}
}
