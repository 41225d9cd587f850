/*
 * Lets a serialized entry name a member of a chosen Component and hold a value to write into it
 * through reflection. PropertyNames feeds the inspector dropdown, GetPropertyType decides which
 * single value field the inspector shows, and AssignValue writes the matching value when it is
 * called. Properties are looked up before fields in each place, so a name found as both resolves
 * to the property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class InspectorValue {
  /// <summary>
  /// Only members of exactly these types are offered, and GetValue handles the same seven.
  /// </summary>
  static readonly Type[] SupportedTypes = new Type[] {
    typeof(bool),
    typeof(float),
    typeof(int),
    typeof(string),
    typeof(Vector2),
    typeof(Vector3),
    typeof(Color),
  };
  
  public Component Component;
  
  [ShowIf(nameof(ComponentNotNull))] [ValueDropdown(nameof(PropertyNames))] public string Property;
  
  [ShowIf(nameof(ShowBoolValue))]   public bool    BoolValue;
  [ShowIf(nameof(ShowFloatValue))]  public float   FloatValue;
  [ShowIf(nameof(ShowIntValue))]    public int     IntValue;
  [ShowIf(nameof(ShowStringValue))] public string  StringValue;
  [ShowIf(nameof(ShowVector2Value))] public Vector2 Vector2Value;
  [ShowIf(nameof(ShowVector3Value))] public Vector3 Vector3Value;
  [ShowIf(nameof(ShowColorValue))] public Color   ColorValue;

  public bool ComponentNotNull {
    get { return Component != null; }
  }
  /// <summary>
  /// Each flag is true only when the member's type matches exactly, so at most one value field is
  /// shown.
  /// </summary>
  public bool ShowBoolValue {
    get { return Component != null && GetPropertyType() == typeof(bool); }
  }
  public bool ShowFloatValue {
    get { return Component != null && GetPropertyType() == typeof(float); }
  }
  public bool ShowIntValue {
    get { return Component != null && GetPropertyType() == typeof(int); }
  }
  public bool ShowStringValue {
    get { return Component != null && GetPropertyType() == typeof(string); }
  }
  public bool ShowVector2Value {
    get { return Component != null && GetPropertyType() == typeof(Vector2); }
  }
  public bool ShowVector3Value {
    get { return Component != null && GetPropertyType() == typeof(Vector3); }
  }
  public bool ShowColorValue {
    get { return Component != null && GetPropertyType() == typeof(Color); }
  }

  /// <summary>
  /// Does nothing when Component is null or when no public property or field has that name.
  /// </summary>
  public void AssignValue() {
    if (Component != null) {
      var componentType = Component.GetType();

      var property = componentType.GetProperty(Property);
      if (property != null) {
        property.SetValue(Component, GetValue(property.PropertyType));
        return;
      }

      var field = componentType.GetField(Property);
      if (field != null) {
        field.SetValue(Component, GetValue(field.FieldType));
        return;
      }
      
      return;
    }
  }

  public List<string> PropertyNames() {
    var list = new List<string>();

    if (Component != null) {
      var componentType = Component.GetType();

      // Properties must have a setter; fields are filtered by type only.
      var properties =
        from property in componentType.GetProperties()
        where property.CanWrite && SupportedTypes.Contains(property.PropertyType)
        select property.Name;

      list.AddRange(properties);

      var fields =
        from field in componentType.GetFields()
        where SupportedTypes.Contains(field.FieldType)
        select field.Name;

      list.AddRange(fields);
    }
    
    return list;
  }

  /// <summary>
  /// Returns null when Component or Property is unset or when the name matches nothing, which hides
  /// every value field.
  /// </summary>
  public Type GetPropertyType() {
    if (Component != null && Property != null) {
      var componentType = Component.GetType();
      var property      = componentType.GetProperty(Property);

      if (property != null) {
        return property.PropertyType;
      }

      var field = componentType.GetField(Property);

      if (field != null) {
        return field.FieldType;
      }
    }

    return null;
  }

  /// <summary>
  /// Picks the stored value by exact type and boxes it as object for SetValue.
  /// </summary>
  public object GetValue(Type type) {
    if (type == typeof(bool)) {
      return BoolValue;
    }

    if (type == typeof(float)) {
      return FloatValue;
    }

    if (type == typeof(int)) {
      return IntValue;
    }

    if (type == typeof(string)) {
      return StringValue;
    }

    if (type == typeof(Vector2)) {
      return Vector2Value;
    }

    if (type == typeof(Vector3)) {
      return Vector3Value;
    }
    
    if (type == typeof(Color)) {
      return ColorValue;
    }

    // Reached for any type outside the seven above.
    throw new NotSupportedException();
  }
}
