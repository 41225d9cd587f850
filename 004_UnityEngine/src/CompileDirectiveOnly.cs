/*
 * Deletes its GameObject on Awake depending on whether any chosen directive is enabled in
 * RuntimeCompileDirectives.Directives, which that component's Awake must fill first; otherwise
 * only this component is removed.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class CompileDirectiveOnly : MonoBehaviour
{
    public bool RemoveWhenDirectiveSet;

    [ValueDropdown("GetCompileDirectives")]
    public string[] CompileDirectives;

    public static string[] GetCompileDirectives() => RuntimeCompileDirectives.GetNames();

    public void Awake()
    {
        if (ShouldBeRemoved())
        {
            Destroy(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    public bool ShouldBeRemoved()
    {
        var directives = RuntimeCompileDirectives.Directives;
        var compileDirectiveSet = false;
        for (var i = 0; i < CompileDirectives.Length; i++)
        {
            var index = directives.FindIndex(c => c.Name == CompileDirectives[i]);
            if (index != -1)
            {
                compileDirectiveSet |= directives[index].Enabled;
            }
            else
            {
                Debug.LogWarning($"Invalid directive name {CompileDirectives[i]} in: {name}", this);
            }
        }

        // Unknown names count as not enabled, so with RemoveWhenDirectiveSet false and no listed
        // directive enabled (or an empty list), false == false removes the object.
        return compileDirectiveSet == RemoveWhenDirectiveSet;
    }
}
