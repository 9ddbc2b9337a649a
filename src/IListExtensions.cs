using System.Collections.Generic;

/// <summary>
/// Fisher–Yates shuffle using Unity's random generator, done in place.
/// </summary>
public static class IListExtensions {
    /// <summary>
    /// Shuffles the element order of the specified list.
    /// </summary>
    public static void Shuffle<T> ( this IList<T> ts ) {
        var count = ts.Count;
        var last = count - 1;
        // Stops before the last index since it would only swap with itself; lists of 0 or 1
        // elements are left as they are.
        for ( var i = 0 ; i < last ; ++i ) {
            // Int Range excludes count, so r runs from i to count-1.
            var r = UnityEngine.Random.Range(i , count);
            var tmp = ts[ i ];
            ts[ i ] = ts[ r ];
            ts[ r ] = tmp;
        }
    }
}
