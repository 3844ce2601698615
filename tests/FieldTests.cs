/*
 * Unit tests for the puzzle field model. They cover line rotation periods, seeded field generation
 * with its counters, unique rotation patterns, and counting or checking line offsets against
 * per-row counters.
 */
using System.Linq;
using Xunit;

public class FieldTests
{
    /// <summary>
    /// Builds a field from lines given as arrays of cells, one entry per row, so Cells is indexed
    /// [row, line]; the row count comes from the first line.
    /// </summary>
    static FieldData Field(int[] counters, params int[][] lines)
    {
        var field = new FieldData(lines[0].Length, lines.Length);
        for (int l = 0; l < lines.Length; l++)
            for (int r = 0; r < lines[l].Length; r++)
                field.Cells[r, l] = lines[l][r];
        field.Counters = counters;
        return field;
    }

    static int[] Line(FieldData field, int l)
    {
        return Enumerable.Range(0, field.Rows).Select(r => field.Cells[r, l]).ToArray();
    }

    [Fact]
    public void LinesOffsetRankIsEachLinesRotationPeriod()
    {
        // Periods traced: 1,0,1,0,1,0 repeats every 2 cells, 1,0,0,1,0,0 every 3, and 1,1,0,0,0,0
        // only after all 6.
        var field = Field(new int[6], new[] { 1, 0, 1, 0, 1, 0 }, new[] { 1, 0, 0, 1, 0, 0 }, new[] { 1, 1, 0, 0, 0, 0 });

        Assert.Equal(new[] { 2, 3, 6 }, FiedUtils.LinesOffsetRank(field));
    }

    [Theory]
    [InlineData(4, new[] { 1, 0, 0, 0 }, new[] { 1, 0, 1, 0 }, new[] { 1, 1, 1, 0 })]
    [InlineData(200, new[] { 1, 1, 1, 0, 0, 0 }, new[] { 1, 1, 1, 0, 0, 0 }, new[] { 1, 1, 0, 1, 0, 0 })]
    public void CreateFieldTakesVariantsBySeedAndCountersByCounterSeed(int index, int[] line0, int[] line1, int[] line2)
    {
        LevelData level = Levels.All[index];

        FieldData field = FiedUtils.CreateField(level.seed, level.CounterSeed, level.rowCount, level.lineCount, level.freeCount);

        Assert.Equal(new[] { line0, line1, line2 }, Enumerable.Range(0, 3).Select(l => Line(field, l)));
        int[] counters = field.ConterVariant(level.CounterSeed, FiedUtils.LinesOffsetRank(field));
        // Rows below freeCount are expected to hold -1 in place of the computed counter.
        Assert.Equal(counters.Select((c, r) => r < level.freeCount ? -1 : c), field.Counters);
        Assert.True(field.AnswerCount() >= 1);
    }

    [Fact]
    public void UniqVariantsKeepOneLittleEndianPatternPerRotation()
    {
        Assert.Equal(new[] { new[] { 1, 0, 0 }, new[] { 1, 1, 0 } }, CicleHash.UniqVariants(3));
        Assert.Equal(12, CicleHash.UniqVariants(6).Length);
    }

    [Fact]
    public void AnswerCountAndCheckVarianMatchRowsToCounters()
    {
        // Unshifted, the rows sum to 2,1,0, not the counters 1,0,2, so offsets 0,0 fail; the
        // single asserted answer is offsets 1,1.
        var field = Field(new[] { 1, 0, 2 }, new[] { 1, 0, 0 }, new[] { 1, 1, 0 });

        Assert.Equal(1, field.AnswerCount());
        Assert.True(field.CheckVarian(new[] { 1, 1 }));
        Assert.False(field.CheckVarian(new[] { 0, 0 }));

        // With -1 on rows 0 and 1, only row 2 must sum to 2: one of three rotations of the first
        // line and two of the second put a 1 there, so 1 × 2 = 2 answers.
        field.Counters = new[] { -1, -1, 2 };
        Assert.Equal(2, field.AnswerCount());
    }
}
