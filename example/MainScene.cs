/*
 * Wires the game's own components into the "Main" scene and plays it from the console. Register
 * gives Build to Host under that name, so it must run before the scene is loaded. Build runs only
 * inside that load, and each run replaces the static properties with the newly built objects. Drag
 * and Next call the handlers inside Host.Run, so an exception is printed and later calls still
 * happen, and both then wait in Settle.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the "Main" scene: builds it from the game's classes with blank
/// placeholder assets, feeds the player's drags and prints the board.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Null until Build has run; the three properties below behave the same way.
    /// </summary>
    public static Level Level { get; private set; }
    public static LevelController Controller { get; private set; }
    public static GameMenu Menu { get; private set; }
    public static ScoreStar Star { get; private set; }

    public static void Register()
    {
        Host.RegisterScene("Main", Build);
    }

    /// <summary>
    /// Marking it as an asset keeps it and all its children out of Awake, Start, Update and
    /// FindObjectsOfType, so it can only serve as a template for Instantiate.
    /// </summary>
    static GameObject Prefab(string name)
    {
        return Host.Asset(new GameObject(name));
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Host.Load raises its loading count around this method, so no AddComponent or SetParent here
    /// wakes anything. Awake runs only once the whole tree is wired, so every component finds its
    /// fields already set.
    /// </summary>
    static void Build()
    {
        var defaultStyle = ScriptableObject.CreateInstance<ColorData>();
        var paletes = ScriptableObject.CreateInstance<Paletes>();
        paletes.paletes = Enumerable.Range(0, 3).Select(i => ScriptableObject.CreateInstance<ColorData>()).ToArray();
        var backs = ScriptableObject.CreateInstance<Backs>();
        backs.backs = Enumerable.Range(0, 2).Select(i => Prefab("Back" + i)).ToArray();

        var sounds = new GameObject("Sounds").AddComponent<Sounds>();
        // The clips carry only names, and the AudioSource prints "sound: " plus that name for each
        // one-shot.
        sounds.source = sounds.gameObject.AddComponent<AudioSource>();
        sounds.slide = new AudioClip { name = "slide" };
        sounds.solve = new AudioClip { name = "solve" };
        sounds.starHide = new AudioClip { name = "star hide" };
        sounds.starGet = new AudioClip { name = "star get" };
        new GameObject("Analytics").AddComponent<GoogleAnalyticsV3>();

        var line = Prefab("Line").AddComponent<LineView>();
        line.gameObject.AddComponent<TintChage>().target = line.gameObject.AddComponent<Graphic>();
        line.pointPrefab = Prefab("Point");
        line.pointContainer = Child(line.gameObject, "Points");
        var counter = Prefab("Counter").AddComponent<RowCounter>();
        counter.gameObject.AddComponent<Animator>();
        counter.text = Child(counter.gameObject, "Text").AddComponent<Text>();
        counter.colorData = defaultStyle;

        var canvas = new GameObject("Canvas");
        var field = Child(canvas, "Field");
        Controller = field.AddComponent<LevelController>();
        Level = Controller.level = Child(field, "Level").AddComponent<Level>();
        Level.countersCanva = Child(Level.gameObject, "Counters");
        Level.mask = Child(Level.gameObject, "Mask");
        Level.counterPrefab = counter;
        Level.viewPrefab = line;

        var styler = Level.styler = Child(canvas, "Styler").AddComponent<LevelStyler>();
        styler.backContainer = Child(canvas, "Back");
        styler.backs = backs;
        styler.paletes = paletes;
        styler.defaultStyle = defaultStyle;

        var front = Child(canvas, "Front");
        Level.frontPrefabs = front.AddComponent<PrefabSelector>();
        Level.frontPrefabs.prefabs = Enumerable.Range(0, 6)
            .Select(i => new SubstituteData { parent = front, prefab = Prefab("Front" + i) }).ToArray();

        Menu = Level.gameMenu = Child(canvas, "Menu").AddComponent<GameMenu>();
        Menu.level = Level;
        Menu.completeMenu = Child(Menu.gameObject, "Complete");
        // Hidden from the start, so Next refuses until GameMenu.OnLevelComplete shows the menu.
        Menu.completeMenu.SetActive(false);

        Star = Level.scoreStar = Child(canvas, "Star").AddComponent<ScoreStar>();
        Star.movesText = Child(Star.gameObject, "Moves").AddComponent<Text>();
        Star.target = Child(Menu.completeMenu, "StarSlot");
    }

    public static LineView[] Lines()
    {
        // Returns only active LineViews under the mask, in depth-first child order; Drag's line
        // index and Board's rows both count in this order.
        return Level.mask.GetComponentsInChildren<LineView>();
    }

    /// <summary>
    /// Drags a line by a number of cells through the controller's handlers, as the event system
    /// does, then runs frames until the rows settle.
    /// </summary>
    public static void Drag(int line, float cells)
    {
        var data = new PointerEventData();
        data.hovered.Add(Lines()[line].gameObject);
        Host.Run(() => Controller.OnPointerDown(data));
        Host.Run(() => Controller.OnBeginDrag(data));
        // One drag event carries the whole move along x: 1.5 cells gives delta.x = 1.5 *
        // LineView.CELL_SIZE, and a negative count gives a negative delta.
        data.delta = new Vector2(cells * LineView.CELL_SIZE, 0);
        Host.Run(() => Controller.OnDrag(data));
        Host.Run(() => Controller.OnEndDrag(data));
        Host.Run(() => Controller.OnPointerUp(data));
        Settle();
    }

    /// <summary>
    /// Presses the complete menu's Next button; false while that menu is hidden.
    /// </summary>
    public static bool Next()
    {
        if (!Menu.completeMenu.activeInHierarchy)
            return false;
        Host.Run(Menu.Next);
        Settle();
        return true;
    }

    public static void Settle()
    {
        // Always runs one frame, then keeps going while any line's Offset has a fraction: 2.4
        // keeps it running and 3 ends it. The cap of 600 frames is ten seconds at Frame's default
        // step of 1/60 s.
        int frames = 0;
        do
        {
            Host.Frame();
        } while (Lines().Any(l => l.Offset != Mathf.Round(l.Offset)) && ++frames < 600);
    }

    public static string Board()
    {
        var board = new StringBuilder();
        var data = Level.Data;
        board.AppendLine(string.Format("level {0} {1} {2} (index {3}), saved: {4}{5}", data.group, data.category, data.name,
            Levels.Index(data), StaticData.IsLevelComplete(data) ? "complete" : "not complete", StaticData.HasLevelStar(data) ? ", star" : ""));
        // Passing true gives counters under inactive objects a column too.
        var counters = Level.countersCanva.GetComponentsInChildren<RowCounter>(true);
        // Each value takes three characters, and a goal of -1 prints as a dash, so goals 4 and -1
        // give "  4  -".
        board.AppendLine("  goal " + string.Concat(counters.Select(c => c.Goal == -1 ? "  -" : string.Format("{0,3}", c.Goal))));
        board.AppendLine("points " + string.Concat(counters.Select(c => string.Format("{0,3}", c.Points))));
        var lines = Lines();
        for (int l = lines.Length - 1; l >= 0; l--)
        {
            var cells = Enumerable.Range(0, lines[l].Size).Select(x => lines[l].Cell(x) != 0 ? "  o" : "  .");
            board.AppendLine(string.Format("line {0,1} ", l) + string.Concat(cells));
        }
        board.AppendLine(Star.gameObject.activeSelf ? "moves left for the star: " + Star.movesText.text : "no star");
        board.Append(Level.Complete ? "complete: yes (next)" : "complete: no");
        return board.ToString();
    }
}
