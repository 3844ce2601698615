/*
 * Builds a level's field. Each line gets one of CicleHash.UniqVariants's patterns, chosen by seed.
 * The field then picks counters from a second seed and the lines' rotation periods, and the first
 * freeCount counters become -1.
 */
using System.Collections.Generic;
using System.Linq;

public static class FiedUtils
{
    /// <summary>
    /// A line's rank is the smallest shift that maps it onto itself, else Rows: with 4 rows, cells
    /// 1,0,1,0 give 2 and cells 1,1,0,0 give 4.
    /// </summary>
    public static int[] LinesOffsetRank(FieldData field)
    {
        int[] ranks = new int[field.Lines];
        for (int l = 0; l < field.Lines; l++)
        {
            int rank = 1;
            while (rank < field.Rows && !IsShiftSame(field, l, rank))
            {
                rank++;
            }
            ranks[l] = rank;
        }
        return ranks;
    }

    public static FieldData CreateField(int seed, int counterSeed, int rows, int lines, int freeCount)
    {
        var field = new FieldData(rows, lines);
        int[][] variants = CicleHash.UniqVariants(rows);
        int[] variantIds = VariantTuples(0, variants.Length, lines).ElementAt(seed);
        for (int l = 0; l < lines; l++)
        {
            for (int r = 0; r < rows; r++)
            {
                field.Cells[r, l] = variants[variantIds[l]][r];
            }
        }

        field.Counters = field.ConterVariant(counterSeed, LinesOffsetRank(field));
        for (int r = 0; r < freeCount; r++)
        {
            field.Counters[r] = -1;
        }
        return field;
    }

    static bool IsShiftSame(FieldData field, int line, int shift)
    {
        for (int r = 0; r < field.Rows; r++)
        {
            if (field.Cells[(r + shift) % field.Rows, line] != field.Cells[r, line])
                return false;
        }
        return true;
    }

    /// <summary>
    /// Yields non-decreasing tuples with the first entry counting down: 2 variants and 2 lines give
    /// [1,1], [0,1], [0,0], so seed 1 picks [0,1]. A seed past the end makes ElementAt throw.
    /// </summary>
    static IEnumerable<int[]> VariantTuples(int from, int variants, int lines)
    {
        if (lines == 0)
        {
            yield return new int[0];
            yield break;
        }

        for (int v = variants - 1; v >= from; v--)
        {
            foreach (var rest in VariantTuples(v, variants, lines - 1))
            {
                yield return new[] { v }.Concat(rest).ToArray();
            }
        }
    }
}
