/*
 * Tests single game components in isolation. Each test builds a small scene through Host.Load or
 * adds components directly, then steps frames, sends messages or presses keys and checks the
 * visible result. They cover screen transitions, localization by system language, color styles
 * resolved through parent palettes, trigger-driven objects and events, key and button events, and
 * frame rate throttling. They also cover system bar setup, telemetry output, captions, prefab
 * swapping, destroy and wait events, and the level styler. Asset creates a ScriptableObject and
 * fills it through the given action before returning it.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests
{
    public ScriptTests()
    {
        Helpers.Fresh();
    }

    static T Asset<T>(Action<T> fill) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        fill(asset);
        return asset;
    }

    [Fact]
    public void ScreenTransitionSlidesTheNewScreenInAndHidesTheOldOne()
    {
        ScreenManager manager = null;
        ScreenObj[] screens = null;
        Host.Load(() =>
        {
            manager = Helpers.Add<ScreenManager>("Screens");
            manager.transitionTime = 1.5f;
            screens = Enumerable.Range(0, 3).Select(i => Helpers.Add<ScreenObj>("Screen" + i, manager.gameObject)).ToArray();
            foreach (ScreenObj screen in screens)
            {
                screen.priority = Array.IndexOf(screens, screen);
                screen.gameObject.SetActive(false);
            }
        });
        // The first frame must print no exception.
        Assert.DoesNotContain("Exception", Helpers.Output(() => Host.Frame()));
        manager.Transition(screens[0]);
        // 1.6 seconds exceeds the 1.5-second transition, so screen 0 is fully in before the next
        // transition starts.
        Helpers.Frames(1.6f);

        manager.Transition(screens[1]);
        // At 0.75 of 1.5 seconds the incoming screen is still more than 100 units to the left, and
        // the outgoing one is still active.
        Helpers.Frames(0.75f);
        Assert.True(screens[1].transform.localPosition.x < -100);
        Assert.True(screens[0].gameObject.activeSelf);
        // 0.75 + 0.9 = 1.65 seconds passes the end, so the new screen sits at x ≈ 0 and the old
        // one is hidden.
        Helpers.Frames(0.9f);
        Assert.InRange(screens[1].transform.localPosition.x, -1, 1);
        Assert.False(screens[0].gameObject.activeSelf);

        manager.Transition(screens[2]);
        Helpers.Frames(0.2f);
        // Starting a transition 0.2 seconds into another at once hides screen 1, which was
        // leaving, while screen 2, still coming in, stays active.
        manager.Transition(screens[0]);
        Assert.False(screens[1].gameObject.activeSelf);
        Assert.True(screens[2].gameObject.activeSelf);
    }

    [Fact]
    public void LocalizeReplacesTextsByKeyPrefixOnlyForTheSystemLanguage()
    {
        // CurrentUICulture is changed below and put back in finally so that later tests keep the
        // machine's language.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        LanguageData russian = Asset<LanguageData>(l =>
        {
            l.languages = new[] { SystemLanguage.Russian };
            // The shown text MENU1 Play differs from this key, yet it is expected to take its
            // translation.
            l.translations = new[] { new Translation { key = "MENU1_play", translation = "Играть" } };
        });
        LocalizeSet set = Asset<LocalizeSet>(s => s.languages = new[] { russian });
        // Builds a fresh scene on each call, so each culture is read by a new Localize on its
        // first frame.
        Func<Text[]> localized = () =>
        {
            Text[] texts = null;
            Host.Load(() =>
            {
                var localize = Helpers.Add<Localize>("Localize");
                localize.localization = set;
                texts = new[] { Helpers.Add<Text>("Shown", localize.gameObject), Helpers.Add<Text>("Hidden", localize.gameObject) };
                texts[0].text = texts[1].text = "MENU1 Play";
                // The hidden Text checks that inactive children are translated too.
                texts[1].gameObject.SetActive(false);
                localize.gameobjects = new[] { localize.gameObject };
            });
            Host.Frame();
            return texts;
        };
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            Assert.All(localized(), t => Assert.Equal("Играть", t.text));

            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            // German is not among the set's languages, so both texts keep the source text.
            Assert.All(localized(), t => Assert.Equal("MENU1 Play", t.text));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void ColorStylePaintsFromTheParentChainAndRepaintsOnValidate()
    {
        ColorData root = Asset<ColorData>(c => c.colors = new[] { Color.white, new Color(0, 1, 0), new Color(0, 0, 1, 0.5f) });
        // The style has no colors of its own, and the asserts expect ids to resolve through its
        // parent, root.
        ColorData style = Asset<ColorData>(c => c.parent = root);
        Graphic keepAlpha = null, setAlpha = null;
        Host.Load(() =>
        {
            var colorStyle = Helpers.Add<ColorStyle>("Styled");
            keepAlpha = Helpers.Add<Graphic>("Keep", colorStyle.gameObject);
            keepAlpha.color = new Color(1, 1, 1, 0.3f);
            setAlpha = Helpers.Add<Graphic>("Set", colorStyle.gameObject);
            colorStyle.style = style;
            colorStyle.elements = new[]
            {
                new ColorStyle.Record { colorId = 1, graphics = keepAlpha },
                new ColorStyle.Record { colorId = 2, graphics = setAlpha, setAlpha = true },
            };
        });
        Host.Frame();
        // Color id 1 gives green, and with setAlpha off the graphic keeps its own alpha of 0.3.
        Assert.Equal(new Color(0, 1, 0, 0.3f), keepAlpha.color);
        // With setAlpha on, the palette alpha 0.5 replaces the graphic's.
        Assert.Equal(new Color(0, 0, 1, 0.5f), setAlpha.color);

        root.colors[1] = new Color(1, 0, 0);
        // Changing the root and validating the child style repaints the graphics that use it.
        Host.Send(style, "OnValidate");
        Assert.Equal(new Color(1, 0, 0, 0.3f), keepAlpha.color);
    }

    [Fact]
    public void TriggersShowObjectsAndFireEventsOncePerFlag()
    {
        // Loads a scene with one ActiveIfTrigger on Cake and reports whether its object is active
        // after loading.
        Func<bool, bool> shown = once =>
        {
            ActiveIfTrigger active = null;
            Host.Load(() =>
            {
                active = Helpers.Add<ActiveIfTrigger>("Panel");
                active.trigger = Items.Cake;
                active.once = once;
            });
            return active.gameObject.activeSelf;
        };
        int fired = 0;
        // Loads a scene with one EventIfTrigger on Cake and runs a frame; each onTrigger call adds
        // one to fired.
        Action<bool> start = once =>
        {
            Host.Load(() =>
            {
                var trigger = Helpers.Add<EventIfTrigger>("Event");
                trigger.trigger = Items.Cake;
                trigger.once = once;
                trigger.onTrigger.AddListener(() => fired++);
            });
            Host.Frame();
        };

        // Before the Cake flag is set, the object does not show and the event does not fire.
        Assert.False(shown(false));
        start(false);
        Assert.Equal(0, fired);

        StaticData.Bool(Items.Cake, true);
        Assert.True(shown(false));
        // With once set, the object shows on the first load after the flag and stays hidden on the
        // next.
        Assert.True(shown(true));
        Assert.False(shown(true));
        start(false);
        start(false);
        // Without once, the event fires on every start while the flag is set: two starts give two
        // calls.
        Assert.Equal(2, fired);
    }

    [Fact]
    public void KeyEventFiresOnceWhenItsKeyIsPressed()
    {
        int pressed = 0;
        Helpers.Add<KeyEvent>("Back").onKeyPressed.AddListener(() => pressed++);

        // Escape is held for two frames and counts once; Space is not the component's key and adds
        // nothing.
        foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.Space })
        {
            Host.Press(key);
            Host.Frame();
            Host.Frame();
            Host.Release(key);
        }

        Assert.Equal(1, pressed);
    }

    [Fact]
    public void OnlyOnePressedUnpressesTheOtherButton()
    {
        var buttons = new[] { Helpers.Add<OnlyOnePressed>("A"), Helpers.Add<OnlyOnePressed>("B") };
        var unpressed = new int[2];
        buttons[0].onOff.AddListener(() => unpressed[0]++);
        buttons[1].onOff.AddListener(() => unpressed[1]++);

        // Hitting B turns A off once; hitting B again while it is already pressed fires neither.
        buttons[0].Hit();
        buttons[1].Hit();
        buttons[1].Hit();

        Assert.Equal(new[] { 1, 0 }, unpressed);
    }

    [Fact]
    public void FrameraterDropsToFpsMinWhenIdleAndBackOnInput()
    {
        Helpers.Add<Framerater>("Rate");
        Host.Frame();
        // Right after start the rate is 60. After 2.5 seconds with no input it drops to 10, and a
        // key press restores 60 within one frame.
        Assert.Equal(60, Application.targetFrameRate);

        Helpers.Frames(2.5f);
        Assert.Equal(10, Application.targetFrameRate);

        Host.Press(KeyCode.Space);
        Host.Frame();
        Host.Release(KeyCode.Space);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void ScreenSetAppliesTheBarStatesAtStartAndOnFocus()
    {
        const string states = "system bars: status Hidden, navigation Visible, dimmed True";

        Assert.Contains(states, Helpers.Output(() =>
        {
            Helpers.Add<ScreenSet>("Screen");
            Host.Frame();
        }));
        // Losing focus prints nothing; regaining it reapplies the bar states.
        Assert.Equal("", Helpers.Output(() => Host.Broadcast("OnApplicationFocus", false)));
        Assert.Contains(states, Helpers.Output(() => Host.Broadcast("OnApplicationFocus", true)));
    }

    [Fact]
    public void TelemetrySendsHitsWithDimensionsOnlyThroughAnAnalyticsInstance()
    {
        // Telemetry writes only while a GoogleAnalyticsV3 exists in the scene; after Unload
        // removes it, Screen prints nothing.
        Helpers.Add<GoogleAnalyticsV3>("Analytics");

        string hits = Helpers.Output(() =>
        {
            // Parameters print as numbered dimensions in number order, not call order: the move
            // count becomes dimension1 and the level name dimension2.
            Telemetry.Screen("Menu", new Param(AnaliticParams.LEVEL_NAME, "Easy1"), new Param(AnaliticParams.MOVE_COUNT, 3));
            Telemetry.Event("Level", "Star", "Easy1", 2, new Param(AnaliticParams.IS_COMPLETE, true));
            // An event without a value prints value 0.
            Telemetry.Event("Menu", "Open", "Levels");
        });
        Host.Unload();

        Assert.Equal(new[]
        {
            "analytics: screen Menu dimension1=3 dimension2=Easy1",
            "analytics: event Level/Star/Easy1 value 2 dimension3=True",
            "analytics: event Menu/Open/Levels value 0",
        }, hits.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal("", Helpers.Output(() => Telemetry.Screen("Menu")));
    }

    [Fact]
    public void CaptionSetsItsLabel()
    {
        var caption = Helpers.Add<Caption>("Caption");
        caption.label = Helpers.Add<Text>("Label", caption.gameObject);

        caption.Text = "Level 5";

        Assert.Equal("Level 5", caption.label.text);
        Assert.Equal("Level 5", caption.Text);
    }

    [Fact]
    public void PrefabSelectorReplacesTheSelectedPrefabAndClearsIt()
    {
        var selector = Helpers.Add<PrefabSelector>("Front");
        selector.prefabs = Enumerable.Range(0, 2)
            .Select(i => new SubstituteData { parent = selector.gameObject, prefab = Host.Asset(new GameObject("Front" + i)) }).ToArray();

        selector.SelectPrefab(0);
        selector.SelectPrefab(1);
        Assert.Equal(1, selector.transform.childCount);
        Assert.Equal("Front1(Clone)", selector.transform.GetChild(0).name);

        selector.Clear();
        Assert.Equal(0, selector.transform.childCount);
    }

    [Fact]
    public void DestroyEventTakesItsGameObjectAlong()
    {
        var destroyEvent = Helpers.Add<DestroyEvent>("Popup");
        GameObject popup = destroyEvent.gameObject;

        UnityEngine.Object.Destroy(destroyEvent);

        // Comparing with == rather than Assert.Null relies on the engine object's null equality
        // for destroyed objects.
        Assert.True(popup == null);
    }

    /// <summary>
    /// A coroutine that yields the trigger and calls resumed once execution continues past it.
    /// </summary>
    static IEnumerator WaitFor(WaitForTrigger trigger, Action resumed)
    {
        yield return trigger;
        resumed();
    }

    [Fact]
    public void WaitEventResumesAWaitingCoroutine()
    {
        var wait = Helpers.Add<WaitEvent>("Wait");
        int resumed = 0;
        wait.StartCoroutine(WaitFor(wait.Trigger, () => resumed++));
        // Half a second of frames without EndWaiting leaves the coroutine suspended.
        Helpers.Frames(0.5f);
        Assert.Equal(0, resumed);

        wait.EndWaiting();
        Host.Frame();
        Assert.Equal(1, resumed);

        wait.StartCoroutine(WaitFor(wait.Trigger, () => resumed++));
        // Once waiting has ended, a new coroutine passes the trigger at once, inside
        // StartCoroutine, with no frame stepped.
        Assert.Equal(2, resumed);
    }

    [Fact]
    public void LevelStylerPicksThePaleteByRowsAndShowsANewBackOnce()
    {
        Paletes paletes = Asset<Paletes>(p => p.paletes = Enumerable.Range(0, 3).Select(i => ScriptableObject.CreateInstance<ColorData>()).ToArray());
        Backs backs = Asset<Backs>(b => b.backs = Enumerable.Range(0, 3).Select(i => Host.Asset(new GameObject("Back" + i))).ToArray());
        var styler = Helpers.Add<LevelStyler>("Styler");
        styler.backContainer = new GameObject("Back");
        styler.paletes = paletes;
        styler.backs = backs;
        styler.defaultStyle = ScriptableObject.CreateInstance<ColorData>();
        // With back 2 flagged here and backs 0 and 1 flagged by the reset defaults, the first load
        // shows Back2 and the next one adds Back1.
        StaticData.Bool(Items.Back, true, "2");
        var level = new LevelData("Easy", "x", 3, 5, 0, 3, new[] { 4 });

        styler.OnLoadLevel(level);
        Assert.Same(paletes.paletes[1], styler.defaultStyle.parent);
        Assert.Equal("Back2(Clone)", styler.backContainer.transform.GetChild(0).name);

        // Raising rowCount to 6 moves the choice to palete 2, and the new back is added beside the
        // old one as a second child.
        level.rowCount = 6;
        styler.OnLoadLevel(level);
        Assert.Same(paletes.paletes[2], styler.defaultStyle.parent);
        Assert.Equal("Back1(Clone)", styler.backContainer.transform.GetChild(1).name);
    }
}
