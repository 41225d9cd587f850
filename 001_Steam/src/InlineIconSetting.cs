/*
 * Holds the shared inline icon scale, offset and spacing; edits during play re-localize every
 * text.
 */
using I2.Loc;
using UnityEngine;

public class InlineIconSetting : ScriptableObject
{
    public float Scale = 1;
    public float VOffset;
    public float Space;

    public void OnValidate()
    {
        if (Application.isPlaying) {
            LocalizationManager.LocalizeAll(true);
        }
    }
}
