using System;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Photon.Deterministic;

namespace Quantum {
    public static class FrameDiffer {
        /// <summary>
        /// Holds the instance fields of a type, both public and non-public, so the dump shows its
        /// full stored state.
        /// </summary>
        class ReflectType {
            public FieldInfo[] Fields;
            public int Length = 1;
            public MethodInfo Element;

            public static ReflectType Create(Type t) {
                
                // Primitives, enums, strings and the fixed-point math types are leaves. They print
                // through ToString and are not expanded field by field.
                if (t.IsPrimitive || t.IsEnum || primitiveTypes.Contains(t)) {
                    return null;
                }

                ReflectType result;
                // Reflection runs once per type, and later calls reuse the cached field list.
                if (!lookup.TryGetValue(t, out result)) {
                    result = new ReflectType();
                    result.Fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    // An inline array shows reflection its first element only; the others are read past it.
                    var inline = t.GetCustomAttribute<InlineArrayAttribute>();
                    if (inline != null) {
                        result.Length = inline.Length;
                        result.Element = typeof(FrameDiffer).GetMethod(nameof(ElementAt), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(t, result.Fields[0].FieldType);
                    }
                    lookup.Add(t, result);
                }
                return result;
            }

            static Dictionary<Type, ReflectType> lookup = new Dictionary<Type, ReflectType>();
            static HashSet<Type> primitiveTypes = new HashSet<Type>() { typeof(FP), typeof(FPVector2), typeof(FPVector3), typeof(FPQuaternion), typeof(string) };
        }

        /// <summary>
        /// Writes one line per value, indented two spaces for each nesting level. Leaves (and null)
        /// show "name: value", and composites show only the name, followed by their fields and
        /// array elements. An object that is already being written further up shows as a cycle.
        /// </summary>
        static void Calculate(StringBuilder sb, string name, object value, int depth, HashSet<object> path) {
            var rt = value == null ? null : ReflectType.Create(value.GetType());
            if (rt == null) {
                sb.AppendLine(new string(' ', depth * 2) + name + ": " + (value ?? "null"));
            }
            else if (!value.GetType().IsValueType && !path.Add(value)) {
                sb.AppendLine(new string(' ', depth * 2) + name + ": (cycle)");
            }
            else {
                sb.AppendLine(new string(' ', depth * 2) + name);

                foreach (var f in rt.Fields) {
                    Calculate(sb, f.Name, f.GetValue(value), depth + 1, path);
                }
                for (int i = 1; i < rt.Length; i++) {
                    Calculate(sb, "[" + i + "]", rt.Element.Invoke(null, new[] { value, i }), depth + 1, path);
                }
                if (value is Array array) {
                    var index = 0;
                    foreach (var element in array) {
                        Calculate(sb, "[" + index++ + "]", element, depth + 1, path);
                    }
                }
                path.Remove(value);
            }
        }

        static object ElementAt<A, T>(object array, int index) where A : struct {
            var a = (A)array;
            return Unsafe.Add(ref Unsafe.As<A, T>(ref a), index);
        }

        public static string Dump(string name, object value) {
            // Starts with room for 1024*1024 characters, so large frame dumps grow the buffer less
            // often.
            StringBuilder sb = new StringBuilder(1024*1024);
            Calculate(sb, name, value, 0, new HashSet<object>(ReferenceEqualityComparer.Instance));
            return sb.ToString();
        }
    }
}
