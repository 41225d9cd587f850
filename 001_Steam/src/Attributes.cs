using System;

/// <summary>
/// Marker attributes for classes and fields.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class NonSynced : Attribute {}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class ManualSynced : Attribute {}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class Singleton : Attribute {}
