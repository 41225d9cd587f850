using UnityEngine;
using Sirenix.OdinInspector;

public class CompileDependentValue : MonoBehaviour
{
    public InspectorValue[] Values;

    public bool SetWehenDirectiveNotSet;
    
    /// <summary>
    /// Odin's ValueDropdown resolves this string to a member that supplies the selectable entries.
    /// </summary>
    [ValueDropdown("GetCompileDirectives")]
    public string[] CompileDirectives;
}
