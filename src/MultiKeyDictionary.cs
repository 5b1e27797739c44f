/*
 * A two-level table where each T1 key maps to an inner dictionary from T2 to T3. The hidden
 * indexer creates an empty inner dictionary the first time an outer key is read, so d[a][b] = v
 * works without setup. The two-key ContainsKey checks without creating anything.
 */
using System.Collections.Generic;

/// <summary>
/// Class MultiKeyDictionary.
/// </summary>
/// <typeparam name="T1">The 1st type parameter.</typeparam>
/// <typeparam name="T2">The 2nd type parameter.</typeparam>
/// <typeparam name="T3">The 3rd type parameter.</typeparam>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3> >
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MultiKeyDictionary{T1, T2, T3}"/> class.
    /// </summary>
    public MultiKeyDictionary()
    {
    }

    /// <summary>
    /// Gets the <see cref="Dictionary{T2, T3}"/> with the specified key.
    /// </summary>
    /// <value>The <see cref="Dictionary{T2, T3}"/>.</value>
    /// <param name="key">The key.</param>
    /// <returns>Dictionary&lt;T2, T3&gt;.</returns>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading any missing outer key adds an entry, so a plain lookup grows Count by one.
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> dict;
            base.TryGetValue(key, out dict);
            return dict;
        }
    }

    /// <summary>
    /// Determines whether this instance contains the specified key
    /// </summary>
    /// <param name="key1">The key1.</param>
    /// <param name="key2">The key2.</param>
    /// <returns><c>true</c> if contains the specified key; otherwise, <c>false</c>.</returns>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> dict;
        base.TryGetValue(key1, out dict);

        // A missing outer key leaves dict null, and the method returns false without adding an
        // entry, unlike the indexer.
        if (dict == null)
        {
            return false;
        }
        return  dict.ContainsKey(key2);
    }
}
