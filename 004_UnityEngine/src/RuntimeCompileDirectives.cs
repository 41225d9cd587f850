using UnityEngine;
using System.Collections.Generic;

public class RuntimeCompileDirectives : MonoBehaviour
{
    //Serializes the Runtime Directives
    [HideInInspector]
    public List<CompileDirectiveSettings.CompileDirective> _directives;
    public static List<CompileDirectiveSettings.CompileDirective> Directives;
    /// <summary>
    /// The project's directive settings; Awake copies them into _directives when nothing has filled it.
    /// </summary>
    public CompileDirectiveSettings Settings;

    public static string[] GetNames() => Directives == null ? new string[0] : Directives.ConvertAll(c => c.Name).ToArray();

    private void Awake()
    {
        if ((_directives == null || _directives.Count == 0) && Settings != null)
        {
            _directives = Settings.Settings;
        }

        //Sets a global compile directive reference this object can only be in the scene once.
        if (Directives == null)
        {
            // The first instance to wake wins. Later ones are ignored, and the static field keeps
            // this same list instance.
            Directives = _directives;
        }
    }
}
