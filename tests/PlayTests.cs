/*
 * End-to-end play of the Main scene. Each test starts from a first launch, loads a level from the
 * catalogue, drags lines through MainScene, and then inspects the built views, star, menus, saved
 * progress and the sound and analytics lines written to the console. Play wraps loading and
 * settling in Output so that console lines from the load can be checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Runs before every test: it clears scene and progress, then registers the Main scene builder
    /// so level loads can build it.
    /// </summary>
    public PlayTests()
    {
        Helpers.Fresh();
        MainScene.Register();
    }

    static string Play(int index)
    {
        return Helpers.Output(() =>
        {
            StaticData.LoadLevel(Levels.All[index]);
            MainScene.Settle();
        });
    }

    static RowCounter[] Counters()
    {
        // Passing true includes inactive counters.
        return MainScene.Level.countersCanva.GetComponentsInChildren<RowCounter>(true);
    }

    [Fact]
    public void DefaultLevelIsSolvedSavedAndFollowedByTheFirstLevel()
    {
        // Null is what LoadNextLevel hands on after the last level: "Main" then plays its default.
        StaticData.LoadLevel(null);
        MainScene.Settle();
        Assert.False(MainScene.Next());

        MainScene.Drag(0, 1);

        Assert.True(MainScene.Level.Complete);
        Assert.True(StaticData.IsLevelComplete(MainScene.Level.Data));
        Assert.True(MainScene.Next());
        Assert.Same(Levels.All[0], MainScene.Level.Data);
        Assert.False(MainScene.Level.Complete);
    }

    [Fact]
    public void PlayingALevelBuildsItsShuffledFieldStyleFrontAndStar()
    {
        LevelData level = Levels.All[116];

        string output = Play(116);

        FieldData field = FiedUtils.CreateField(level.seed, level.CounterSeed, level.rowCount, level.lineCount, level.freeCount);
        LineView[] lines = MainScene.Lines();
        for (int l = 0; l < level.lineCount; l++)
        {
            // Each line view starts shifted by rowCount minus that line's start offset.
            int offset = level.rowCount - level.startOffsets[l];
            for (int x = 0; x < level.rowCount; x++)
                Assert.Equal(field.Cells[((x - offset) % 5 + 5) % 5, l], lines[l].Cell(x));
        }
        Assert.Equal(field.Counters, Counters().Select(c => c.Goal));
        LevelStyler styler = MainScene.Level.styler;
        Assert.Same(styler.paletes.paletes[1], styler.defaultStyle.parent);
        Assert.Equal(1, styler.backContainer.transform.childCount);
        Transform front = MainScene.Level.frontPrefabs.transform;
        Assert.Equal("Front4(Clone)", front.GetChild(0).name);
        Assert.Equal("8", MainScene.Star.movesText.text);
        Assert.Contains("analytics: screen LevelView dimension2=Medium1", output);
    }

    [Fact]
    public void TheFirstEasyLevelStartsUnfinishedWithItsFrontAndStar()
    {
        Play(4);

        Assert.False(MainScene.Level.Complete);
        Assert.False(StaticData.IsLevelComplete(Levels.All[4]));
        Assert.Equal("Front4(Clone)", MainScene.Level.frontPrefabs.transform.GetChild(0).name);
        Assert.Equal("5", MainScene.Star.movesText.text);
    }

    [Fact]
    public void DraggingALineSlidesSnapsWrapsAndRecountsTheColumns()
    {
        Play(116);
        ColorData palete = MainScene.Level.styler.paletes.paletes[1];
        // Distinct colors in slots 3 and 4 let the loop below tell a counter at its goal (slot 3)
        // from one that is not (slot 4).
        palete.colors[3] = new Color(0, 1, 0);
        palete.colors[4] = new Color(1, 0, 0);

        string output = Helpers.Output(() =>
        {
            // A fractional drag of -1.4 cells still ends on a whole offset, here 3.
            MainScene.Drag(0, -1.4f);
            MainScene.Drag(1, -1);
            MainScene.Drag(3, -1);
        });

        Assert.Equal(3f, MainScene.Lines()[0].Offset);
        Assert.Equal(4f, MainScene.Lines()[3].Offset);
        Assert.Contains("sound: slide", output);
        Assert.Contains("sound: solve", output);
        RowCounter[] counters = Counters();
        for (int x = 0; x < counters.Length; x++)
        {
            bool goal = counters[x].Goal == counters[x].Points;
            // Each counter's points equal the number of lines with a filled cell in that column
            // after the drags.
            Assert.Equal(MainScene.Lines().Count(l => l.Cell(x) != 0), counters[x].Points);
            Assert.Equal(goal, counters[x].GetComponent<Animator>().GetBool("Goal"));
            Assert.Equal(palete.colors[goal ? 3 : 4], counters[x].text.color);
        }
        // The three drags took the star text from 8 to 5.
        Assert.Equal("5", MainScene.Star.movesText.text);
    }

    [Fact]
    public void PressingALineTintsItUntilReleased()
    {
        Play(116);
        LineView line = MainScene.Lines()[1];
        var data = new PointerEventData();
        data.hovered.Add(line.gameObject);
        CanvasRenderer tint = line.GetComponent<Graphic>().canvasRenderer;

        MainScene.Controller.OnPointerDown(data);
        // Color.gray * 2 also doubles alpha, so the pressed tint is (1,1,1,2) and differs from
        // white only in alpha.
        Assert.Equal(Color.gray * 2, tint.GetColor());

        MainScene.Controller.OnPointerUp(data);
        Assert.Equal(Color.white, tint.GetColor());
    }

    [Fact]
    public void CompletingALevelSavesItAndFliesTheStarToTheMenu()
    {
        Play(3);

        string output = Helpers.Output(() =>
        {
            MainScene.Drag(0, -1);
            // About 7.5 seconds of frames run between the two drags, and the captured output must
            // show no exception from any of them.
            Helpers.Frames(7.5f);
            MainScene.Drag(1, 1);
        });

        Assert.DoesNotContain("Exception", output);

        Assert.True(MainScene.Level.Complete);
        Assert.All(Counters(), c => Assert.True(c.GetComponent<Animator>().GetBool("Complete")));
        Assert.Equal(0, MainScene.Level.frontPrefabs.transform.childCount);
        Assert.True(MainScene.Menu.completeMenu.activeSelf);
        Assert.Same(MainScene.Star.target.transform, MainScene.Star.transform.parent);
        Assert.True(MainScene.Star.GetComponent<Animator>().GetBool("Hit"));
        Assert.Contains("sound: star get", output);
        // Analytics lines name the level by its Id, here StartEasy4 for catalogue index 3.
        Assert.Contains("analytics: event Level/Complete/StartEasy4 value 0", output);
        Assert.Contains("analytics: event Level/Star/StartEasy4 value 2", output);
        Assert.True(StaticData.IsLevelComplete(Levels.All[3]));
        Assert.True(StaticData.HasLevelStar(Levels.All[3]));
        Assert.True(StaticData.Bool(Items.Tutorial));
    }

    [Fact]
    public void LeavingAnUnfinishedLevelReportsItFailed()
    {
        Play(116);
        MainScene.Drag(0, 1);

        // Unloading the scene while the level is unfinished is what emits the failed event, so the
        // unload itself is captured.
        string output = Helpers.Output(Host.Unload);

        Assert.Contains("analytics: event Level/Failed/Medium1 value 1", output);
        Assert.False(StaticData.IsLevelComplete(Levels.All[116]));
    }
}
