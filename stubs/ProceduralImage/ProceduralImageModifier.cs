// Stands in for the Procedural UI Image asset's modifier base and ModifierID attribute
// (UnityEngine.UI.ProceduralImage); its ProceduralImage component and shader are not used by the project.
using System;

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary>Base of the corner-radius modifiers; the radius runs from top-left clockwise.</summary>
    [DisallowMultipleComponent]
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        protected Graphic graphic;
        protected Graphic _Graphic => graphic ??= GetComponent<Graphic>();
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierID : Attribute
    {
        public string Name;
        public ModifierID(string name) { Name = name; }
    }
}
