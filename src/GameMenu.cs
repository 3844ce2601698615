/*
 * Saves the finished level with StaticData, stores the level that follows it and shows the
 * complete menu, whose Next calls StaticData.LoadNextLevel.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {
    public Level level;
    public GameObject completeMenu;

    public void OnLevelComplete(bool star) {
        StaticData.OnLevelComplete(level.Data, star);
        StaticData.NextLevel = Levels.Next(level.Data);
        completeMenu.SetActive(true);
    }

    public void Next() {
        StaticData.LoadNextLevel();
    }
}
