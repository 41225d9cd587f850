// Stands in for the SoftMask plug-in (SoftMasking): a component that holds its mask source; nothing is masked.
using UnityEngine;

namespace SoftMasking
{
    public class SoftMask : MonoBehaviour
    {
        public RectTransform separateMask;
    }
}
