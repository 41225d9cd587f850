/*
 * Reflection helpers for a Type: one memoizes GetFields results per type in a dictionary the
 * caller owns, two scan a class's public static fields and keep those carrying a given attribute
 * or of an exact field type, and one reads a single public static field by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ReflectionUtil {
  /// <summary>
  /// The cache must be non-null. The flags are not part of the key, so once a type is cached, later
  /// calls with other flags get the same array back.
  /// </summary>
  public static FieldInfo[] GetFieldsNoAlloc(this Type type, ref Dictionary<Type, FieldInfo[]> cache, BindingFlags flags) {
    FieldInfo[] fields = null;
    if (cache.TryGetValue(type, out fields)) {
      return fields;
    }
    fields = type.GetFields(flags);
    cache.Add(type, fields);
    return fields;
  }
  public static List<FieldInfo> GetStaticFieldsWithAttribute(this Type classType, Type attributeType) {
    var staticFields = new List<FieldInfo>();
    FieldInfo[] fields = classType.GetFields(BindingFlags.Public | BindingFlags.Static);
    for (int i = 0; i < fields.Length; i++) {
      if (Attribute.IsDefined(fields[i], attributeType)) {
        staticFields.Add(fields[i]);
      }
    }

    return staticFields;
  }

  public static List<FieldInfo> GetStaticFieldsOfType(this Type classType, Type fieldType) {
    var staticFields = new List<FieldInfo>();
    FieldInfo[] fields = classType.GetFields(BindingFlags.Public | BindingFlags.Static);
    for (int i = 0; i < fields.Length; i++) {
      // Exact type equality, so fields of a derived type or an interface type do not match.
      if (fields[i].FieldType == fieldType) {
        staticFields.Add(fields[i]);
      }
    }

    return staticFields;
  }

  public static T GetStaticFieldValue<T>(this Type classType, string name) {
    var field = classType.GetField(name, BindingFlags.Public | BindingFlags.Static);
    // The field type must equal T exactly; GetValue(null) works because the field is static.
    if (field != null && field.FieldType == typeof(T)){
      return (T) field.GetValue(null);
    }

    // Failure is logged, not thrown, and the caller gets default(T).
    if (field == null)
      Debug.LogErrorFormat("Field {0} not found", name);
    else {
      Debug.LogErrorFormat("Field {0} is not of type {1}", name, typeof(T));
    }

    return default;
  }
}
