/*
 * Stateless extension helpers cover several jobs: reflecting an object into a string map,
 * positional and lazy sequence operations, typed dictionary lookups, clamping a double, and
 * reading an attribute from an enum field. Prepend and Exclude are iterators, so they run only
 * when their result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class CoreExtensions
{
    public static Dictionary<string, string> ToPropertyDictionary(this object source)
    {
        // A null source gives an empty map, and null property values are stored as empty strings.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        if (source != null)
        {
            foreach (PropertyInfo property in source.GetType().GetProperties())
            {
                object value = property.GetValue(source, null) ?? string.Empty;
                dictionary.Add(property.Name, value.ToString());
            }
        }
        return dictionary;
    }

    public static T ElementAtOrThrow<T>(this IEnumerable<T> source, int index)
    {
        // Items are counted during enumeration: index 2 over [a, b, c] returns c, while a negative
        // index or one past the end throws.
        if (index >= 0)
        {
            int num = 0;
            foreach (T item in source)
            {
                if (num++ == index)
                {
                    return item;
                }
            }
        }
        throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508188249));
    }

    public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, T value)
    {
        // Deferred: the value is yielded before source is touched.
        yield return value;
        foreach (T item in source)
        {
            yield return item;
        }
    }

    public static IEnumerable<T> Exclude<T>(this IEnumerable<T> source, T excluded)
    {
        foreach (T item in source)
        {
            // Every item equal to excluded is skipped, not only the first.
            if (!EqualityComparer<T>.Default.Equals(item, excluded))
            {
                yield return item;
            }
        }
    }

    public static T? GetStructValue<T>(this IDictionary<string, object> values, string key) where T : struct
    {
        // The boxed type must match T exactly, so a stored boxed int yields null for T = long.
        if (values.TryGetValue(key, out var value) && value is T)
        {
            return (T)value;
        }
        return null;
    }

    public static object GetObjectValue(this IDictionary<string, object> values, string key)
    {
        object value;
        values.TryGetValue(key, out value);
        return value;
    }

    public static U GetValueOrDefault<T, U>(this IDictionary<T, U> dictionary, T key, U defaultValue)
    {
        // A present key wins even when its stored value is null or default.
        if (!dictionary.TryGetValue(key, out var value))
        {
            return defaultValue;
        }
        return value;
    }

    public static double Clamp(this double value, double min, double max)
    {
        // If min exceeds max, values below min return min; NaN fails both tests and comes back
        // unchanged. Example: 5.0.Clamp(0, 3) returns 3.
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    public static string GetEnumDescription<T>(this T value) where T : struct
    {
        T val = value;
        // Reads attribute v from the enum field whose name equals value.ToString() and returns its
        // Z(); a resource string is returned instead when the attribute is absent or Z() is null.
        return typeof(T).GetTypeInfo().GetDeclaredField(val.ToString()).GetCustomAttribute<v>()?.Z() ?? ResourceStringDecoder.GetString(508188196);
    }
}
