/*
 * Tests for saved progress and the level catalogue. They cover level Ids, opening rules, stars,
 * once-only flags and counters written to the progress file, and resets to defaults. They also
 * check the DataStorange round trip and fallbacks, and stepping across catalogue sections. Each
 * test starts from a cleared progress store.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// StaticData saves into levels.ff0 in the working directory, which the file test reopens with
    /// its own DataStorange.
    /// </summary>
    static readonly string ProgressFile = Path.Combine(Directory.GetCurrentDirectory(), "levels.ff0");

    public ProgressTests()
    {
        Helpers.Fresh();
    }

    [Fact]
    public void LevelIdTellsStarterFromEasyLevelOfTheSameName()
    {
        Assert.Equal("1", Levels.All[0].name);
        Assert.Equal("1", Levels.All[4].name);
        // Both levels are named 1 but sit in different sections, so their Ids differ.
        Assert.NotEqual(Levels.All[0].Id, Levels.All[4].Id);
    }

    [Fact]
    public void LevelsOpenAfterThePreviousOneAndTheirTrigger()
    {
        LevelData starter4 = Levels.All[3], easy1 = Levels.All[4];

        Assert.True(StaticData.IsLevelOpen(Levels.All[0]));
        // On a first launch only index 0 is open.
        Assert.False(StaticData.IsLevelOpen(Levels.All[1]));
        Assert.False(StaticData.IsLevelOpen(easy1));

        StaticData.OnLevelComplete(Levels.All[0], false);
        Assert.True(StaticData.IsLevelOpen(Levels.All[1]));

        // Completing the last starter, index 3, opens the first easy level, index 4; only the
        // completion passed true records a star.
        StaticData.OnLevelComplete(starter4, true);
        Assert.True(StaticData.IsLevelOpen(easy1));
        Assert.True(StaticData.HasLevelStar(starter4));
        Assert.False(StaticData.HasLevelStar(Levels.All[0]));
        Assert.Equal(1, StaticData.StarCount());
        // Only levels with a positive movesForStar count toward the maximum.
        Assert.Equal(Levels.All.Count(l => l.movesForStar > 0), StaticData.MaxStarCount());
    }

    [Fact]
    public void OnceCountAndBoolAreSavedToTheProgressFile()
    {
        Assert.True(StaticData.Once(Items.Cake));
        Assert.False(StaticData.Once(Items.Cake));
        StaticData.Count(Counters.Hint, 5);
        StaticData.Bool(Items.Mute, true);

        var saved = new DataStorange(ProgressFile);
        Assert.Equal(5, saved.GetInt("Hint"));
        Assert.True(saved.GetBool("Mute"));
        Assert.True(saved.GetBool("Cake"));
    }

    [Fact]
    public void ResetClearsProgressAndRunsDefaultsAgain()
    {
        StaticData.OnLevelComplete(Levels.All[0], true);
        StaticData.Count(Counters.Hint, 0);

        StaticData.Reset();

        Assert.False(StaticData.IsLevelComplete(Levels.All[0]));
        // Reset reapplies the defaults: back flags 0 and 1 set, FirstBack 1 already used, and one
        // hint.
        Assert.True(StaticData.Bool(Items.Back, "0"));
        Assert.True(StaticData.Bool(Items.Back, "1"));
        Assert.False(StaticData.Once(Items.FirstBack, "1"));
        Assert.Equal(1, StaticData.Count(Counters.Hint));
    }

    [Fact]
    public void DataStorangeRoundTripsFlagsAndCounters()
    {
        string file = Path.GetTempFileName();
        var data = new DataStorange(file);
        data.SetBool("Level1", true);
        data.SetInt("Hint", 3);
        data.Save();

        var loaded = new DataStorange(file);
        Assert.True(loaded.GetBool("Level1"));
        Assert.Equal(3, loaded.GetInt("Hint"));
        // The saved text is not the plain list of keys and counters.
        Assert.NotEqual("SuperPrefix;Level1;Hint:3", File.ReadAllText(file));
        File.Delete(file);
    }

    [Fact]
    public void MissingOrForeignFileGivesEmptyStorageWithTheMarker()
    {
        string file = Path.GetTempFileName();
        File.Delete(file);
        var missing = new DataStorange(file);
        // Text not written by DataStorange is read as empty, just like a missing file.
        File.WriteAllText(file, "SuperPrefix;Level1;Hint:3 written by another program");
        var foreign = new DataStorange(file);

        foreach (var data in new[] { missing, foreign })
        {
            // Either way, only the SuperPrefix marker reads as set.
            Assert.True(data.GetBool("SuperPrefix"));
            Assert.False(data.GetBool("Level1"));
            Assert.Equal(0, data.GetInt("Hint"));
        }
        File.Delete(file);
    }

    [Fact]
    public void NextAndPrevCrossSectionBordersAndStopAtTheEnds()
    {
        // Section borders traced from these asserts: starters at 0–3, easy from 4, medium from
        // 116, and hard from 244 to 307. That makes 112 easy, 128 medium and 64 hard levels.
        Assert.Equal(308, Levels.All.Length);
        Assert.Same(Levels.All[4], Levels.Next(Levels.All[3]));
        Assert.Same(Levels.All[3], Levels.Prev(Levels.All[4]));
        Assert.Equal("Medium1", Levels.Next(Levels.All[115]).Id);
        Assert.Equal("Hard1", Levels.Next(Levels.All[243]).Id);
        Assert.Null(Levels.Next(Levels.All[307]));
        Assert.Null(Levels.Prev(Levels.All[0]));
    }

    [Fact]
    public void LevelOutsideTheCatalogueHasNoIndexAndIsFollowedByTheFirstStarter()
    {
        // A level built outside the catalogue, even with the section and name of index 4, has
        // index -1.
        var copy = new LevelData("Easy", "1", 3, 4, 0, 11, new[] { 5 });

        Assert.Equal(-1, Levels.Index(copy));
        Assert.Same(Levels.All[0], Levels.Next(copy));
        Assert.Null(Levels.Prev(copy));
        Assert.Equal(116, Levels.Index(Levels.All[116]));
    }
}
