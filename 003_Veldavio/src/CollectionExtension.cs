/*
 * Extension helpers over sequences and dictionaries: lazy mapping and filtering, an eager per-item
 * action, grouping values into lists under a key, and joining or de-duplicating items as text.
 * ToUniqStringList builds on ForEach, so it reads the whole input once, at the moment it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Veldavio
{
    public static class CollectionExtension
    {
        /// <summary>
        /// This is lazy: function runs only when the result is enumerated, and runs again on each
        /// new enumeration.
        /// </summary>
        public static IEnumerable<R> Map<T, R>(this IEnumerable<T> list, Converter<T, R> function)
        {
            foreach (var i in list)
            {
                yield return function(i);
            }
        }

        public static IEnumerable<T> Filter<T>(this IEnumerable<T> list, Predicate<T> predicate)
        {
            foreach (var i in list)
            {
                if (predicate(i)) yield return i;
            }
        }

        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            foreach (var i in list) action(i);
        }

        /// <summary>
        /// Appends t to the list under k, or creates a one-item list when k is absent; repeated
        /// values are kept.
        /// </summary>
        public static void InsertListOfDict<K, T>(this Dictionary<K, List<T>> dict, K k, T t)
        {
            if (dict.ContainsKey(k))
            {
                dict[k].Add(t);
                return;
            }

            dict.Add(k, new List<T>() { t });
        }

        #region String Function
        public static string Join<T>(this IEnumerable<T> list, string separator)
        {
            return string.Join(separator, list);
        }

        public static List<string> ToUniqStringList<T>(this IEnumerable<T> list, bool ignoreCase)
        {
            HashSet<string> tempSet = new HashSet<string>();
            List<string> ret = new List<string>();
            list.ForEach((r) =>
            {
                string key = "";
                string val = "";
                if (r != null) val = r.ToString().Trim();

                key = val;

                if (ignoreCase) key = key.ToLower();

                // The first trimmed text for each key is kept, so with ignoreCase the items "Ab"
                // and " ab " give just "Ab"; a null item yields an empty string entry.
                if (tempSet.Add(key)) ret.Add(val);
            });
            return ret.ToList();
        }
        #endregion
    }
}
