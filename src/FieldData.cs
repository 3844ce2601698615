/*
 * Holds a cell grid indexed [row, line] and one target counter per row. It counts which cyclic
 * shifts of the lines make each row's sum hit its counter, where a counter of -1 accepts any sum.
 */
using UnityEngine;
using System.Linq;

public class FieldData
{
    int[] counters;
    int[,] cells;
    
    public FieldData(int rows, int lines)
    {
        Counters = new int[rows];
        cells = new int[rows, lines];
    }

    public int[,] Cells
    {
        get
        {
            return cells;
        }
        set
        {
            cells = value;            
        }
    }

    public int[] Counters
    {
        get
        {
            return counters;
        }
        set
        {
            counters = value;
        }
    }

    public int Rows
    {
        get
        {
            return cells.GetLength(0);
        }
    }

    public int Lines
    {
        get
        {
            return cells.GetLength(1);
        }
    }

    public int AnswerCount()
    {        
        var lineOffsets = FiedUtils.LinesOffsetRank(this);
        // The product of the per-line shift ranges is the number of shift combinations tried.
        int maxVariants = lineOffsets.Aggregate(1, (a, b) => a * b);

        int[] answerCounter = new int[Counters.Length + 1];
        int rows = this.Rows;
        for (int i = 0; i < maxVariants; i++)
        {
            int countValid = 0;
            for (int r = 0; r < rows; r++)
            {
                int row = 0;
                int variant = i;
                for (int l = 0; l < this.Lines; l++)
                {
                    int offsetMax = lineOffsets[l];
                    int offset = variant % offsetMax;
                    variant /= offsetMax;
                    // The shift chooses which cell of this line lands on row r, wrapping at the
                    // row count.
                    row += Cells[(offset + r) % rows, l];
                }

                if (row == Counters[r] || Counters[r] == -1)
                    countValid++;
            }
            answerCounter[countValid]++;
        }
        // The last slot counts the combinations where every row matched.
        return answerCounter[answerCounter.Length - 1];
    }

    /// <summary>
    /// Uses the same decoding as AnswerCount, but returns each row's sum for one combination
    /// instead of checking it.
    /// </summary>
    public int[] ConterVariant(int seed, int[] lineRanks)
    {
        int[] counter = new int[Rows];
        for (int r = 0; r < Rows; r++)
        {
            byte row = 0;
            int variant = seed;
            for (int l = 0; l < Lines; l++)
            {
                int offsetMax = lineRanks[l];
                int offset = variant % offsetMax;
                variant /= offsetMax;
                row += (byte)Cells[(offset + r) % Rows, l];
            }
            counter[r] = row;
        }
        return counter;
    }

    /// <summary>
    /// Takes the shifts directly, one per line, and is true only when every row matches its counter
    /// or is unconstrained.
    /// </summary>
    public bool CheckVarian(int[] lineShifts)
    {
        int countValid = 0;
        for (int r = 0; r < Rows; r++)
        {
            int count = 0;
            for (int l = 0; l < Lines; l++)
            {
                count += Cells[(lineShifts[l] + r) % Rows, l];
            }
            if (count == Counters[r] || Counters[r] == -1)
                countValid++;
        }
        return countValid == Rows;
    }
}
