/*
 * Shuffles a list in place with a Fisher–Yates pass: n walks down from the end, and each slot
 * swaps with a random slot at or before it.
 */
using System;
using System.Collections.Generic;

namespace COMMUNITY_Controls
{
    static class ListExtensions
    {

        public static void Shuffle<T>(this IList<T> list)
        {

            Random rng = new Random((int)DateTime.Now.Ticks);
            
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

    }

}
