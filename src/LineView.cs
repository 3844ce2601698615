/*
 * Shows one cyclic strip of cells as points in a container that slides horizontally, with a
 * fractional offset kept in [0, Size). Init stores the cells and builds the view, and must run
 * before Offset is set. Cell reads a position through the rounded offset.
 */
using UnityEngine;

public class LineView : MonoBehaviour
{
    public const float CELL_SIZE = 32;
    public GameObject pointPrefab;
    public GameObject pointContainer;

    private int[] cells;
    private float offset;
    
    public float Offset
    {
        get { return offset; }
        set
        {
            offset = value;
            // C# % keeps the sign, so negative values are shifted up: with Size 4, -1.5 becomes
            // 2.5.
            offset = offset % Size;
            if (offset < 0)
            {
                offset += Size;
            }

            pointContainer.transform.localPosition = new Vector3((offset + 0.5f) * CELL_SIZE, 0, 0);
        }
    }

    public int Size { get { return cells.Length; } }

    public int Cell(int x)
    {
        // With Size 4 and offset 1, Cell(0) reads cells[3].
        return CellClamped(cells, x - Mathf.RoundToInt(Offset));
    }
    
    public void Init(int[] cells)
    {
        this.cells = cells;
        FillPoints(cells);
        ResizeBackView();
    }
    
    public Bounds GetBounds()
    {
        Vector2 all = new Vector2(LineView.CELL_SIZE * Size, LineView.CELL_SIZE);
        return new Bounds(all / 2 + (Vector2)transform.localPosition, all);
    }

    public Vector3 CellPos(int x)
    {
        return new Vector3(x * LineView.CELL_SIZE, 0, 0);
    }

    void ResizeBackView()
    {
        float width = Size * LineView.CELL_SIZE;
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }
    
    void FillPoints(int[] cells)
    {
        // Creates points for two copies of the strip, from -Size to Size-1, so cells stay visible
        // while the container slides across the wrap.
        for (int i = -Size; i < Size; i++)
        {
            if (CellClamped(cells, i) != 0)
            {
                CreatePoint(i);
            }
        }
    }

    void CreatePoint(int x)
    {
        GameObject point = Instantiate(pointPrefab);
        point.transform.SetParent(pointContainer.transform, false);
        point.transform.localPosition = CellPos(x);
    }

    static int CellClamped(int[] cells, int x)
    {
        x %= cells.Length;
        if (x < 0)
        {
            x += cells.Length;
        }
        return cells[x];
    }
}
