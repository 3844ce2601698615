/*
 * Lowers Application.targetFrameRate to fpsMin after timeToReduce seconds with no key or mouse
 * button held, restoring fpsMax on input and when destroyed.
 */
using UnityEngine;

public class Framerater : MonoBehaviour {
    public float timeToReduce = 2f;
    public int fpsMin = 10;
    public int fpsMax = 60;

    private float lastActionTime;

    void Start() {
        Application.targetFrameRate = fpsMax;
        lastActionTime = Time.time;
    }

    void Update() {
        if (IsAction()) {
            Application.targetFrameRate = fpsMax;
            lastActionTime = Time.time;
        } else if (Time.time - lastActionTime > timeToReduce) {
            Application.targetFrameRate = fpsMin;
        }
    }

    void OnDestroy() {
        Application.targetFrameRate = fpsMax;
    }

    bool IsAction() {
        return Input.anyKey;
    }
}
