/*
 * Marker attributes for classes and fields, plus two field attributes that store a reset value or
 * a reset expression as text. They hold data only and act through whatever code reads them.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class NonSynced : Attribute {}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class ManualSynced : Attribute {}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class Singleton : Attribute {}

[AttributeUsage(AttributeTargets.Field)]
public class ResetValue : Attribute {
  public string Value;
  public ResetValue(string value) { Value = value; }
}

[AttributeUsage(AttributeTargets.Field)]
public class ResetExpression : Attribute {
  public string Expression;
  public ResetExpression(string expression) { Expression = expression; }
}
