/*
 * Global access to game progress. The static constructor opens the encrypted levels.ff0 storage,
 * writes first-run defaults and applies system settings, so the first use of any member triggers
 * the load. Flags and counters are stored under the enum name followed by an optional id, e.g.
 * Items.Level with id "3" becomes "Level3". Public setters save at once (Bool only when the value
 * changed), while the NoSave helpers let a method batch several changes into one save.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class StaticData {
    static readonly string PROGRESS_FILE = Application.persistentDataPath + "/levels.ff0";
    static DataStorange data = null;
    
    static StaticData() {
        data = new DataStorange(PROGRESS_FILE);
        Defaults();
        SystemSettings();
    }

    public static LevelData CurrentLevel { get; private set; }
    public static LevelData NextLevel { get; set; }

    public static void LoadNextLevel() {
        LoadLevel(NextLevel);
    }

    /// <summary>
    /// Clears NextLevel so a stale choice is not reused before loading the Main scene.
    /// </summary>
    public static void LoadLevel(LevelData data) {
        CurrentLevel = data;
        NextLevel = null;

        SceneManager.LoadScene("Main");
    }

    public static void OnLevelComplete(LevelData level, bool star) {
        // Completion flags are written without saving, then saved once at the end.
        BoolNoSave(Items.Level, true, level.Id);
        BoolNoSave(level.onComplete, true, string.Empty);

        if (star) {
            BoolNoSave(Items.StarLevel, true, level.Id);
        }

        data.Save();
    }

    /// <summary>
    /// Returns true only on the first call for this key, since setting an already true flag reports
    /// no change; that first call also saves.
    /// </summary>
    public static bool Once(Items item, string key = "") {
        return Bool(item, true, key);
    }

    public static bool IsLevelOpen(LevelData level) {
        LevelData prev = Levels.Prev(level);

        // Open when there is no previous level, the previous one is complete, or the level is
        // marked open, and also its trigger flag, unless Items.None, is set.
        return (prev == null || IsLevelComplete(prev) || level.open) && (level.trigger == Items.None || Bool(level.trigger));
    }

    public static bool IsLevelComplete(LevelData level) {
        return Bool(Items.Level, level.Id);
    }

    public static bool HasLevelStar(LevelData level) {
        return Bool(Items.StarLevel, level.Id);
    }

    public static int StarCount() {
        return Levels.All.Count(l => HasLevelStar(l));
    }

    /// <summary>
    /// Counts only levels that can earn a star, those with a positive movesForStar.
    /// </summary>
    public static int MaxStarCount() {
        return Levels.All.Count(l => l.movesForStar > 0);
    }

    public static int Count(Counters counter, string id = "") {
        return data.GetInt(counter.ToString() + id);
    }

    /// <summary>
    /// Always saves, even when the value is unchanged.
    /// </summary>
    public static void Count(Counters counter, int value, string id = "") {
        data.SetInt(counter.ToString() + id, value);
        data.Save();
    }
    
    public static bool Bool(Items item, string id = "") {
        return data.GetBool(item.ToString() + id);
    }

    public static bool Bool(Items item, bool value, string id = "") {
        bool refresh = data.SetBool(item.ToString() + id, value);
        if (refresh) {
            data.Save();
        }

        return refresh;
    }

    public static void Reset() {
        // Reset clears the Defaults flag too, so Defaults runs again and restores first-run
        // values.
        data.Reset();
        Defaults();
    }

    static void CountNoSave(Counters counter, int value, string id = "") {
        data.SetInt(counter.ToString() + id, value);
    }

    static bool BoolNoSave(Items item, bool value, string id = "") {
        return data.SetBool(item.ToString() + id, value);
    }

    static void Defaults() {
        // Runs once per storage: the Defaults flag is set here and only cleared by a reset or an
        // unreadable file.
        if (Once(Items.Defaults)) {
            BoolNoSave(Items.Back, true, "0");
            BoolNoSave(Items.Back, true, "1");
            Once(Items.FirstBack, "0");
            Once(Items.FirstBack, "1");
            // The Hint counter starts at 1.
            CountNoSave(Counters.Hint, 1);
            data.Save();
        }
    }

    static void SystemSettings() {
        Screen.fullScreen = false;
        Ads.Init();
    }
}
