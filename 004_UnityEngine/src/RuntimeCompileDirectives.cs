using UnityEngine;
using System.Collections.Generic;

public class RuntimeCompileDirectives : MonoBehaviour
{
    //Serializes the Runtime Directives
    [HideInInspector]
    public List<CompileDirectiveSettings.CompileDirective> _directives;
    public static List<CompileDirectiveSettings.CompileDirective> Directives;

    public static string[] GetNames() => Directives == null ? new string[0] : Directives.ConvertAll(c => c.Name).ToArray();

    private void Awake()
    {
        //Sets a global compile directive reference this object can only be in the scene once.
        if (Directives == null)
        {
            // The first instance to wake wins. Later ones are ignored, and the static field keeps
            // this same list instance.
            Directives = _directives;
        }
    }
}
