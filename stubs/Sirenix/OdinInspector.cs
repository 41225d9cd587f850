// Stand-in for Sirenix.OdinInspector (the Odin Inspector plug-in for Unity): editor-only attributes,
// here empty so the fields they mark compile; they change nothing at run time.
using System;

namespace Sirenix.OdinInspector {
  public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }
  public enum InfoMessageType { None, Info, Warning, Error }

  /// <summary>
  /// Every constructor here discards its arguments, and nothing reads these attributes; Odin's own
  /// attributes keep their arguments as members, such as TitleAttribute.Title, for its inspector
  /// drawers to read.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  public class TitleAttribute : Attribute { public TitleAttribute(string title) { } }
  public class InlineEditorAttribute : Attribute {
    public InlineEditorAttribute() { }
    public InlineEditorAttribute(InlineEditorModes mode) { }
  }
  public class ButtonAttribute : Attribute {
    public ButtonAttribute() { }
    public ButtonAttribute(string name) { }
  }
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  public class ShowIfAttribute : Attribute {
    public ShowIfAttribute(string condition) { }
    public ShowIfAttribute(string condition, object value) { }
  }
  public class ValueDropdownAttribute : Attribute { public ValueDropdownAttribute(string valuesGetter) { } }
  public class HideLabelAttribute : Attribute { }
  public class HorizontalGroupAttribute : Attribute { public HorizontalGroupAttribute(string group) { } }
  public class LabelWidthAttribute : Attribute { public LabelWidthAttribute(float width) { } }
  public class LabelTextAttribute : Attribute { public LabelTextAttribute(string text) { } }
  public class PreviewFieldAttribute : Attribute {
    public PreviewFieldAttribute() { }
    public PreviewFieldAttribute(float height) { }
  }
  public class RequiredAttribute : Attribute { }
  public class ListDrawerSettingsAttribute : Attribute {
    public bool DraggableItems { get; set; }
    public bool ShowIndexLabels { get; set; }
  }
  public class PropertyRangeAttribute : Attribute { public PropertyRangeAttribute(double min, double max) { } }
  public class InlinePropertyAttribute : Attribute { }
  public class InfoBoxAttribute : Attribute {
    public InfoBoxAttribute(string message, InfoMessageType type, string visibleIf) { }
  }
  public class FilePathAttribute : Attribute {
    public string Extensions { get; set; }
    public bool RequireExistingPath { get; set; }
    public bool AbsolutePath { get; set; }
  }
  public class ChildGameObjectsOnlyAttribute : Attribute { }
}
