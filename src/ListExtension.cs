/*
 * Shuffles a list in place by swapping each position, from the end down, with a random position at
 * or before it.
 */
using System;
using System.Collections.Generic;

public static class ListExtension {
    public static void Shuffle<T>(this IList<T> list) {
        var n = list.Count;
        while (n > 1) {
            n--;
            // Integer Range excludes its max, so k runs from 0 to n. With n = 2, the last slot may
            // keep its own item.
            var k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
