/*
 * Lists the bit patterns of a given width up to cyclic rotation, one representative per class, as
 * bit arrays. GenerateCache maps every value to the smallest value of its rotation class, and
 * UniqVariants keeps those that map to themselves. Both tables are built once per width and kept
 * in static dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class CicleHash
{

    static Dictionary<int, uint[]> cache = new Dictionary<int, uint[]>();
    static Dictionary<int, int[][]> uniqCache = new Dictionary<int, int[][]>();

    public static int[][] UniqVariants(int bitWidth)
    {
        if (!uniqCache.ContainsKey(bitWidth))
        {
            if (!cache.ContainsKey(bitWidth))
            {
                cache[bitWidth] = CicleHash.GenerateCache(bitWidth);
            }
            uniqCache[bitWidth] = GenerateUniqCache(bitWidth).ToArray();
        }

        return uniqCache[bitWidth];
    }

    static IEnumerable<int[]> GenerateUniqCache(int bitWidth)
    {
        uint maxValue = (uint)Math.Pow(2.0, bitWidth);
        uint[] answerCache = cache[bitWidth];
        // Skips 0 and the all-ones value. For width 3 it yields 1 (class 1,2,4) and 3 (class
        // 3,6,5).
        for (uint i = 1; i < maxValue - 1; i++)
        {
            if (answerCache[i] == i)
                yield return Bits(i, bitWidth);
        }
    }

    private static int[] Bits(uint value, int bitWidth)
    {
        int[] bits = new int[bitWidth];
        int i = 0;
        while (i < bits.Length)
        {
            // Least significant bit first, so 3 at width 3 gives [1,1,0].
            bits[i] = (value & 1) == 1 ? 1 : 0;
            i++;
            value >>= 1;            
        }
        return bits;
    }

    static uint[] GenerateCache(int bitWidth)
    {
        uint maxSize = (uint)Math.Pow(2.0, bitWidth);
        uint mask = maxSize - 1;
        uint[] cache = new uint[maxSize];
        for (uint i = 0; i < maxSize; i++)
        {
            // Values are visited in ascending order, so the first unmarked member of a class is
            // its smallest.
            if (cache[i] == 0)
            {
                for (int r = 0; r < bitWidth; r++)
                {
                    uint variant = CicleHash.Rol(i, r, bitWidth, mask);
                    cache[variant] = i;
                }
            }
        }
        return cache;
    }


    static uint Rol(uint value, int places, int bitWidth, uint mask)
    {
        return (value << places) & mask | (value >> (bitWidth - places));
    }
}
