/*
 * Asset holding named on/off directive entries plus a string array; FormerlySerializedAs keeps
 * data saved under the old field name.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using UnityEngine.Serialization;

public class CompileDirectiveSettings : ScriptableObject
{
    [FormerlySerializedAs("CompileDirectives")] 
    public List<CompileDirective> Settings;
    public string[] NativeDirectives;
    
    [Serializable]
    public struct CompileDirective
    {
        public string Name;
        public bool Enabled;
    }
}
