/*
 * Thin extension wrappers over framework calls for tasks, dictionaries, sequences and arrays.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    public static class JExtensions
    {
        // Fire and forget: a faulted task's error is logged.
        public static void WrapErrors(this Task task) =>
            task.ContinueWith(t => JLogger.WriteError(t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);

        /// <summary>
        /// Returns false on a missing key instead of throwing.
        /// </summary>
        public static bool TryRemove<K, V>(this IDictionary<K, V> dict, K key) => dict.Remove(key);

        /// <summary>
        /// A missing key gives default(V), such as 0 or null, with no exception.
        /// </summary>
        public static V GetValue<K, V>(this IDictionary<K, V> dict, K key) => dict.TryGetValue(key, out var value) ? value : default;

        /// <summary>
        /// Runs eagerly over source once, in its order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// Returns -1 when nothing matches.
        /// </summary>
        public static int FindIndex<T>(this T[] array, Predicate<T> match) => Array.FindIndex(array, match);
    }

    // Inspector-only marker (shows a field greyed out); no effect here.
    public class ReadOnlyAttribute : PropertyAttribute { }
}
