/*
 * Attribute that stores an enum type; given a non-enum type it logs an error and enumType stays
 * null.
 */
using System;
using UnityEngine;

public class EnumListAttribute : PropertyAttribute
{
	public Type enumType { get; private set; }

    public EnumListAttribute(Type enumType)
    {
        if (enumType.IsEnum)
        {
            this.enumType = enumType;
        }
        else
        {
            Debug.LogError("The Attribute is not an enum!");
        }
    }
}
