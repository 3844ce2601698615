/*
 * Styles a level on load by choosing a colour palette from its row count and instantiating a
 * background into the container.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class LevelStyler : MonoBehaviour
{
    public GameObject backContainer;
    public Backs backs;
    public Paletes paletes;
    public ColorData defaultStyle;

    public void OnLoadLevel(LevelData level)
    {
        SetPalete(level);
        SetBack(level);
    }

    void SetPalete(LevelData level)
    {
        defaultStyle.parent = paletes.paletes[GetPaleteId(level)];
    }

    int GetPaleteId(LevelData level)
    {
        var dict = new Dictionary<int, int>
        {
            {2, 0},
            {3, 0},
            {4, 0},
            {5, 1},
            {6, 2}
        };
        // Any row count outside 2 to 6 throws KeyNotFoundException.
        return dict[level.rowCount];
    }

    void SetBack(LevelData level)
    {
        var back = Instantiate(backs.backs[GetBackId(level)]);
        back.transform.SetParent(backContainer.transform, false);
    }

    int GetBackId(LevelData level)
    {
        var all = Enumerable.Range(0, backs.backs.Length)
            .Where(id => StaticData.Bool(Items.Back, id.ToString()) || id == 0).ToArray();

        // If no first-time back is found, or it is back 0, the seeds pick the back: with unlocked
        // {0,2,3} and seeds summing to 7, 7 % 3 = 1 picks back 2.
        var backId = all.FirstOrDefault(id => StaticData.Once(Items.FirstBack, id.ToString()));
        if (backId == 0)
            backId = all[(level.seed + level.CounterSeed) % all.Length];
        return backId;
    }
}
