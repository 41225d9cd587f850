// Stands in for the studio's MSLib.Linq (its own LINQ): the operators the project calls, over IEnumerable.
using System;
using System.Collections.Generic;

namespace MSLib.Linq
{
    public static class Enumerable
    {
        public static IEnumerable<T> Select<T>(this IEnumerable<T> source) => source;
        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            foreach (var item in source) yield return selector(item);
        }
        /// <summary>Passes <paramref name="state"/> to the selector, so it needs no closure.</summary>
        public static IEnumerable<TResult> Select<TState, T, TResult>(this IEnumerable<T> source, TState state, Func<TState, T, TResult> selector)
        {
            foreach (var item in source) yield return selector(state, item);
        }
        public static IEnumerable<T> Skip<T>(this IEnumerable<T> source, int count)
        {
            foreach (var item in source)
                if (count-- <= 0) yield return item;
        }
        /// <summary>The one element the predicate accepts (given <paramref name="state"/>); throws unless exactly one does.</summary>
        public static T Single<TState, T>(this T[] source, TState state, Func<TState, T, bool> predicate)
        {
            var found = false;
            T result = default;
            foreach (var item in source)
            {
                if (!predicate(state, item)) continue;
                if (found) throw new InvalidOperationException("Sequence contains more than one matching element");
                found = true;
                result = item;
            }
            return found ? result : throw new InvalidOperationException("Sequence contains no matching element");
        }
        public static T[] ToArray<T>(this IEnumerable<T> source) => new List<T>(source).ToArray();
        public static T Last<T>(this IList<T> source) => source.Count > 0 ? source[source.Count - 1] : throw new InvalidOperationException("Sequence contains no elements");
        public static T LastOrDefault<T>(this IList<T> source) => source.Count > 0 ? source[source.Count - 1] : default;
    }
}
