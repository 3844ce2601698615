/// <summary>
/// Holds one level's settings: field size, free counters, seeds for the field and its counters,
/// moves allowed for the star, naming and flags.
/// </summary>
public class LevelData
{
    public int lineCount;
    public int rowCount;
    public int freeCount;
    public int seed;
    public int[] counterSeeds;
    public int[] startOffsets;
    public int movesForStar;
    public string category;
    public string name;
    public bool open;
    public string group;
    public int frontPrefab = -1;
    public bool blockAds;
    public bool enableHint;
    public Items trigger;
    public Items onComplete;

    public LevelData()
    {
    }

    public LevelData(string category, string name, int lineCount, int rowCount, int freeCount, int seed, int[] counterSeeds)
    {
        this.category = category;
        this.name = name;
        this.lineCount = lineCount;
        this.rowCount = rowCount;
        this.freeCount = freeCount;
        this.seed = seed;
        this.counterSeeds = counterSeeds;
    }

    public string Id
    {
        get
        {
            // The parts are joined with no separator, and a null part adds nothing.
            return group + category + name;
        }
    }

    public int CounterSeed
    {
        get
        {
            // The last seed wins. counterSeeds is null after the empty constructor, and a null or
            // empty array makes this throw.
            return counterSeeds[counterSeeds.Length - 1];
        }
    }
}
