/*
 * Builds a level from the current level data, with one sliding LineView per field line and one
 * RowCounter per counter, and tracks moves toward a star. Dragging calls Offset, which moves a
 * line by fractional cells and recounts. When a drag ends, CheckLevelComplete either finishes the
 * level or counts a move. Between drags, AlignViews eases the lines back to whole cells.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Level : MonoBehaviour
{
    public GameMenu gameMenu;
    public GameObject countersCanva;
    public GameObject mask;
    public PrefabSelector frontPrefabs;   
    public RowCounter counterPrefab;
    public LineView viewPrefab;
    public LevelStyler styler;
    public ScoreStar scoreStar;
    
    public LevelData Data { get; private set; }

    private List<LineView> lines = new List<LineView>();
    private List<RowCounter> counters = new List<RowCounter>();
    private bool complete = false;
    /// <summary>
    /// Starts at -1 because the check in Start counts a move after a counter change, and the first
    /// count changes every counter from its initial -1, so play begins at 0.
    /// </summary>
    private int moves = -1;
    private bool counterChanged;

    public void AlignViews()
    {
        foreach (var line in lines)
        {
            // Eases toward the nearest whole cell at up to 3 cells per second, slower when close:
            // 0.25 off gives half speed, and the speed never drops below a tenth.
            float newOffset = Mathf.Round(line.Offset);
            float speed = Time.deltaTime * 3;
            speed *= Mathf.Clamp(Mathf.Abs(line.Offset - newOffset) / 0.5f, 0.1f, 1);
            line.Offset = Mathf.MoveTowards(line.Offset, newOffset, speed);
        }
    }

    public void Offset(float offset, LineView view)
    {
        if(!complete)
        {
            // The offset arrives in level-local units, so dividing by CELL_SIZE gives cells: 64
            // units move a line two cells.
            view.Offset += offset / LineView.CELL_SIZE;
            UpdateCounters();
        }
    }

    public int[] Offsets
    {
        get { return lines.Select(l => Mathf.RoundToInt(l.Offset)).ToArray(); }
    }

    public void CheckLevelComplete()
    {
        if (!complete)
        {
            complete = IsLevelComplete();

            if (complete)
            {
                LevelCompleteAnimation();
                gameMenu.OnLevelComplete(MovesLeftToStar() > 0);

                Telemetry.Event("Level", "Complete",                
                    StaticData.CurrentLevel.Id, moves);

                if(MovesLeftToStar() > 0)
                {
                    Telemetry.Event("Level", "Star", StaticData.CurrentLevel.Id, MovesLeftToStar());
                }
            }
            else
            {
                // Only a check that follows a counter change adds a move, so a drag that leaves
                // every counter unchanged costs nothing.
                IncMoves();
            }
        }
    }
    public bool Complete { get { return complete; } }

    public Vector3 CellPos(int x, int y)
    {
        return lines[y].CellPos(x) + lines[y].transform.localPosition + new Vector3(0.5f * LineView.CELL_SIZE, 0, 0);
    }

    void Start()
    {
        CreateLevel();
        CenterLevel();
        UpdateCounters();
        CheckLevelComplete();
    }


    private void IncMoves()
    {
        if(counterChanged)
        {
            counterChanged = false;
            moves ++;
            scoreStar.SetScore(MovesLeftToStar());
        }
    }

    private int MovesLeftToStar()
    {
        // With movesForStar 5 and 3 moves made this gives 2; at 5 or more moves it gives 0.
        if(moves < Data.movesForStar)
        {
            return Data.movesForStar - moves;
        }
        return 0;
    }

    void OnDestroy()
    {
        if (!complete && StaticData.CurrentLevel != null)
        {
            Telemetry.Event("Level", "Failed", StaticData.CurrentLevel.Id, moves);
        }
    }

    void CreateLevel()
    {
        Data = GetLevelData();
        styler.OnLoadLevel(Data);

        var field = FiedUtils.CreateField(Data.seed, Data.CounterSeed, Data.rowCount, 
            Data.lineCount, Data.freeCount);

        FillCounters(field.Counters, Data.lineCount);
        FillCells(field.Cells);
        ShufleLevel(Data);

        SetFront(Data);

        Telemetry.Screen("LevelView", new Param(AnaliticParams.LEVEL_NAME, Data.Id));
    }

    private void SetFront(LevelData level)
    {
        if(level.frontPrefab != -1)
        {
            frontPrefabs.SelectPrefab(level.frontPrefab);
        }
    }

    LevelData GetLevelData()
    {
        var level = StaticData.CurrentLevel;
        if (level == null)
            level = new LevelData("Easy", "0", 2, 2, 0, 0, new int[] { 1 });

        return level;
    }
    
    void FillCounters(int[] counts, int lineCount)
    {
        counters = new List<RowCounter>();
        for (int i = 0; i < counts.Length; i++)
        {
            var counter = GameObject.Instantiate(counterPrefab);
            counter.Goal = counts[i];
            counter.transform.SetParent(countersCanva.transform, false);
            // Counter i sits half a cell into column i at the height of the row above the top
            // line, and its height is lineCount + 1 cells.
            counter.transform.localPosition = new Vector3(i + 0.5f, lineCount, 0) * LineView.CELL_SIZE;
            counter.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 
                (lineCount + 1) * LineView.CELL_SIZE);
            counters.Add(counter);
        }
    }

    static int[] GetLine(int[,] cells, int lineId)
    {
        // Extracts column lineId across all rows, which is the data for one LineView.
        var res = new int[cells.GetLength(0)];
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            res[i] = cells[i, lineId];
        }
        return res;
    }

    void FillCells(int[,] cells)
    {
        lines = new List<LineView>();
        for (int i = 0; i < cells.GetLength(1); i++)
        {
            var line = Instantiate(viewPrefab);
            line.transform.SetParent(mask.transform, false);
            line.transform.localPosition = new Vector3(0, 0, 0);
            // Init must run before Offset is set, because the Offset setter wraps by the line's
            // size.
            line.Init(Level.GetLine(cells, i));
            line.Offset = 0;
            line.transform.localPosition = new Vector3(0, i * LineView.CELL_SIZE, 0);
            lines.Add(line);
        }
    }

    void ShufleLevel(LevelData level)
    {
        if (level.startOffsets != null)
        {
            for (int i = 0; i < level.startOffsets.Length; i++)
            {
                // The setter wraps the result: with rowCount 4, a start offset of 1 yields 3.
                lines[i].Offset = level.rowCount - level.startOffsets[i];
            }
        }
    }

    void CenterLevel()
    {
        // Seeds the bounds with the first line, so at least one line must exist.
        var bounds = lines[0].GetBounds();
        foreach (var line in lines)
        {
            bounds.Encapsulate(line.GetBounds());
        }

        transform.localPosition = -bounds.center;
    }

    void UpdateCounters()
    {
        for (int i = 0; i < counters.Count; i++)
        {
            int points = 0;
            foreach (var line in lines)
            {
                // Counter i counts the lines whose cell now under column i is nonzero, using each
                // line's rounded offset.
                if (line.Cell(i) != 0)
                    points++;
            }
            if (counters[i].Points != points)
            {
                // Flags the change so the next drag that ends counts as a move.
                counterChanged = true;
                counters[i].Points = points;
            }
        }
    }

    bool IsLevelComplete()
    {
        int completeCount = 0;
        for (int i = 0; i < counters.Count; i++)
        {
            if (counters[i].Goal == counters[i].Points || counters[i].Goal == -1)
                completeCount++;
        }
        return completeCount == counters.Count;
    }

    void LevelCompleteAnimation()
    {
        frontPrefabs.Clear();

        foreach (var counter in counters)
            counter.Complete();

        if(MovesLeftToStar() > 0)
        {
            scoreStar.FlyToTarget();
        }
    }

    void OnDrawGizmos()
    {
        // Draws an editor-only outline of a fixed 4 by 4 grid, as row strips and then column
        // strips, whatever level is loaded.
        float width = 4;
        float height = 4;

        Vector3 size = transform.TransformVector(new Vector3(width, 1) * LineView.CELL_SIZE);
        Vector3 pos = transform.position + size / 2 - transform.TransformVector(new Vector3(0, 0.5f) * LineView.CELL_SIZE);
        Gizmos.color = Color.yellow;
        for (int i = 0; i < height; i++)
        {
            Gizmos.DrawWireCube(pos, size);
            pos.y += size.y;
        }

        size = transform.TransformVector(new Vector3(1, height) * LineView.CELL_SIZE);
        pos = transform.position + size / 2 - transform.TransformVector(new Vector3(0, 0.5f) * LineView.CELL_SIZE);
        for (int i = 0; i < width; i++)
        {
            Gizmos.DrawWireCube(pos, size);
            pos.x += size.x;
        }
    }
}
