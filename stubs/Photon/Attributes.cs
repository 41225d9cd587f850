// Stand-in for Quantum's asset attribute (Photon Quantum engine): ScriptableObjectAsset marks a settings
// class that Unity wraps in a ScriptableObject; it changes nothing at run time.
using System;

namespace Quantum {
  [AttributeUsage(AttributeTargets.Class)]
  public class ScriptableObjectAssetAttribute : Attribute { }
}
