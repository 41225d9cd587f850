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

    public static string[] GetCompileDirectives() => RuntimeCompileDirectives.GetNames();

    /// <summary>
    /// Assigns the values when any listed directive is enabled, or, with SetWehenDirectiveNotSet,
    /// when none is. Unknown names count as not enabled.
    /// </summary>
    public void Awake()
    {
        var directives = RuntimeCompileDirectives.Directives;
        var compileDirectiveSet = false;
        for (var i = 0; i < CompileDirectives.Length; i++)
        {
            var index = directives.FindIndex(c => c.Name == CompileDirectives[i]);
            compileDirectiveSet |= index != -1 && directives[index].Enabled;
        }

        if (compileDirectiveSet != SetWehenDirectiveNotSet)
        {
            for (var i = 0; i < Values.Length; i++)
            {
                Values[i].AssignValue();
            }
        }
    }
}
