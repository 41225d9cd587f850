/*
 * Asset holding an ordered array of phases.
 */
using System;
using Sirenix.OdinInspector;

namespace Quantum
{
	namespace Retimed.Assets
	{
		[Serializable]
		[ScriptableObjectAsset]
		public class Mission
		{
			public Phase[] Phases;
		}
	}
}
