/*
 * Extension methods that append one value or a list of values under a key, creating an empty list
 * the first time a key is seen. Both return the same dictionary so calls can be chained.
 * Validation code uses them to collect several messages per field name.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.User.V2
{
    public static class DictionaryExtensions
    {
        public static Dictionary<T, List<TList>> SafeAppend<T, TList>(this Dictionary<T, List<TList>> dictionary, T key, TList value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, new List<TList>());
            }

            dictionary[key].Add(value);
            return dictionary;
        }

        public static Dictionary<T, List<TList>> SafeAppend<T, TList>(this Dictionary<T, List<TList>> dictionary, T key, List<TList> values)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, new List<TList>());
            }

            // A null values list makes AddRange throw, after the empty list for a new key has
            // already been added.
            dictionary[key].AddRange(values);
            return dictionary;
        }
    }
}
