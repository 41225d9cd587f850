/*
 * Marker attribute with no members; it stores no data and runs no logic.
 */
using System;

public class NotNullAttribute : Attribute { }
